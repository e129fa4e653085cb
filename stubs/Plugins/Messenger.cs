// Stand-in for the outside messenger library (a static table of named events that scripts add
// listeners to and broadcast through). The game only calls Cleanup, from PreserveMessenger when
// its scene unloads, so this holds just the table and empties it.
using System;
using System.Collections.Generic;

public static class Messenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
