/*
 * Runs the whole example program in-process for each test. Commands are fed through standard
 * input, and the test checks the printed status lines and the other printed output. Run resets the
 * static time scale, quit flag and data folder, because the stub engine keeps them in statics
 * across invocations. xUnit makes a new instance for each test, so each test gets its own
 * temporary data folder; a test that calls Run twice shares one folder between both runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {
	/// <summary>
	/// 155 frames take the game past the three-second splash into level 1, and then the play
	/// message is sent to GameControl.
	/// </summary>
	const string Play = "wait 3.1\nGameControl HideMenuAndPlay\n";
	string data = Directory.CreateTempSubdirectory().FullName;

	string[] Run(string input) {
		Application.persistentDataPath = data;
		Time.timeScale = 1;
		Engine.quit = false;
		Console.SetIn(new StringReader(input));
		StringWriter output = new();
		Console.SetOut(output);
		typeof(GameControl).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
		// Gives one entry per printed line; Trim drops the final newline so no empty entry is left
		// at the end.
		return output.ToString().Trim().Split('\n');
	}

	[Theory]
	[InlineData(Play, "timeScale 1 | MainMenu off | MainUI on | GameOverMenu off")]
	[InlineData(Play + "tap", "Bird 2,4")]
	[InlineData(Play + "Bird OnCollisionEnter2D\ntap", "Bird 2,0")]
	[InlineData(Play + "Pipe OnTriggerEnter2D\nGameControl RestartGame\nwait 0.1", "MainMenu off | MainUI on | GameOverMenu off | ScoreField 0 | HighScoreField 1")]
	public void ScreenShows(string input, string status) {
		// Only the status line after the last command is checked.
		Assert.Contains(status, Run(input)[^1]);
	}

	[Fact]
	public void SplashAsksForAnAdAndLoadsTheMenuAfterThreeSeconds() {
		string[] lines = Run("wait 2.9\nwait 0.2");
		// After 145 frames the scene is still level 0. The next 10 frames pass three seconds,
		// which loads level 1.
		Assert.Equal(new[] { "ad: interstitial", "level 0 | timeScale 1", "ad: banner" }, lines[..3]);
		Assert.StartsWith("level 1", lines[3]);
	}

	[Fact]
	public void PipeScoresOnceUntilExitWithASound() {
		string[] lines = Run(Play + "Pipe OnTriggerEnter2D\nPipe OnTriggerEnter2D\nPipe OnTriggerExit2D\nPipe OnTriggerEnter2D");
		Assert.Equal(2, lines.Count(l => l == "point"));
		Assert.Contains("ScoreField 2 | HighScoreField 2", lines[^1]);
	}

	[Fact]
	public void CollisionEndsTheGameOnceAndScoresNoMore() {
		string[] lines = Run(Play + "Pipe OnTriggerEnter2D\nBird OnCollisionEnter2D\nBird OnCollisionEnter2D\nPipe OnTriggerExit2D\nPipe OnTriggerEnter2D");
		Assert.Single(lines, "ad: full-screen");
		Assert.Contains("GameOverMenu on | ScoreField 1 | HighScoreField 1 | GOScore Your Score : 1 | GOHScore Best Score : 1", lines[^1]);
	}

	[Fact]
	public void BestScoreIsKeptAcrossRunsAndRestartSkipsTheMenuOnce() {
		Run(Play + "Pipe OnTriggerEnter2D\nGameControl RestartGame");
		// The second Run reads the high score saved by the first one in the same data folder.
		Assert.Contains("timeScale 0 | MainMenu on | MainUI off | GameOverMenu off | ScoreField 0 | HighScoreField 1", Run("wait 3.1")[^1]);
	}

	[Fact]
	public void RateOpensTheStorePage() {
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.birdgame", Run("wait 3.1\nGameControl RateApp"));
	}

	[Fact]
	public void ShareSavesAPngAndSendsIt() {
		string[] lines = Run(Play + "GameControl ShareOnFacebook");
		string png = Directory.GetFiles(data, "*.png").Single();
		// A PNG file starts with one signature byte followed by the letters PNG.
		Assert.Equal("PNG", File.ReadAllText(png)[1..4]);
		Assert.Contains($"android.net.Uri.parse(file://{png})", lines);
		Assert.EndsWith(".startActivity(android.content.Intent)", lines[^2]);
	}

	[Fact]
	public void EscapeQuitsOnlyOnTheGameOverScreen() {
		Assert.Equal(6, Run(Play + "key Escape\nwait 1").Length);
		// Quitting stops the input loop, so the trailing wait prints a status line only in a run
		// where Escape did not quit.
		Assert.Equal(7, Run(Play + "Bird OnCollisionEnter2D\nkey Escape\nwait 1").Length);
	}

	[Fact]
	public void GroundScrollsWithTheBirdAndWraps() {
		string[] lines = Run(Play + "wait 1\nwait 17");
		Assert.Matches("Ground (day|night) ", lines[^1]);
		// In a status line that ends with "Ground name offset | Pipe y", the fourth word from the
		// end is the ground offset.
		Assert.Equal(0.0612f, float.Parse(lines[^2].Split(' ')[^4]), 4);
		Assert.Equal(0.0812f, float.Parse(lines[^1].Split(' ')[^4]), 4);
	}

	[Fact]
	public void PipeGapIsSetOnceWithinRange() {
		string[] lines = Run("wait 3.1\nwait 1");
		float y = float.Parse(lines[^1].Split(' ')[^1]);
		Assert.InRange(Math.Abs(y), 0.0001f, 2.5f);
		// The second-to-last line was printed before the extra second, so an equal y shows the gap
		// did not change.
		Assert.EndsWith("Pipe " + y, lines[^2]);
	}
}
