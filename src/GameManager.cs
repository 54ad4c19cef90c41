/*
 * Coordinates play. It owns both game modes and the ball pool, and it passes scoring, launch and
 * out-of-bounds messages to the current mode. Awake links each mode to this manager and the
 * basket, loads saved scores and registers listeners. The current mode's Update is driven from
 * here every frame.
 */
using Lean;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	[SerializeField]
	private LeanPool ballsPool;
	[SerializeField]
	private Basket basket;
	[SerializeField]
	private ClassicMode classicMode;
	[SerializeField]
	private ArcadeMode arcadeMode;
	[SerializeField]
	private AudioSource sndStart;
	[SerializeField]
	private AudioSource sndFinish;

	private IGameMode currentMode;

	public bool OnGameMode { get; set; }
	public float Score
	{
		// Score and Best read 0 before any mode has been started.
		get { return currentMode != null ? currentMode.Score : 0f; }
	}
	public float Best
	{
		get { return currentMode != null ? currentMode.Best : 0f; }
	}
	public bool LaunchEnabled { get; private set; }
	public bool CheatModeEnabled { get; private set; }
	public IGameMode CurrentMode
	{
		get
		{
			return currentMode;
		}
	}

	void Awake()
	{
		Application.targetFrameRate = 60;
		InitializeGameMode(classicMode);
		InitializeGameMode(arcadeMode);
		Scores.Load();
		AddMessengerListeners();
		CheatModeEnabled = false;
	}

	void Start()
	{
		// Broadcasting in Start, after the Awake calls have registered listeners, clears any ball
		// already in the scene.
		Messenger.Broadcast(Constants.Messages.DespawnActiveBalls);
	}

	void InitializeGameMode(IGameMode mode)
	{
		mode.GameManager = this;
		mode.Basket = basket;
	}

	void AddMessengerListeners()
	{
		Messenger.AddListener<int>(Constants.Messages.IncreaseScore, IncreaseScore);
		Messenger.AddListener(Constants.Messages.OnBallLaunch, OnBallLaunch);
		Messenger.AddListener<bool>(Constants.Messages.OnBallOutsideBounds, OnBallOutsideBounds);
		Messenger.AddListener(Constants.Messages.FinishGame, FinishGame);
	}

	public void StartClassicMode()
	{
		StartGameMode(classicMode);
		Messenger.Broadcast(Constants.Messages.HideTime);
	}

	public void StartArcadeMode()
	{		
		StartGameMode(arcadeMode);
		Messenger.Broadcast(Constants.Messages.ShowTime);
	}

	public void Replay()
	{
		StartGameMode(currentMode);
	}

	void StartGameMode(IGameMode mode)
	{
		// Balls are despawned before the mode's Start spawns a new one, and Reset runs before
		// Start so score and timer are fresh.
		basket.Reset();
		Messenger.Broadcast(Constants.Messages.DespawnActiveBalls);
		currentMode = mode;
		currentMode.Reset();
		currentMode.Start();
		LaunchEnabled = true;
		Messenger.Broadcast(Constants.Messages.HideOverlay);
		Messenger.Broadcast(Constants.Messages.HideGameOverPanel);
		Messenger.Broadcast(Constants.Messages.DisplayScore);
		Messenger.Broadcast(Constants.Messages.DisplayHighscore);
		OnGameMode = true;
		sndStart.Play();
	}

	void FinishGame()
	{
		// Turning launch off stops balls from reading swipes while the game-over screen is up.
		LaunchEnabled = false;
		Messenger.Broadcast(Constants.Messages.DespawnActiveBalls);
		Messenger.Broadcast(Constants.Messages.ShowOverlay);
		Messenger.Broadcast(Constants.Messages.ShowGameOverPanel);
		sndFinish.Play();
	}

	void Update()
	{
		if (currentMode != null)		
			currentMode.Update();
	}

	void IncreaseScore(int points)
	{
		// Requires a current mode; scoring messages come from balls that a started mode spawned.
		currentMode.Score += points;
	}

	public void SpawnBall(Vector2 position)
	{
		// Pooled balls carry state from earlier throws, so Reset follows every spawn.
		var ball = ballsPool.FastSpawn(position).GetComponent<Ball>();
		ball.Reset();
	}

	void OnBallLaunch()
	{
		currentMode.OnBallLaunch();
	}

	void OnBallOutsideBounds(bool scored)
	{
		currentMode.OnBallOutOfBounds(scored);
	}

	public void ToggleCheatMode()
	{
		CheatModeEnabled = !CheatModeEnabled;
	}
}
