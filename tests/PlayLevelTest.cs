/*
 * Plays a level in the scene that LevelTest builds, with a floor collider added under the player:
 * it wins the level and checks what gets saved and what loads next, and it checks a jump and the
 * landing that follows.
 */
using UnityEngine;
using Xunit;

public class PlayLevelTest : LevelTest
{
	protected override void BuildLevel()
	{
		base.BuildLevel();
		var floor = new GameObject("Floor");
		// The floor is one unit thick and centred at y -0.5, so its top is at y 0, and the
		// player's position is checked against that.
		floor.transform.position = new Vector3(0, -0.5f, 0);
		floor.transform.localScale = new Vector3(20, 1, 80);
		Add<Collider>(floor);
	}

	[Fact]
	public void WinningALevelSavesStarsAndTimeAndGoesOn()
	{
		Enter("jumping");
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		// The level waits in gsReady until the first Trigger and only then starts playing.
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		// Holding Trigger for one frame fires a single shot, and the collision is sent both ways
		// so both the bullet and the turret handle it.
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		GameObject shot = PlayerBullet();
		EngineHost.Collide(turret, shot);
		EngineHost.Collide(shot, turret);
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		EngineHost.Trigger(player, end);
		Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
		// Reaching the end saves data 7 for the level and a time between 1 and 1000, with one hit
		// out of one shot shown as 100% accuracy.
		Assert.Equal(7, GameManagerScript.getDataForLevel("jumping"));
		Assert.InRange(GameManagerScript.getTimeForLevel("jumping"), 1, 1000);
		Assert.Equal("A100%", frontend.accuracyTextMesh.text);
		// After 400 frames, Trigger moves on to the next city level, "shooting".
		EngineHost.Run(400);
		EngineHost.Tap("Trigger");
		Assert.Equal("shooting", Application.loadedLevelName);
	}

	[Fact]
	public void ThePlayerStandsOnTheFloorJumpsAndLandsAgain()
	{
		Enter("jumping");
		var motor = player.GetComponent<CharacterMotor>();
		// The player starts at y 0.51, just above the floor top, and rests at 0.5 once it lands.
		Assert.Equal(0.51f, player.transform.position.y, 3);
		EngineHost.Tap("Trigger");
		EngineHost.Press("Jump");
		EngineHost.Run(10);
		EngineHost.Release("Jump");
		Assert.True(player.transform.position.y > 1);
		Assert.False(motor.IsGrounded());
		EngineHost.Run(120);
		Assert.Equal(0.5f, player.transform.position.y, 3);
		Assert.True(motor.IsGrounded());
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
	}
}
