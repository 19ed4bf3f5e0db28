using UnityEngine;
using Xunit;

public class LevelJobsTest : LevelTest
{
	[Fact]
	public void WinningALevelSavesStarsAndTimeAndGoesOn()
	{
		Enter("jumping");
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		GameObject shot = PlayerBullet();
		EngineHost.Collide(turret, shot);
		EngineHost.Collide(shot, turret);
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		EngineHost.Trigger(player, end);
		Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
		Assert.Equal(7, GameManagerScript.getDataForLevel("jumping"));
		Assert.InRange(GameManagerScript.getTimeForLevel("jumping"), 1, 1000);
		Assert.Equal("A100%", frontend.accuracyTextMesh.text);
		EngineHost.Run(400);
		EngineHost.Tap("Trigger");
		Assert.Equal("shooting", Application.loadedLevelName);
	}
}
