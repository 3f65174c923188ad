/*
 * Runs the first start: one second into the intro the version shows, and by six seconds the lobby
 * is loaded at level 1 with a new user saved to prefs.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void IntroLoadsDataAndSaveThenTheLobby() {
		Engine.LoadScene("0_Intro");
		Engine.Run(1);
		Assert.Contains("VersionLabel: VER.1.0.0 1", Screen);
		Engine.Run(5);
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Contains("UserLevelLabel: 1", Screen);
		Assert.Contains("UserExpLabel: 0/100", Screen);
		Assert.Equal(1, (int)Common.mainUserInfo.level);
		Assert.NotEqual("", PlayerPrefs.GetString("Userinfo", ""));
		Assert.Empty(Engine.Errors);
	}
}
