/*
 * Checks saving and loading. P writes a save that starts with the scene name, and L restores the
 * saved flags and strings. Escape goes back to the menu after a short delay and saves on the way,
 * and Continue reloads the saved scene. L with no save leaves everything as it is.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	[Fact]
	public void SaveQuitToTheMenuAndContinue()
	{
		Scenes.Fresh();
		GameState.menustate = 1;
		GameState.SetFlag("trashTalkM1", 0);
		GameState.SetFlag("name", "Kiwano");
		Host.Open("HubWorld");
		Host.Hold("", 0.5f);
		Host.Hold("P", 0.1f);
		string save = Application.persistentDataPath + "/data.gd";
		Assert.StartsWith("HubWorld\n", File.ReadAllText(save));

		GameState.SetFlag("trashTalkM1", 3);
		GameState.SetFlag("name", "Drop");
		Host.Hold("L", 0.1f);
		Assert.Equal(0, GameState.GetFlag("trashTalkM1"));
		Assert.Equal("Kiwano", GameState.GetString("name"));

		// Deleting the save first shows that Escape writes a new one.
		File.Delete(save);
		Host.Hold("Escape", 0.1f);
		Assert.Equal("HubWorld", Engine.scene);
		Host.Hold("", 0.5f);
		Assert.Equal("Intro2", Engine.scene);
		Assert.True(File.Exists(save));
		Host.Hold("", 1);
		Assert.True(Scenes.Find<MeshFilter>("menu/t2").mesh.colors[0].g < 0.5f);
		Host.Hold("Space", 0.1f);
		Host.Hold("", 1.1f);
		Assert.Equal("HubWorld", Engine.scene);
	}

	[Fact]
	public void LoadWithoutASaveLeavesTheFlagsAlone()
	{
		Scenes.Open("HubWorld");
		GameState.SetFlag("trashTalkM1", 7);
		Host.Hold("", 0.5f);
		Host.Hold("L", 0.1f);
		Assert.Equal(7, GameState.GetFlag("trashTalkM1"));
		Assert.Equal(string.Empty, GameState.gotoZone);
	}
}
