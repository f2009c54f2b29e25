/// <summary>
/// Minigame progress: playing runs the update hook, and won ends the minigame.
/// </summary>
public enum MinigameState
{
	playing,
	won
}
