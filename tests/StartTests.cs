/*
 * Drives the game from map0 through its two logos into map1, where the login fields and buttons
 * must appear, and checks that Escape on map1 sets the quit flag.
 */
using UnityEngine;
using Xunit;

// The start: map0's logos, preload, the login form; Escape quits on map1.
public class StartTests
{
	[Fact]
	public void Map0ShowsBothLogosThenPreloadLoadsMap1()
	{
		Play.Fresh();
		Play.Load("map0");
		Assert.True(Play.Until(() => Play.Find("DrawTexture", "logo0") != null, 3), Play.Screen());
		Assert.True(Play.Until(() => Play.Find("DrawTexture", "logo1") != null, 6), Play.Screen());
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map1", 8), Engine.LoadedLevelName);
		Play.Frames(3);
		Assert.NotNull(Play.Find("TextField", ""));
		Assert.NotNull(Play.Find("PasswordField", ""));
		Assert.NotNull(Play.Find("Button", "btn9"));
		Assert.NotNull(Play.Find("Button", "btn10"));
	}

	[Fact]
	public void EscapeQuitsOnMap1()
	{
		Play.Load("map1");
		// Quit is cleared first, so the assertion proves Escape set it rather than an earlier
		// test.
		Engine.Quit = false;
		Play.Key("Escape");
		Assert.True(Engine.Quit);
	}
}
