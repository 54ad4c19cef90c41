/*
 * Drives whole launches of the game through GameHost's text commands and checks what they print,
 * the status line and the files in the save folder. All console output goes into one StringWriter
 * for the life of the test, and NewLaunch and Play each note its length first and return only the
 * text added after that. Every NewLaunch in a test passes the same temporary folder, so a later
 * launch reads the playerprefs.txt and score.data the earlier one wrote. This is how the tests
 * check what survives a relaunch. The constructor puts the static best scores and the two Decline
 * switches back to their starting values, because those statics outlive a single test.
 */
using System;
using System.Globalization;
using System.IO;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The game played through the host, as a player would.
	/// </summary>
	public class GameTests : IDisposable
	{
		/// <summary>
		/// A swipe command gives the start and end points as x and y pairs, as Straight shows with
		/// its equal x values. This one ends 2 units to the side, and every test follows it with a
		/// wait that ends a classic round without a point.
		/// </summary>
		const string Miss = "swipe 0 -3.1 2 -1.5";

		readonly StringWriter output = new StringWriter();
		/// <summary>
		/// Kept so Dispose can put the real console back; otherwise later tests would keep printing
		/// into this writer.
		/// </summary>
		readonly TextWriter console = Console.Out;
		readonly string folder = Directory.CreateTempSubdirectory().FullName;

		public GameTests()
		{
			Console.SetOut(output);
			// As in a new process.
			Scores.Data.classicScore = Scores.Data.arcadeScore = 0;
			PlayGamesPlatform.Decline = FB.Decline = false;
		}

		public void Dispose()
		{
			Console.SetOut(console);
		}

		/// <summary>
		/// Launches the game in the test's folder and returns it with what the launch printed.
		/// </summary>
		(GameHost, string) NewLaunch()
		{
			// For example, if the writer already holds 120 characters and the launch prints 40
			// more, Substring(120) returns just those 40.
			int start = output.ToString().Length;
			var game = new GameHost(folder);
			return (game, output.ToString().Substring(start));
		}

		/// <summary>
		/// Plays the commands and returns what they printed.
		/// </summary>
		string Play(GameHost game, params string[] commands)
		{
			int start = output.ToString().Length;
			foreach (var command in commands)
				output.WriteLine(game.Play(command));
			return output.ToString().Substring(start);
		}

		/// <summary>
		/// A straight swipe up from the resting ball.
		/// </summary>
		static string Straight()
		{
			// Invariant culture keeps the decimal point a dot; a ball at x = 0.5 gives "swipe 0.5
			// -3.1 0.5 -1" rather than "0,5" under a culture that uses commas.
			var x = UnityEngine.Object.FindObjectOfType<Ball>().transform.position.x.ToString(CultureInfo.InvariantCulture);
			return string.Format("swipe {0} -3.1 {0} -1", x);
		}

		[Fact]
		public void LaunchShowsTheStartPanelSignsInAndShowsTheBanner()
		{
			var (game, printed) = NewLaunch();
			Assert.Contains("shown: start panel, overlay |", game.Status());
			Assert.Contains("[play games] signed in", printed);
			// The sign-in result is written to the preferences file in the test's folder, which is
			// why the next launch can act on it.
			Assert.Contains("login status=1", File.ReadAllText(Path.Combine(folder, "playerprefs.txt")));
			Assert.Contains("[ads] banner top shown", printed);
			Assert.Contains("[ads] interstitial-2 requested", printed);
		}

		[Fact]
		public void ADeclinedFirstSignInIsNotAskedAgain()
		{
			PlayGamesPlatform.Decline = true;
			Assert.Contains("sign-in declined", NewLaunch().Item2);
			Assert.Contains("login status=0", File.ReadAllText(Path.Combine(folder, "playerprefs.txt")));
			PlayGamesPlatform.Decline = false;
			// The second launch reads login status=0 from the first. It prints no sign-in line at
			// all, even though Decline is now false.
			Assert.DoesNotContain("[play games] sign", NewLaunch().Item2);
		}

		[Fact]
		public void ClassicScoresStraightSwipesAndEndsOnAMiss()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic");
			Assert.Contains("score 1 |", Play(game, Straight(), "wait 3"));
			Assert.Contains("score 2 |", Play(game, Straight(), "wait 3"));
			var printed = Play(game, Miss, "wait 2");
			// Two scored throws then a miss: the round ends with score 2, and that also becomes
			// the best, since the constructor zeroed the stored bests.
			Assert.Contains("game-over panel (score 2, best 2)", printed);
			Assert.Contains("[play games] score 2 reported to YOUR_CLASSIC_LEADERBOARD_ID", printed);
			Assert.Equal(new byte[] { 2, 0, 0, 0, 0, 0, 0, 0 }, File.ReadAllBytes(Path.Combine(folder, "score.data")));
		}

		[Fact]
		public void ArcadeCountsDownGivesABallAtEachThrowAndEndsAtZero()
		{
			var (game, _) = NewLaunch();
			Assert.Contains("time 30 | shown: time |", Play(game, "arcade"));
			Assert.Contains("time 29 |", Play(game, "wait 1"));
			Play(game, Straight(), "wait 0.1");
			// The thrown ball is still in flight when the new one appears, so two Ball objects
			// exist at once.
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Ball>().Length);
			// Thirty seconds outlasts the 29 left, and the clock is expected to stop at 0 and show
			// the game-over panel rather than go negative.
			Assert.Contains("time 0 | shown: game-over panel (score", Play(game, "wait 30"));
		}

		[Fact]
		public void ReplayStartsANewRoundAndTheFifthOfALaterLaunchShowsTheInterstitial()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic");
			Play(game, Straight(), "wait 3", Miss, "wait 2");
			// Replay resets the score but keeps the best of 1 from the scored round.
			Assert.Contains("score 0 | best 1 | time 0 | shown:  |", Play(game, "replay"));

			(game, _) = NewLaunch();
			Play(game, "classic");
			// On this second launch the first four replays go straight to a new round. The fifth
			// shows the interstitial and leaves the game-over panel up, and the replay after it
			// starts a round again.
			for (int i = 0; i < 4; i++)
			{
				Play(game, Miss, "wait 2");
				Assert.DoesNotContain("game-over panel", Play(game, "replay"));
			}
			Play(game, Miss, "wait 2");
			var printed = Play(game, "replay");
			Assert.Contains("[ads] interstitial shown", printed);
			Assert.Contains("game-over panel", printed);
			Assert.DoesNotContain("game-over panel", Play(game, "replay"));
		}

		[Fact]
		public void HomeShowsTheInterstitialFirstThenTheStartPanel()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic", Miss, "wait 2");
			var printed = Play(game, "home");
			// The first home after a round shows the interstitial and leaves the game-over panel
			// on screen; only a second home reaches the start panel.
			Assert.Contains("[ads] interstitial-2 shown", printed);
			Assert.Contains("shown: game-over panel", printed);
			Assert.Contains("shown: start panel, overlay |", Play(game, "home"));
		}

		[Fact]
		public void SoundOffMutesAndStaysOffOnTheNextLaunch()
		{
			var (game, _) = NewLaunch();
			Assert.Contains("| sound off |", Play(game, "sound"));
			// With sound off, starting a round prints no [sound] line. The next launch reads the
			// setting back, so it is still silent until sound is toggled on again.
			Assert.DoesNotContain("[sound]", Play(game, "classic"));
			(game, _) = NewLaunch();
			Assert.DoesNotContain("[sound]", Play(game, "classic"));
			Assert.Contains("| sound on |", Play(game, "sound"));
			Assert.Contains("[sound] finish", Play(game, Miss, "wait 2"));
		}

		[Fact]
		public void ShareCarriesTheScoreUnlessTheLoginIsCancelled()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic");
			Play(game, Straight(), "wait 3", Miss, "wait 2");
			// Logging out forces share to log in first, and Decline makes that login fail, so
			// nothing is posted. With Decline cleared, the post carries the classic score of 1.
			FB.IsLoggedIn = false;
			FB.Decline = true;
			Assert.DoesNotContain("feed share", Play(game, "share"));
			FB.Decline = false;
			Assert.Contains("description \"I made 1 points on Classic Mode\"", Play(game, "share"));
		}

		[Fact]
		public void LeaderboardShowsTheCurrentModesBoardInAGameAndClassicOnTheStartPanel()
		{
			var (game, _) = NewLaunch();
			// From the start panel the leaderboard command opens the classic board; once an arcade
			// round runs it opens the arcade board.
			Assert.Contains("leaderboard YOUR_CLASSIC_LEADERBOARD_ID shown", Play(game, "leaderboard"));
			Assert.Contains("leaderboard YOUR_ARCADE_LEADERBOARD_ID shown", Play(game, "arcade", "leaderboard"));
		}

		[Fact]
		public void AchievementsShowAndASignOutSignsInAgainOnTheNextLaunch()
		{
			var (game, _) = NewLaunch();
			Assert.Contains("[play games] achievements shown", Play(game, "achievements"));
			Assert.Contains("[play games] signed out", Play(game, "signout"));
			Assert.Contains("[play games] signed in", NewLaunch().Item2);
		}

		[Fact]
		public void SwipeLaunchesOnlyOnALongQuickDragAndSlingshotLaunchesAwayFromThePull()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic");
			var body = UnityEngine.Object.FindObjectOfType<Ball>().GetComponent<Rigidbody2D>();
			// The first swipe covers only 0.4 units in 5 frames, and the second covers 1.9 units
			// but takes 30 frames. Neither launches, so the velocity stays zero.
			GameHost.Swipe(new Vector2(0f, -3.1f), new Vector2(0f, -2.7f), 5);
			GameHost.Swipe(new Vector2(0f, -3.1f), new Vector2(0f, -1f), 30);
			Assert.Equal(0f, body.velocity.magnitude);
			GameHost.Swipe(new Vector2(0f, -3.1f), new Vector2(3f, -1.4f), 5);
			// The third swipe is long and quick, and the test expects the launch direction to be
			// 60 degrees, compared to two decimal places.
			Assert.Equal(60f, Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg, 2);

			(game, _) = NewLaunch();
			Play(game, "classic");
			var ball = UnityEngine.Object.FindObjectOfType<Ball>();
			var slingshot = new SlingshotControl();
			// Reflection lowers the private minDistance to 1 so that this pull, about 1.8 units
			// long, is enough to launch.
			typeof(SlingshotControl).GetField("minDistance", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(slingshot, 1f);
			slingshot.Initialize(ball);
			// Update runs right after Press so the slingshot sees the press begin. Engine.Frame
			// then moves to the next frame before the finger drags.
			Input.Press(Camera.main.WorldToScreenPoint(new Vector3(0f, -3f, 0f)));
			slingshot.Update();
			Engine.Frame();
			Input.Move(Camera.main.WorldToScreenPoint(new Vector3(-1f, -4.5f, 0f)));
			GameHost.Frames(30);
			Input.Release();
			slingshot.Update();
			body = ball.GetComponent<Rigidbody2D>();
			// The pull goes from (0, -3) to (-1, -4.5), a drag of (-1, -1.5). The launch points
			// the other way, along (1, 1.5), so the expected angle is atan2(1.5, 1), about 56.3
			// degrees.
			Assert.Equal(Math.Atan2(1.5, 1) * Mathf.Rad2Deg, Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg, 2);
		}

		[Fact]
		public void CheatKeepsClassicGoingAfterAMissAndStopsTheArcadeTime()
		{
			var (game, _) = NewLaunch();
			var printed = Play(game, "classic", "cheat", Miss, "wait 2");
			// With cheat on, the miss does not end the round, and no extra ball is left behind.
			Assert.DoesNotContain("game-over panel", printed);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Ball>());

			(game, _) = NewLaunch();
			// The arcade clock still reads 30 after two seconds because cheat stopped it.
			Assert.Contains("time 30 |", Play(game, "arcade", "cheat", "wait 2"));
		}

		[Fact]
		public void TheBestIsKeptForTheNextLaunch()
		{
			var (game, _) = NewLaunch();
			Play(game, "classic");
			Play(game, Straight(), "wait 3", Miss, "wait 2");
			// Zeroing the in-memory best shows that the best of 1 on the next launch comes from
			// score.data in the folder.
			Scores.Data.classicScore = 0;
			(game, _) = NewLaunch();
			Assert.Contains("score 0 | best 1 |", Play(game, "classic"));
		}

		[Fact]
		public void ResumingActivatesTheFacebookAppAgain()
		{
			var (game, _) = NewLaunch();
			// Pausing alone does not activate the Facebook app again; the resume after it does.
			Assert.DoesNotContain("[facebook] app activated", Play(game, "pause"));
			Assert.Contains("[facebook] app activated", Play(game, "resume"));
		}
	}
}
