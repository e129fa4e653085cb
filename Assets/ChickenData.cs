using System;

[Serializable]
public class ChickenData
{
	public string nickname;
	public int money;
	public int power;
	
	public ChickenData()
	{
		// Starts empty instead of null, so the field is never null after construction.
		nickname = string.Empty;
	}
}
