/*
 * Plays HubWorld and Intro2 through the host to check NPC dialog. It covers the message box near
 * an NPC, E to open and close a talk, Space to advance a line, movement frozen while talking,
 * lines for a repeat visit, and a dialog index built from labelled blocks.
 */
using UnityEngine;
using Xunit;

public class DialogTests
{
	static Player player { get { return GameState.player; } }

	[Fact]
	public void TalkingToTheITGuyOneLineAPress()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 0.5f);
		// Walking left for 1.1 s from the spawn brings the player into the IT guy's range. The
		// test detects this by his message box zooming to 1.2.
		Host.Hold("LeftArrow", 1.1f);
		NPC itGuy = Scenes.Find<NPC>("ITGuy");
		Host.Hold("", 0.4f);
		Assert.Equal(1.2f, itGuy.msgbox.tweenState["zoomx"], 3);
		Host.Hold("E", 0.1f);
		Assert.True(GameState.dialog);
		Assert.Contains("text: Have you tried turning it off and on again?", Scenes.Output.ToString());
		Assert.DoesNotContain("always the network", Scenes.Output.ToString());
		float x = player.x;
		Host.Hold("LeftArrow", 0.5f);
		// Movement keys are ignored while a dialog is open.
		Assert.Equal(x, player.x);
		Host.Hold("Space", 0.1f);
		Assert.Contains("text: If that doesn't work, it's the network. It's always the network.", Scenes.Output.ToString());
		Host.Hold("E", 0.1f);
		Assert.False(GameState.dialog);
		Assert.Equal(string.Empty, Scenes.Find<TextMesh>("GameText(Clone)").text);
		Host.Hold("LeftArrow", 0.5f);
		Assert.True(player.x < x);
	}

	[Fact]
	public void TheTsundereSaysBakaWhenTalkedToAgain()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 0.5f);
		Host.Hold("LeftArrow", 2.5f);
		Host.Hold("E", 0.1f);
		Assert.Contains("text: W-what do you want?", Scenes.Output.ToString());
		Host.Hold("", 0.1f);
		Host.Hold("E", 0.1f);
		Assert.False(GameState.dialog);
		Host.Hold("", 0.1f);
		Host.Hold("E", 0.1f);
		Assert.Contains("text: Still here? B-baka!", Scenes.Output.ToString());
	}

	[Fact]
	public void NoAddressNoDialog()
	{
		Scenes.Open("HubWorld");
		Host.Hold("", 0.5f);
		// Places the player at CandyShoppe2. The test expects this NPC to have no dialog, so E
		// opens nothing and its box stays closed.
		player.x = 6.3f;
		player.y = 14.68f;
		Host.Hold("", 0.5f);
		Host.Hold("E", 0.1f);
		Assert.False(GameState.dialog);
		Assert.Equal(0, Scenes.Find<NPC>("CandyShoppe2").msgbox.tweenState["zoomx"]);
	}

	[Fact]
	public void BlocksEndAtTheNextLabelAndSetTheirFlagsWhenReached()
	{
		Scenes.Open("Intro2");
		Host.Hold("", 0.1f);
		Assert.Equal(0, GameState.GetFlag("trashTalkM1"));
		Host.Open("HubWorld");
		Host.Hold("", 0.1f);
		GameBase gui = GameState.gui;
		foreach (GameObject g in Engine.objects)
		{
			NPC npc = g.GetComponent<NPC>();
			if (npc && npc.address != string.Empty)
				Assert.True(GameState.dialogIndex.ContainsKey(npc.address), npc.address);
		}
		Assert.Equal(string.Empty, Scenes.Errors.ToString());

		GameState.SetFlag("trashTalkM1", 5);
		// The test expects reset_flags to zero the flags without opening a dialog. It expects Dog
		// to open a dialog with a single line, so NextLine returns false.
		gui.ReadText("reset_flags");
		Assert.Equal(0, GameState.GetFlag("trashTalkM1"));
		Assert.False(GameState.dialog);
		gui.ReadText("Dog");
		Assert.True(GameState.dialog);
		Assert.False(gui.NextLine());
	}
}
