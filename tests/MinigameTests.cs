/*
 * Plays GetToGoal with WASD under de-DE. The red square moves about three units a second, and
 * touching the blue one ends the minigame and removes its objects.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MinigameTests
{
	/// <summary>
	/// Finds a sprite by the first vertex colour of its mesh. Returns null if there is none, as
	/// happens after the minigame ends.
	/// </summary>
	static GameSprite Quad(Color c)
	{
		foreach (GameObject g in Engine.objects)
			if (g.GetComponent<GameSprite>() && g.GetComponent<MeshFilter>().mesh.colors[0].Equals(c))
				return g.GetComponent<GameSprite>();
		return null;
	}

	[Fact]
	public void ReachingTheBlueSquareWinsTheMinigame()
	{
		Scenes.Open("GetToGoal");
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.True(GameState.minigame);
		GameSprite red = Quad(Color.red);
		Assert.Equal(-4, red.tweenState["x"]);
		Assert.Equal(4, Quad(Color.blue).tweenState["x"]);
		Host.Hold("D", 1);
		Assert.Equal(-1, red.tweenState["x"], 1);
		Host.Hold("W", 0.5f);
		Assert.Equal(1.5f, red.tweenState["y"], 1);
		Host.Hold("S", 0.5f);
		Host.Hold("D", 1);
		Assert.True(GameState.minigame);
		Host.Hold("D", 0.5f);
		Assert.False(GameState.minigame);
		Assert.Null(GameObject.Find("GameplayControl"));
		Assert.Null(Quad(Color.red));
	}
}
