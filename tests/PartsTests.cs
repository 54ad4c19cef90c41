/*
 * Tests the game's parts one at a time rather than through whole launches. The Messenger, the
 * interstitial counter, Timer, TimeFriendlyAction, Activator and the static helpers are called
 * directly with chosen inputs, and the asserts carry the worked numbers. Parts that need scene
 * objects or frames start from Launch.Fresh, build GameObjects by hand, and advance time with
 * GameHost.Frames or Engine.Frame. Input.Press, Move and Release imitate a finger; their positions
 * go through a camera's WorldToScreenPoint so the asserts can use world units.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MessengerTests
	{
		[Fact]
		public void BroadcastCallsListenersInOrderAndCleanupDropsThem()
		{
			// Messenger is static, so listeners left by another test are dropped before this one
			// counts calls.
			Messenger.Cleanup();
			var heard = new List<string>();
			Messenger.AddListener<int>("increase score", points => heard.Add("first " + points));
			Messenger.AddListener<int>("increase score", points => heard.Add("second " + points));
			Messenger.AddListener("finish game", () => heard.Add("finish"));

			// A broadcast with no listeners is expected to do nothing rather than throw.
			Messenger.Broadcast("nobody listens");
			Messenger.Broadcast<int>("increase score", 3);
			Messenger.Broadcast("finish game");
			Assert.Equal(new[] { "first 3", "second 3", "finish" }, heard);

			Messenger.Cleanup();
			Messenger.Broadcast<int>("increase score", 4);
			Messenger.Broadcast("finish game");
			Assert.Equal(3, heard.Count);
		}
	}

	public class InterstitialCountControllerTests
	{
		[Fact]
		public void ShowsOnTheFifthCallOfALaterLaunchWhenTheAdIsLoaded()
		{
			var later = new InterstitialCountController("ad on a later launch", true, 5);
			later.Reset(true);
			// On a later launch with the ad loaded, only the fifth of six calls returns true.
			Assert.Equal(new[] { false, false, false, false, true, false }, Enumerable.Range(0, 6).Select(_ => later.Show()));
			Assert.True(AdManager.Instance.InterstitialLoaded("ad on a later launch"));

			var firstLaunch = new InterstitialCountController("ad on the first launch", false, 5);
			firstLaunch.Reset(true);
			// Built with false in its second argument, the counter never shows in ten calls, even
			// with the ad loaded.
			Assert.DoesNotContain(true, Enumerable.Range(0, 10).Select(_ => firstLaunch.Show()));

			var notLoaded = new InterstitialCountController("ad never requested", true, 5);
			notLoaded.Reset(false);
			// Reset(false) leaves the ad unloaded, so the count alone never leads to a show.
			Assert.DoesNotContain(true, Enumerable.Range(0, 10).Select(_ => notLoaded.Show()));
		}
	}

	public class ScoresTests
	{
		[Fact]
		public void SaveThenLoadGivesBothBestsBackAndAFileOfAnotherLengthIsIgnored()
		{
			var folder = Launch.Fresh();
			Scores.Data.classicScore = 7;
			Scores.Data.arcadeScore = 9;
			Scores.Save();
			Scores.Data.classicScore = Scores.Data.arcadeScore = 0;
			Scores.Load();
			Assert.Equal((7, 9), (Scores.Data.classicScore, Scores.Data.arcadeScore));

			// A 12-byte file does not have the length Save writes, so Load is expected to leave
			// the 7 and 9 already in memory untouched.
			File.WriteAllBytes(Path.Combine(folder, "score.data"), new byte[12]);
			Scores.Load();
			Assert.Equal((7, 9), (Scores.Data.classicScore, Scores.Data.arcadeScore));
		}
	}

	public class UtilityTests
	{
		[Fact]
		public void TimerFiresAfterItsDurationAndRestartsFromItsHandler()
		{
			var timer = new Timer(1f);
			int fired = 0;
			timer.OnTrigger += () => { fired++; timer.Start(); };
			timer.Start();
			timer.Update(0.5f);
			// After 0.5 + 0.5 = 1.0 seconds the timer has not fired yet; the third update brings
			// it to 1.5 and it fires.
			timer.Update(0.5f);
			Assert.Equal(0, fired);
			timer.Update(0.5f);
			Assert.Equal(1, fired);
			timer.Update(0.6f);
			// The handler restarted the timer, so the next 0.6 + 0.6 = 1.2 seconds pass the
			// 1-second duration again and make a second firing.
			timer.Update(0.6f);
			Assert.Equal(2, fired);
		}

		[Fact]
		public void TimeFriendlyActionStopsWhenItsActionSucceedsOrTimeRunsOut()
		{
			bool done = false;
			var action = new TimeFriendlyAction(1f, () => done);
			action.Start();
			action.Update(0.5f);
			Assert.True(action.Active);
			done = true;
			action.Update(0.1f);
			Assert.False(action.Active);

			var timedOut = new TimeFriendlyAction(1f, () => false);
			timedOut.Start();
			timedOut.Update(0.6f);
			// A second Start while the action is running is expected not to reset its clock. The
			// two updates add up to 1.2 seconds, past the 1-second limit, so the action stops.
			timedOut.Start();
			timedOut.Update(0.6f);
			Assert.False(timedOut.Active);
		}

		[Fact]
		public void ActivatorFiresOnceAndRearmsOnlyAfterTheValidator()
		{
			bool trigger = true, valid = false;
			int fired = 0;
			var activator = new Activator(() => trigger, () => valid) { OnActivation = () => fired++ };
			activator.Check();
			// The trigger stays true, but the second Check does not fire, because the activator
			// waits for the validator first.
			activator.Check();
			Assert.Equal(1, fired);
			valid = true;
			activator.Check();
			Assert.Equal(2, fired);
		}

		[Fact]
		public void MathUtilitiesWrapRepeatAndMeasureAngles()
		{
			// The range 0 to 4 is inclusive, five values. 4 + 2 = 6 wraps to 1, 0 - 2 wraps to 3,
			// and 1 + 6 = 7 wraps to 2.
			Assert.Equal(1, MathUtilities.LoopAdvance(4, 0, 4, 2));
			Assert.Equal(3, MathUtilities.LoopAdvance(0, 0, 4, -2));
			Assert.Equal(2, MathUtilities.LoopAdvance(1, 0, 4, 6));
			// Repeat gives 1 to 3 rather than 0 to 2: 7 gives 1, and 6 gives 3, not 0.
			Assert.Equal(1, MathUtilities.Repeat(7, 3));
			Assert.Equal(3, MathUtilities.Repeat(6, 3));
			Assert.Equal(90f, MathUtilities.GetAngle(Vector2.zero, new Vector2(0f, 1f), AngleUnits.Degrees), 3);
			Assert.Equal(-Math.PI / 2, MathUtilities.GetAngle(Vector2.zero, new Vector2(0f, -1f), AngleUnits.Radians), 3);
		}

		[Fact]
		public void UniqueIdKeepsItsPrefixAndPostfix()
		{
			// Only the ends are fixed; the middle is matched as digits and dashes.
			Assert.Matches("^shot-[0-9-]+\\.png$", StringUtilities.GetUniqueId("shot-", ".png"));
		}

		[Fact]
		public void RandomListPicksByWeightAndSkipsZeroWeights()
		{
			var list = new RandomList<string>();
			Assert.Null(list.GetRandom());
			list.Add("never", 0);
			Assert.Null(list.GetRandom());
			list.Add("rare", 1);
			list.Add("often", 3);
			// With weights 1 and 3, about 3 of 4 picks, or 3000 of 4000, should be "often"; the
			// range allows 200 either side.
			var picks = Enumerable.Range(0, 4000).Select(_ => list.GetRandom()).ToList();
			Assert.DoesNotContain("never", picks);
			Assert.InRange(picks.Count(p => p == "often"), 2800, 3200);
		}

		[Fact]
		public void HexToColorReadsRgbAndOptionalAlpha()
		{
			// The last pair, 80 in hex, is 128, so alpha is 128/255; the test compares it to four
			// places.
			var color = ColorUtilities.HexToColor("#FF000080");
			Assert.Equal((1f, 0f, 0f), (color.r, color.g, color.b));
			Assert.Equal(128f / 255f, color.a, 4);
			// A "0x" prefix is accepted, and six digits give full alpha.
			Assert.Equal(1f, ColorUtilities.HexToColor("0x00FF00").a);
		}

		[Fact]
		public void CameraBoundsAndOutsideCamera()
		{
			Launch.Fresh();
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.orthographicSize = 5f;
			camera.aspect = 0.5625f;
			var bounds = CameraUtilities.GetBounds(camera);
			// An orthographic size of 5 is half the height, so the height is 10 and the width is
			// 10 × 0.5625 = 5.625, with edges at x = ±2.8125.
			Assert.Equal((5.625f, 10f), (bounds.size.x, bounds.size.y));
			// A unit box at x = 3.5 spans 3 to 4, wholly past 2.8125; one at x = 3 spans 2.5 to
			// 3.5 and still overlaps the view.
			Assert.True(CameraUtilities.OutsideCamera(camera, new Bounds(new Vector3(3.5f, 0f, 0f), Vector3.one)));
			Assert.False(CameraUtilities.OutsideCamera(camera, new Bounds(new Vector3(3f, 0f, 0f), Vector3.one)));
		}
	}

	public class FrameDrivenPartsTests
	{
		[Fact]
		public void RunAfterRunsOnceAfterTheDelay()
		{
			Launch.Fresh();
			int runs = 0;
			TimeUtilities.RunAfter(0.5f, () => runs++);
			// Each frame here lasts 1/60 s, so 25 frames are about 0.42 s, short of the 0.5 s
			// delay. The 60 frames after that run the action once and not again.
			GameHost.Frames(25);
			Assert.Equal(0, runs);
			GameHost.Frames(60);
			Assert.Equal(1, runs);
		}

		[Fact]
		public void ScreenFaderFadesCleansMessengerLoadsTheLevelThenStops()
		{
			Launch.Fresh();
			// Marked as an asset, the prefab's scripts never run; LoadLevel works on a copy made
			// from it.
			var prefab = new GameObject("ScreenFader") { asset = true };
			prefab.AddComponent<ScreenFader>();
			Resources.assets["Prefabs/ScreenFader"] = prefab;
			object loaded = null;
			Application.levelLoader = level => loaded = level;
			bool heard = false;
			Messenger.AddListener("finish game", () => heard = true);

			ScreenFader.LoadLevel("Game", 0.1f, 0.1f, Color32Black);
			// Three frames are 0.05 s, still inside the 0.1 s fade out, so no level has loaded.
			// After five more frames, about 0.13 s in all, it has.
			GameHost.Frames(3);
			Assert.Null(loaded);
			Assert.True(ScreenFader.Fading);
			GameHost.Frames(5);
			Assert.Equal("Game", loaded);
			Messenger.Broadcast("finish game");
			// The listener added before loading no longer hears the broadcast, so the fader
			// cleaned up Messenger along with the load.
			Assert.False(heard);
			GameHost.Frames(8);
			// The 0.1 s fade in ends within the last eight frames, so Fading turns false.
			Assert.False(ScreenFader.Fading);
		}

		static readonly Color Color32Black = new Color32(0, 0, 0, 255);

		[Fact]
		public void PhysicsDetectorForwardsEnterStayAndExit()
		{
			Launch.Fresh();
			var detector = new GameObject("Detector");
			detector.AddComponent<BoxCollider2D>().isTrigger = true;
			var events = new List<string>();
			var forwarder = detector.AddComponent<PhysicsDetector2D>();
			forwarder.OnTriggerEnter += other => events.Add("enter " + other.name);
			forwarder.OnTriggerStay += other => events.Add("stay");
			forwarder.OnTriggerExit += other => events.Add("exit " + other.name);
			var ball = new GameObject("Ball");
			ball.transform.position = new Vector3(-2f, 0f, 0f);
			ball.AddComponent<CircleCollider2D>().radius = 0.25f;
			var body = ball.AddComponent<Rigidbody2D>();
			body.gravityScale = 0f;
			// The box spans -0.5 to 0.5 and the circle's radius is 0.25, so they touch while the
			// ball's x is between -0.75 and 0.75. Over 40 frames, 2/3 s at 6 units a second, the
			// ball goes from x = -2 to x = 2, entering, staying and leaving.
			body.velocity = new Vector2(6f, 0f);

			GameHost.Frames(40);
			Assert.Equal("enter Ball", events.First());
			Assert.Contains("stay", events);
			Assert.Equal("exit Ball", events.Last());
		}

		[Fact]
		public void FpsCounterShowsTheMeanRate()
		{
			Launch.Fresh();
			var counter = new GameObject("FPS").AddComponent<FPSCounter>();
			// 32 frames at 1/60 s are about 0.53 s, enough for the counter to write a reading.
			GameHost.Frames(32);
			// The mean of 1/deltaTime over the interval, truncated: 1/60 s as a float gives 59.99.
			Assert.Matches("^FPS: (59|60)$", counter.GetComponent<Text>().text);
		}

		[Fact]
		public void TextureOffsetWrapsIntoTheUnitRange()
		{
			Launch.Fresh();
			var background = new GameObject("Background");
			var renderer = background.AddComponent<SpriteRenderer>();
			background.AddComponent<TextureOffsetControler>().speed = new Vector2(0.75f, 0f);
			// 120 frames are 2 s; at 0.75 a second that is an offset of 1.5, which wraps to 0.5.
			GameHost.Frames(120);
			Assert.Equal(0.5f, renderer.material.mainTextureOffset.x, 2);
			Assert.Equal(0f, renderer.material.mainTextureOffset.y);
		}

		[Fact]
		public void TouchUtilitiesReadTheMouseInWorldPoints()
		{
			Launch.Fresh();
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.orthographicSize = 5f;
			camera.aspect = 0.5625f;
			var button = new GameObject("Button").AddComponent<BoxCollider2D>();
			button.transform.position = new Vector3(1f, 2f, 0f);

			Input.Press(camera.WorldToScreenPoint(new Vector3(1f, 2f, 0f)));
			// In the frame of the press, OnTap and Touching are true and the position reads back
			// in world units as (1, 2), the button's center.
			Assert.True(TouchUtilities.OnTap && TouchUtilities.Touching && !TouchUtilities.OnTapEnd);
			Assert.Equal((1f, 2f), (TouchUtilities.TouchPosition.x, TouchUtilities.TouchPosition.y));
			Assert.True(TouchUtilities.OnColliderTap(button));
			Assert.True(TouchUtilities.TouchingCollider(button));
			Engine.Frame();
			// After one frame the tap is no longer new, though the finger is still down.
			Assert.False(TouchUtilities.OnTap);
			Input.Move(camera.WorldToScreenPoint(new Vector3(-1f, -2f, 0f)));
			// At (-1, -2) the finger is far outside the unit box at (1, 2).
			Assert.False(TouchUtilities.TouchingCollider(button));
			Input.Release();
			// Release marks the tap's end in the same frame and clears Touching.
			Assert.True(TouchUtilities.OnTapEnd && !TouchUtilities.Touching);
		}
	}
}
