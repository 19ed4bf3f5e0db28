/*
 * Lists the game phases; several scripts here act only during gsPlaying.
 */
using System;

[Serializable]
public enum GameState {
	gsReady = 0,
	gsLooking = 1,
	gsPlaying = 2,
	gsFinished = 3
}
