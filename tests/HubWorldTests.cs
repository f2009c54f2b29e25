/*
 * Drives the player and townsfolk in HubWorld with arrow, Shift, Space and Up/Down holds. It
 * checks positions, animation names, the fader, the camera and NPC tweens at fixed times, so every
 * number assumes frames of exactly 1/60 s.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class HubWorldTests
{
	static Player player { get { return GameState.player; } }

	[Fact]
	public void PlayerLandsWalksRunsJumpsAndClimbs()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 1);
		Assert.Equal(22.41f, player.x, 2);
		Assert.Equal(-7.74f, player.y, 2);
		Assert.Equal("idle", player.currentanim);
		// The fader starts opaque, and it is clear by the time the walk left reaches x 10.70.
		Assert.Equal(1, GameState.level.fader.tweenState["alpha"]);

		Host.Hold("RightArrow", 0.5f);
		Assert.Equal("walk", player.currentanim);
		Host.Hold("RightArrow+LeftShift", 0.5f);
		Assert.Equal("run", player.currentanim);
		Host.Hold("LeftArrow", 0.2f);
		Assert.Equal(-1, player.xscale);
		// A jump passes through kneebend, then jumpvertical (rising above y -7), then land.
		Host.Hold("Space", 0.1f);
		Assert.Equal("kneebend", player.currentanim);
		Host.Hold("", 0.5f);
		Assert.Equal("jumpvertical", player.currentanim);
		Assert.True(player.y > -7);
		Host.Hold("", 0.8f);
		Assert.Equal("land", player.currentanim);

		Host.Hold("LeftArrow", 6);
		Assert.Equal(10.70f, player.x, 2);
		Assert.Equal(0, GameState.level.fader.tweenState["alpha"]);
		Host.Hold("LeftArrow+UpArrow", 1);
		Assert.Equal("climbW", player.currentanim);
		Assert.True(player.y > -7);
		Host.Hold("LeftArrow+UpArrow", 1.6f);
		Assert.Equal("climbWTop", player.currentanim);
		Host.Hold("", 1);
		Assert.Equal(2.51f, player.y, 2);
		Assert.Equal("idle", player.currentanim);
		Assert.Equal(11.91f, Camera.main.transform.localPosition.x, 2);
	}

	[Fact]
	public void LaddersAndShortWallsAreClimbedAndHungFrom()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 0.5f);
		player.x = 21.6f;
		player.y = 2.51f;
		Host.Hold("", 0.1f);
		Host.Hold("DownArrow", 0.1f);
		Host.Hold("", 1.5f);
		Assert.Equal(-0.61f, player.y, 2);
		Host.Hold("RightArrow", 3);
		Assert.Equal(25.19f, player.x, 2);
		Host.Hold("DownArrow", 0.1f);
		Host.Hold("", 1);
		Assert.Equal("sideHang", player.currentanim);
		Host.Hold("UpArrow", 0.1f);
		Host.Hold("", 1);
		Assert.Equal(-0.61f, player.y, 2);

		Host.Hold("LeftArrow", 0.4f);
		Host.Hold("UpArrow", 0.5f);
		Assert.Equal("climbL", player.currentanim);
		Host.Hold("UpArrow", 2.3f);
		Assert.Equal("climbLTop", player.currentanim);
		Host.Hold("", 1);
		Assert.Equal(9.17f, player.y, 2);
	}

	[Fact]
	public void FallingBelowTheLevelRespawns()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 0.5f);
		// Dropping below the level puts the player back at the spawn x within one 0.1 s hold.
		player.y = -20;
		Host.Hold("", 0.1f);
		Assert.Equal(22.41f, player.x, 2);
		Assert.True(player.y > -8);
	}

	[Fact]
	public void CharacterShowsOneAnimsSpriteAndRestartsItOnlyOnChange()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 1);
		GameSprite idle = Scenes.Find<GameSprite>("mc_new/idle");
		GameSprite walk = Scenes.Find<GameSprite>("mc_new/walk");
		Assert.Equal(1, idle.tweenState["alpha"]);
		Assert.Equal(0, walk.tweenState["alpha"]);
		Host.Hold("RightArrow", 0.3f);
		Assert.Equal(0, idle.tweenState["alpha"]);
		Assert.Equal(1, walk.tweenState["alpha"]);
		// 0.3 s into walk shows frame 2. Asking again for the anim already shown keeps that frame;
		// switching away and back restarts at frame 0.
		Assert.Equal(2, Scenes.Frame(walk));

		NPC itGuy = Scenes.Find<NPC>("ITGuy");
		itGuy.SetCharacterAnim("default");
		Assert.Equal(1, itGuy.chara.tweenState["alpha"]);
		Assert.Equal(0, itGuy.msgbox.tweenState["zoomx"]);
		player.SetCharacterAnim("walk");
		Assert.Equal(2, Scenes.Frame(walk));
		player.SetCharacterAnim("idle");
		player.SetCharacterAnim("walk");
		Assert.Equal(0, Scenes.Frame(walk));
	}

	[Fact]
	public void TownsfolkStandBreatheAndTheTrashchanWalksOnlyWithItsFlag()
	{
		Scenes.Open("HubWorld");
		// de-DE is set so that number text built and parsed during play meets a comma decimal
		// separator.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Host.Hold("", 0.5f);
		NPC itGuy = Scenes.Find<NPC>("ITGuy");
		Assert.Equal(17.56f, itGuy.tweenState["x"], 2);
		Assert.Equal(1, itGuy.chara.tweenState["alpha"]);
		float zoom = itGuy.chara.tweenState["zoomx"];
		Assert.InRange(zoom, 0.74f, 0.8f);
		Host.Hold("", 0.5f);
		Assert.NotEqual(zoom, itGuy.chara.tweenState["zoomx"]);
		// Without the trashTalkM1 flag, Trashchan is parked at y -1000 and an error names the
		// missing flag.
		Assert.Equal(-1000, Scenes.Find<NPC>("Trashchan").tweenState["y"]);
		Assert.Contains("Flag trashTalkM1 does not exist", Scenes.Errors.ToString());

		// Fresh clears the flags and the captured output. Setting the flag before opening lets
		// Trashchan stand on the ground and pace between x 24.70 and 22.70, facing with zoomx -1
		// on the way back.
		Scenes.Fresh();
		GameState.SetFlag("trashTalkM1", 1);
		Host.Open("HubWorld");
		Host.Hold("", 2);
		NPC trash = Scenes.Find<NPC>("Trashchan");
		Assert.Equal(-6.85f, trash.tweenState["y"], 2);
		Assert.Equal(24.70f, trash.tweenState["x"], 1);
		Host.Hold("", 4);
		Assert.Equal(22.70f, trash.tweenState["x"], 1);
		Assert.Equal(-1, trash.tweenState["zoomx"]);
		Host.Hold("", 4);
		Assert.Equal(24.70f, trash.tweenState["x"], 1);
		Assert.Equal(string.Empty, Scenes.Errors.ToString());
	}
}
