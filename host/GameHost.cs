// Does Unity's part for this one game: builds its scene from the real classes with the values the
// scene file would hold, runs frames, and turns commands into the player's taps, swipes and button
// presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
	/// <summary>
	/// BuildScene sets these on every build, including builds that Application.LoadLevel starts
	/// through levelLoader, so Play and Status read the objects of the latest scene.
	/// </summary>
	GameManager gameManager;
	GameplayUIManager ui;
	Basket basket;
	StartPanel startPanel;
	GameOverPanel gameOverPanel;
	Text scoreLabel, highscoreLabel, timeLabel, overScore, overBest;
	Image overlay;
	Toggle sound;
	RectTransform timeHolder;

	/// <summary>
	/// A new launch, keeping scores and settings in saveFolder.
	/// </summary>
	public GameHost(string saveFolder)
	{
		// Engine.Reset destroys what an earlier launch left and empties PlayerPrefs' cache, and
		// Messenger.Cleanup drops its listeners, so nothing from before is called.
		Engine.Reset();
		Messenger.Cleanup();
		Directory.CreateDirectory(saveFolder);
		// Must come before BuildScene: PlayerPrefs reads its file from persistentDataPath on its
		// first use after Reset, so that first read, wherever in the scene it happens, finds
		// playerprefs.txt in this folder.
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		// A level load destroys the root objects that are not kept and then calls this, which
		// builds the whole scene again and repoints the fields.
		Application.levelLoader = BuildScene;
		BuildScene(0);
		// One frame, so every active script's Start has run before the first Status.
		Engine.Frame();
	}

	#region Scene

	/// <summary>
	/// level is not read: any name or index builds this same scene.
	/// </summary>
	void BuildScene(object level)
	{
		var roots = new List<GameObject>();
		// Each root starts inactive and goes into roots, and children hang under a root, so
		// nothing runs until the final loop activates the roots. The position is set after
		// parenting, so x and y are world coordinates, not offsets from the parent.
		GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
		{
			var made = new GameObject(name) { tag = tag };
			if (parent == null)
			{
				made.SetActive(false);
				roots.Add(made);
			}
			else
				made.transform.parent = parent.transform;
			made.transform.position = new Vector3(x, y, 0f);
			return made;
		}
		BoxCollider2D Trigger(GameObject owner, float width, float height)
		{
			var trigger = owner.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			trigger.size = new Vector2(width, height);
			return trigger;
		}
		AudioSource Sound(string name, GameObject parent = null) => Make(name, parent).AddComponent<AudioSource>();
		Text Label(string name, GameObject parent)
		{
			var label = Make(name, parent).AddComponent<Text>();
			label.text = "0";
			return label;
		}

		// 0.5625 is a 9:16 screen. With orthographicSize 5 and the 960-pixel screen height Camera
		// works in, the view is 10 units high and 5.625 wide at 96 pixels per unit, and world (0,
		// 0) maps to screen (270, 480).
		var camera = Make("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.orthographicSize = 5f;
		camera.aspect = 0.5625f;

		var basketObject = Make("Basket", null, 0f, 0.47f);
		// Gravity 0 keeps the basket where Basket's own movement puts it.
		basketObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
		Trigger(basketObject, 2f, 0.3f);
		basket = basketObject.AddComponent<Basket>();
		Set(basket, "movementSpeed", new Vector2(1.5f, 2f), "verticalAmplitude", 1f);
		// The rims sit at world (±0.95, 0.47), level with the basket; the score detector is 0.1
		// lower and the ball enabler 1 unit higher.
		var rims = new[] { -0.95f, 0.95f }.Select(x => Make("Rim", basketObject, x, 0.47f, Constants.Tags.Basket).AddComponent<CircleCollider2D>()).ToArray();
		rims[0].radius = rims[1].radius = 0.1f;
		var scoreDetector = Trigger(Make("Score Detector", basketObject, 0f, 0.37f, Constants.Tags.ScoreDetector), 1.6f, 0.2f);
		Trigger(Make("Ball Enabler", basketObject, 0f, 1.47f, Constants.Tags.BallEnabler), 2.4f, 0.3f);
		// The inner edges fall at x = ±2.8, just inside the view's half-width of 2.8125, so the
		// walls stand at the screen's sides.
		foreach (var x in new[] { -3.3f, 3.3f })
			Trigger(Make("Basket Limit", null, x, 0f, Constants.Tags.BasketLimits), 1f, 20f);

		var pool = Make("Balls").AddComponent<LeanPool>();
		gameManager = Make("Game Manager").AddComponent<GameManager>();
		Set(gameManager, "ballsPool", pool, "basket", basket, "sndStart", Sound("start"), "sndFinish", Sound("finish"));
		// Get returns the object the field holds, and Set writes the mode's settings into that
		// object.
		Set(Get(gameManager, "classicMode"), "fastSpeedScaleX", 1.5f);
		Set(Get(gameManager, "arcadeMode"), "gameDuration", 30, "fastSpeedScaleX", 1.5f, "fastestSpeedScaleX", 2f);

		// The prefab is no root and is not activated here; the pool clones it, and the fields set
		// on its Ball below are what the clones start with.
		pool.Prefab = new GameObject("Ball") { asset = true };
		pool.Prefab.AddComponent<Rigidbody2D>();
		pool.Prefab.AddComponent<CircleCollider2D>().radius = 0.3f;
		Make("Sprite", pool.Prefab).AddComponent<SpriteRenderer>();
		var ball = pool.Prefab.AddComponent<Ball>();
		// basketColliders holds the two rims and the score detector from this same build.
		Set(ball, "gameManager", gameManager, "pool", pool, "launchGravityScale", 1f, "launchForce", 630f, "minScale", 0.6f,
			"maxHeightScale", 2.9f, "basketColliders", new Collider2D[] { rims[0], rims[1], scoreDetector },
			"sndBounce", Sound("bounce", pool.Prefab), "sndLaunch", Sound("launch", pool.Prefab), "sndScore", Sound("score", pool.Prefab));
		// Play's swipe spans 5 frames from press to release, 5/60 ≈ 0.083 s, well under maxTime
		// 0.3.
		Set(Get(ball, "swipeControl"), "minDistance", 1f, "maxTime", 0.3f, "minAngle", 60f, "maxAngle", 120f);

		var canvas = Make("Canvas");
		scoreLabel = Label("Score", canvas);
		highscoreLabel = Label("Best", canvas);
		// Made outside Make so that it has a RectTransform for ui's time field; it starts
		// inactive, and Status lists "time" only once something activates it.
		timeHolder = new GameObject("Time", typeof(RectTransform)).transform as RectTransform;
		timeHolder.parent = canvas.transform;
		timeHolder.gameObject.SetActive(false);
		timeLabel = Label("Time Label", timeHolder.gameObject);
		overlay = Make("Overlay", canvas).AddComponent<Image>();
		sound = Make("Sound", canvas).AddComponent<Toggle>();
		ui = Make("UI", canvas).AddComponent<GameplayUIManager>();
		Set(ui, "gameManager", gameManager, "scoreLabel", scoreLabel, "timeLabel", timeLabel, "highscoreLabel", highscoreLabel,
			"overlay", overlay, "toggleSound", sound, "time", timeHolder);
		// The value is ignored: every change of isOn, the sound command's included, calls
		// ToggleSound once.
		sound.onValueChanged.AddListener(on => ui.ToggleSound());
		startPanel = Make("Start Panel", canvas).AddComponent<StartPanel>();
		var gameOver = Make("Game Over Panel", canvas);
		overScore = Label("Score", gameOver);
		overBest = Label("Best", gameOver);
		gameOverPanel = gameOver.AddComponent<GameOverPanel>();
		Set(gameOverPanel, "gameManager", gameManager, "score", overScore, "best", overBest);

		var social = Make("Social Manager").AddComponent<SocialManager>();
		// The list the field already holds is filled in place, before any Awake runs.
		var leaderboards = (List<SocialElement>)Get(social, "leaderboards");
		leaderboards.Add(new SocialElement { name = "classic", androidId = GPSConstants.leaderboard_classic_mode });
		leaderboards.Add(new SocialElement { name = "arcade", androidId = GPSConstants.leaderboard_arcade_mode });
		Make("Facebook Manager").AddComponent<FacebookManager>();

		// As when the scene loads: every field is set before the first Awake.
		roots.ForEach(root => root.SetActive(true));
	}

	static FieldInfo Field(object target, string name)
	{
		// Finds public and non-public instance fields, but not private fields of a base class; a
		// wrong name gives null, and Get or Set then throws NullReferenceException.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	static object Get(object target, string name)
	{
		return Field(target, name).GetValue(target);
	}

	/// <summary>
	/// Sets serialized fields, given as name, value, name, value...
	/// </summary>
	static void Set(object target, params object[] namesAndValues)
	{
		// Steps in pairs; an odd count throws IndexOutOfRangeException at the last name.
		for (int i = 0; i < namesAndValues.Length; i += 2)
			Field(target, (string)namesAndValues[i]).SetValue(target, namesAndValues[i + 1]);
	}

	#endregion

	#region Commands

	/// <summary>
	/// Does what the player's command does, and returns the status line, or why nothing was done.
	/// </summary>
	public string Play(string command)
	{
		const string Help = "commands: classic, arcade, swipe X1 Y1 X2 Y2, wait SECONDS, replay, home, share, leaderboard, achievements, signout, sound, cheat, pause, resume, quit";
		// An empty or blank command leaves no words, so FirstOrDefault gives null and the default
		// case answers with Help.
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var numbers = new List<float>();
		// Every word after the first must parse as an invariant-culture number, even for commands
		// that take none: "sound 1" works, while "wait 1,5" gives Help.
		foreach (var word in words.Skip(1))
		{
			if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
				return Help;
			numbers.Add(number);
		}
		// Read before the command acts, so the guards test the panels as they were shown.
		bool onStart = startPanel.gameObject.activeSelf, onGameOver = gameOverPanel.gameObject.activeSelf;
		// Cases are tried in order: when a guard fails, the later unguarded case of the same word
		// answers with the reason, so "classic" off the start panel gets one. A "swipe" without
		// exactly four numbers reaches default.
		switch (words.FirstOrDefault())
		{
			case "classic" when onStart:
			case "arcade" when onStart:
				startPanel.Hide();
				if (words[0] == "classic")
					gameManager.StartClassicMode();
				else
					gameManager.StartArcadeMode();
				ui.StartGame();
				break;
			case "swipe" when numbers.Count == 4:
				// Swipe runs its own six frames, so no extra frame follows.
				Swipe(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]), 5);
				return Status();
			case "wait" when numbers.Count == 1:
				// At 60 frames a second, "wait 1.5" runs 90 frames; a negative time runs none.
				Frames((int)Math.Round(numbers[0] * 60f));
				return Status();
			case "replay" when onGameOver:
				ui.Replay();
				break;
			case "home" when onGameOver:
				ui.ShowHome();
				break;
			case "share" when onGameOver:
				ui.FacebookShare();
				break;
			case "leaderboard":
				ui.ShowLeaderboarsUI();
				break;
			case "achievements":
				SocialManager.Instance.ShowAchievements();
				break;
			case "signout":
				SocialManager.Instance.SignOut();
				break;
			case "sound":
				sound.isOn = !sound.isOn;
				break;
			case "cheat":
				gameManager.ToggleCheatMode();
				break;
			case "pause":
			case "resume":
				// Sends true for pause and false for resume, to every started, active and enabled
				// script.
				Engine.Send("OnApplicationPause", words[0] == "pause");
				break;
			case "classic":
			case "arcade":
				return "the start panel is not shown";
			case "replay":
			case "home":
			case "share":
				return "the game-over panel is not shown";
			default:
				return Help;
		}
		// One frame lets the command's effects show in Status.
		Engine.Frame();
		return Status();
	}

	internal static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>
	/// Presses the mouse at a world point, drags it to another over the given frames, and
	/// releases it.
	/// </summary>
	internal static void Swipe(Vector2 from, Vector2 to, int frames)
	{
		// One frame holds the press, then frames − 1 frames sit at evenly spaced points (0.2, 0.4,
		// 0.6 and 0.8 of the way for 5), then one frame holds the move to `to` and the release.
		// That makes 6 frames for 5; with frames ≤ 1 there are no middle points.
		Input.Press(Camera.main.WorldToScreenPoint(from));
		Engine.Frame();
		for (int i = 1; i < frames; i++)
		{
			Input.Move(Camera.main.WorldToScreenPoint(from + (to - from) * ((float)i / frames)));
			Engine.Frame();
		}
		Input.Move(Camera.main.WorldToScreenPoint(to));
		// Release sets the one-frame up flag, which the next Frame sees and then clears.
		Input.Release();
		Engine.Frame();
	}

	/// <summary>
	/// What the screen shows: the labels, the panels, the sound toggle, the basket and the balls.
	/// </summary>
	public string Status()
	{
		var shown = new List<string>();
		if (startPanel.gameObject.activeSelf)
			shown.Add("start panel");
		if (gameOverPanel.gameObject.activeSelf)
			shown.Add(string.Format("game-over panel (score {0}, best {1})", overScore.text, overBest.text));
		if (overlay.enabled)
			shown.Add("overlay");
		if (timeHolder.gameObject.activeSelf)
			shown.Add("time");
		// Each ball's position, with two decimals from Vector2's ToString.
		var balls = UnityEngine.Object.FindObjectsOfType<Ball>().Select(b => ((Vector2)b.transform.position).ToString());
		return string.Format("score {0} | best {1} | time {2} | shown: {3} | sound {4} | basket {5} | balls {6}",
			scoreLabel.text, highscoreLabel.text, timeLabel.text, string.Join(", ", shown), sound.isOn ? "on" : "off",
			(Vector2)basket.transform.position, balls.Any() ? string.Join(" ", balls) : "none");
	}

	#endregion
}
