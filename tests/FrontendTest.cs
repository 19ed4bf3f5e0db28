/*
 * Drives the frontend's panels directly. On the finish panel the earned stars appear one at a time
 * across frames while the timer text counts up, and skip jumps straight to the final figures. A
 * separate case loads a record from a local scores server and checks when the world record text
 * appears.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class FrontendTest : LevelTest
{
	[Fact]
	public void FinishPanelRevealsEarnedStarsInTurnAndSkipCompletesIt()
	{
		Enter("jumping");
		// The value 1234 ends up shown as "12.34s".
		frontend.showFinishFrontend("jumping", 5, 1234);
		EngineHost.Run(70);
		Assert.False(frontend.normalStar.activeSelf);
		EngineHost.Run(5);
		Assert.True(frontend.normalStar.activeSelf);
		EngineHost.Run(70);
		Assert.False(frontend.oneShotStar.activeSelf);
		EngineHost.Run(5);
		Assert.True(frontend.oneShotStar.activeSelf);
		Assert.False(frontend.timerStar.activeSelf);
		// Partway through, the timer text, with its "s" removed, is still counting below the final
		// 12.34.
		Assert.InRange(float.Parse(frontend.timerTextMesh.text.TrimEnd('s')), 1, 12.33f);
		Assert.False(frontend.isDone());
		// The controls stay at zero scale until the panel is done, and one step after skip they
		// begin to grow.
		Assert.True(frontend.controls.transform.localScale == Vector3.zero);
		frontend.skip();
		Assert.True(frontend.isDone());
		Assert.Equal("12.34s", frontend.timerTextMesh.text);
		EngineHost.Step();
		Assert.True(frontend.controls.transform.localScale.x > 0);

		frontend.showReadyFrontend();
		Assert.False(frontend.isDone());
		frontend.skip();
		Assert.True(frontend.isDone());
		EngineHost.Step();
		Assert.True(frontend.readyControls.transform.localScale.x > 0);
	}

	[Fact]
	public void OnlyAWinFasterThanTheWorldRecordIsFlagged()
	{
		// The record file holds 420 for "jumping". The server must stay up until the download log
		// line appears, and only then is it stopped.
		File.WriteAllText(Path.Combine(Steamworks.SteamStandIn.Folder, "records.txt"), "jumping,420,");
		var server = ScoresServer.Server.Start(StartTest.port, Path.Combine(Steamworks.SteamStandIn.Folder, "records.txt"));
		try { Enter("jumping"); StartTest.Await("World records downloaded - 1"); }
		finally { server.Stop(); }
		frontend.showFinishFrontend("jumping", 7, 420);
		Assert.False(frontend.wrTextMesh.gameObject.activeSelf);
		// A time equal to the record, 420, is not flagged. Only 419, which is faster, shows the
		// world record text.
		frontend.showFinishFrontend("jumping", 7, 419);
		Assert.True(frontend.wrTextMesh.gameObject.activeSelf);
	}
}
