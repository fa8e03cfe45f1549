/// <summary>
/// The round loop's states, switched on in GameController.Update.
/// </summary>
public enum GameState {
	TITLESCREEN,
	COUNTDOWN,
	PLAYING,
	GAMEOVER,
	PAUSE,
	TUTORIAL
}
