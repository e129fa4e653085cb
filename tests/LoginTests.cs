using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void RegisterThenLogInReachesTheLobby()
	{
		Play.StartServer(balance: 54321);
		Assert.True(Play.Login("pilot01", "secret1", "Pilot"), Play.Screen());
		Play.Frames(10);
		Assert.Equal("Pilot", gamedata.LogInNickName);
	}
}
