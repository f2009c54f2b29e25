/*
 * Checks the Intro2 title menu and the Intro cutscene. It covers the text shown for each Space
 * press, sprite alphas at set times, which menu items are dimmed or skipped with and without a
 * save, locked input, and starting a new game. Sandbox and Zone1 are not registered with the host,
 * so loading them only logs an error and the current scene stays.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class IntroTests
{
	static float Alpha(string sprite)
	{
		return Scenes.Find<GameSprite>(sprite).tweenState["alpha"];
	}

	/// <summary>
	/// The chosen item is the one whose first vertex colour has green below 0.5; the result is -1
	/// if there is none.
	/// </summary>
	static int Chosen()
	{
		for (int i = 0; i < 5; i++)
			if (Scenes.Find<MeshFilter>("menu/t" + (i + 1)).mesh.colors[0].g < 0.5f)
				return i;
		return -1;
	}

	static void ToMenu()
	{
		GameState.menustate = 1;
		Host.Open("Intro2");
		Host.Hold("", 1);
	}

	[Fact]
	public void TitleMenuShowsItsTextsOnePressAtATime()
	{
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Scenes.Open("Intro2");
		Host.Hold("", 5);
		Assert.Equal(-0.25f, Scenes.Find<GameSprite>("menu/t2").tweenState["y"]);
		Assert.Contains("text: Press Space to Continue", Scenes.Output.ToString());
		Host.Hold("Space", 0.1f);
		Host.Hold("", 3);
		Assert.Contains("text: version 0.03", Scenes.Output.ToString());
		Assert.Contains("text: Press Space\n", Scenes.Output.ToString());
		Host.Hold("Space", 0.1f);
		Host.Hold("", 2);
		Assert.Equal(1, Alpha("menu/t5"), 3);
		Assert.Equal(0, Chosen());
	}

	[Fact]
	public void IntroFadesOnItsCmdTimesAndPlaysToSandbox()
	{
		Scenes.Open("Intro");
		Host.Hold("", 2.2f);
		Assert.Equal(1, Alpha("intro/00 - LOGOSCREEN"), 3);
		Assert.Equal(0, Alpha("intro/00 - WARNINGSCREEN"), 3);
		Host.Hold("", 0.25f);
		Assert.Equal(0.5f, Alpha("intro/00 - LOGOSCREEN"), 1);
		Host.Hold("", 0.35f);
		Assert.Equal(0, Alpha("intro/00 - LOGOSCREEN"), 3);
		Assert.Equal(0.1f, Alpha("intro/00 - WARNINGSCREEN"), 1);
		Host.Hold("", 0.4f);
		Assert.Equal(0.5f, Alpha("intro/00 - WARNINGSCREEN"), 1);
		Host.Hold("Space", 0.1f);
		Host.Hold("", 0.5f);
		Assert.Equal(1, Alpha("intro/00 - WARNINGSCREEN"), 3);
		Assert.DoesNotContain("Press Space\n", Scenes.Output.ToString());
		Host.Hold("", 1);
		for (int i = 0; i < 14; i++)
		{
			Host.Hold("Space", 0.1f);
			Host.Hold("", 4.5f);
		}
		Assert.Contains("“...The roof.”", Scenes.Output.ToString());
		// Split gives two parts when the message appears once. The failed Sandbox load is logged
		// only once, because SceneManager remembers the last failed scene.
		Assert.Equal(2, Scenes.Errors.ToString().Split("Scene 'Sandbox'").Length);
	}

	[Fact]
	public void MenuSkipsContinueWithoutASaveAndItemThreeAlways()
	{
		Scenes.Fresh();
		ToMenu();
		// Indexes are 0-based. Without a save, 1 and 3 are dimmed and skipped, so Down goes from 0
		// to 2 and S goes from 2 to 4. Holding Down for a whole second moves only one item; the
		// empty holds in between release the keys.
		Assert.Equal(0.5f, Scenes.Find<MeshFilter>("menu/t2").mesh.colors[0].a);
		Assert.Equal(0.5f, Scenes.Find<MeshFilter>("menu/t4").mesh.colors[0].a);
		Host.Hold("DownArrow", 1);
		Assert.Equal(2, Chosen());
		Host.Hold("", 0.1f);
		Host.Hold("S", 0.1f);
		Assert.Equal(4, Chosen());
		Host.Hold("", 0.1f);
		Host.Hold("DownArrow", 0.1f);
		Assert.Equal(4, Chosen());
		Host.Hold("UpArrow", 0.1f);
		Assert.Equal(2, Chosen());
		Host.Hold("", 0.1f);
		Host.Hold("UpArrow", 0.1f);
		Assert.Equal(0, Chosen());

		// A save whose first line names a scene enables Continue, and Continue is then chosen
		// first.
		File.WriteAllText(Application.persistentDataPath + "/data.gd", "HubWorld\n");
		ToMenu();
		Assert.Equal(1, Chosen());
		Assert.Equal(1, Scenes.Find<MeshFilter>("menu/t1").mesh.colors[0].a);
		Host.Hold("DownArrow", 0.1f);
		Assert.Equal(2, Chosen());
		Host.Hold("UpArrow", 0.1f);
		Assert.Equal(1, Chosen());
	}

	[Fact]
	public void NewGameResetsFlagsAndPlaysTheCutsceneToZone1()
	{
		Scenes.Fresh();
		ToMenu();
		GameState.SetFlag("trashTalkM1", 5);
		Host.Hold("Space", 0.1f);
		Assert.Equal(0, GameState.GetFlag("trashTalkM1"));
		Host.Hold("", 5);
		Assert.Contains("“Unfamiliar. Elderly man", Scenes.Output.ToString());
		for (int i = 0; i < 6; i++)
		{
			Host.Hold("Space", 0.1f);
			Host.Hold("", 1.5f);
		}
		Assert.Contains("“Mark it.”", Scenes.Output.ToString());
		Assert.DoesNotContain("Zone1", Scenes.Errors.ToString());
		Host.Hold("Space", 0.1f);
		Host.Hold("", 2);
		// After two more seconds of frames the Zone1 failure is still logged once, and the scene
		// stays Intro2.
		Assert.Equal(2, Scenes.Errors.ToString().Split("Scene 'Zone1'").Length);
		Assert.Equal("Intro2", Engine.scene);
	}

	[Fact]
	public void LockedInputIsIgnoredUnlessForced()
	{
		Scenes.Fresh();
		ToMenu();
		GameState.lockinput = true;
		GameState.SetFlag("trashTalkM1", 5);
		Host.Hold("DownArrow", 0.1f);
		Host.Hold("Space", 0.1f);
		Assert.Equal(0, Chosen());
		Assert.Equal(5, GameState.GetFlag("trashTalkM1"));
		// RightControl+Return gets past lockinput: it starts a new game, which resets the flag.
		Host.Hold("RightControl+Return", 0.1f);
		Assert.Equal(0, GameState.GetFlag("trashTalkM1"));
		Assert.Contains("Scene 'Zone1'", Scenes.Errors.ToString());
	}

	[Fact]
	public void SpaceIsIgnoredWhileTheScreenLocksInput()
	{
		Scenes.Open("Intro2");
		// The Space pressed at 4 s is ignored, so the version text never appears.
		Host.Hold("", 4);
		Host.Hold("Space", 0.1f);
		Host.Hold("", 3);
		Assert.DoesNotContain("version 0.03", Scenes.Output.ToString());
	}
}
