/*
 * Checks Actor's command queue and GameSprite animation frames. Each test drives 60-per-second
 * frames with Host.Hold, then reads tweenState, the transform, or the private frame field.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ActorTests
{
	static Actor NewActor()
	{
		// Opening a scene resets GameState and starts the frame loop, and the bare actor is
		// stepped along with that scene.
		Scenes.Open("Intro2");
		return new GameObject().AddComponent<Actor>();
	}

	[Fact]
	public void SegmentsEaseTheirTargetsInTurn()
	{
		Actor a = NewActor();
		// x and zoomx are set at once. Then: linear for 1 s takes x to 3 and raises y by 4; a 1 s
		// sleep then drops alpha to 0; decelerate for 1 s takes x to 5.
		a.cmd("x,1;zoomx,2;linear,1;x,3;addy,4;sleep,1;alpha,0;decelerate,1;x,5;");
		Assert.Equal(1, a.tweenState["x"]);
		Assert.Equal(2, a.transform.localScale.x);
		Host.Hold("", 0.5f);
		Assert.Equal(2, a.tweenState["x"], 3);
		Assert.Equal(2, a.transform.localPosition.y, 3);
		Host.Hold("", 1);
		Assert.Equal(3, a.tweenState["x"], 3);
		Assert.Equal(1, a.tweenState["alpha"]);
		Host.Hold("", 0.75f);
		Assert.Equal(0, a.tweenState["alpha"]);
		// This is 0.25 s into decelerate: 3 + 2 * (1 - 0.75 * 0.75) = 3.875.
		Assert.Equal(3.875f, a.tweenState["x"], 3);
		Host.Hold("", 1);
		Assert.Equal(5, a.tweenState["x"]);
	}

	[Fact]
	public void StopTweeningKeepsValuesWhereTheyAre()
	{
		Actor a = NewActor();
		a.cmd("linear,1;x,10;linear,1;y,10");
		Host.Hold("", 0.5f);
		a.cmd("stoptweening;");
		Host.Hold("", 2);
		// Half of the first segment ran, so x stopped at 5 and the y segment never began.
		Assert.Equal(5, a.tweenState["x"], 3);
		Assert.Equal(0, a.tweenState["y"]);
	}

	[Fact]
	public void QueuedCommandsRunWhenTheQueueReachesThem()
	{
		Actor a = NewActor();
		// Each command queues the other at its end, so x goes 0, 2, 0, 2, one second per leg.
		a.AddCommand("left", "linear,1;addx,-2;queuecommand,right");
		a.AddCommand("right", "zoomx,-1;linear,1;addx,2;queuecommand,left");
		a.QueueCommand("right");
		Host.Hold("", 1);
		Assert.Equal(2, a.tweenState["x"], 3);
		Assert.Equal(-1, a.tweenState["zoomx"]);
		Host.Hold("", 1);
		Assert.Equal(0, a.tweenState["x"], 3);
		Host.Hold("", 1);
		Assert.Equal(2, a.tweenState["x"], 3);
	}

	[Fact]
	public void TweenDelaysKeepTheirFractionsWhereTheDecimalSeparatorIsAComma()
	{
		Actor a = NewActor();
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Produces "sleep,0.5;linear,0.5;addy,0.5". Under de-DE a comma decimal separator would
		// clash with the pair separator.
		a.ApplyTweenDelay(0.5f, 0.5f, 0.5f, "linear", "y", "rel");
		Host.Hold("", 0.5f);
		Assert.Equal(0, a.tweenState["y"], 3);
		Host.Hold("", 0.25f);
		Assert.Equal(0.25f, a.tweenState["y"], 3);
		Host.Hold("", 0.25f);
		Assert.Equal(0.5f, a.tweenState["y"], 3);
	}

	[Fact]
	public void VibrateShakesBySizeUntilZero()
	{
		Actor a = NewActor();
		a.cmd("y,1;vibrate,0,0.05,0");
		bool moved = false;
		for (int i = 0; i < 10; i++)
		{
			Host.Hold("", 0.1f);
			Assert.Equal(0, a.transform.localPosition.x);
			Assert.InRange(a.transform.localPosition.y, 0.95f, 1.05f);
			moved |= a.transform.localPosition.y != 1;
		}
		Assert.True(moved);
		a.cmd("vibrate,0,0,0");
		Host.Hold("", 0.1f);
		Assert.Equal(1, a.transform.localPosition.y);
	}

	[Fact]
	public void AnimationsLoopOrStopOnTheirLastFrame()
	{
		Scenes.Open("Intro2");
		Host.Hold("", 0.1f);
		GameSprite s = Scenes.Find<GameSprite>("intro/loading");
		s.AddAnim("once", new int[]{0, 1, 2}, 0.1f, false);
		s.AddAnim("loop", new int[]{0, 1, 2}, 0.1f, true);
		s.SetAnim("once");
		Host.Hold("", 0.25f);
		Assert.Equal(2, Scenes.Frame(s));
		Assert.False(s.animFinished);
		Host.Hold("", 0.5f);
		Assert.Equal(2, Scenes.Frame(s));
		Assert.True(s.animFinished);

		s.SetAnim("loop");
		// The test expects 0.35 s at 0.1 s per frame to wrap the three-frame loop back to frame 0.
		Host.Hold("", 0.35f);
		Assert.Equal(0, Scenes.Frame(s));
		s.animDir = -1;
		Host.Hold("", 0.1f);
		Assert.Equal(2, Scenes.Frame(s));
		s.SetState(-2);
		Assert.Equal(1, Scenes.Frame(s));
	}
}
