/*
 * Runs the timed mode, in which a countdown drives basket difficulty, a new ball appears shortly
 * after each launch, and the game ends when the clock reaches zero. GameManager sets GameManager
 * and Basket, calls Reset before Start, then calls Update every frame. A self-restarting
 * half-second timer pushes the remaining time to the UI.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ArcadeMode : IGameMode
{
	public GameManager GameManager { get; set; }
	public Basket Basket { get; set; }
	public int Score { get; set;}
	public int Best
	{
		get
		{
			return Scores.Data.arcadeScore;
		}
	}
	public string FacebookMessage
	{
		get
		{
			return string.Format("I made {0} points on Arcade Mode", Score);
		}
	}
	public string Leaderboard
	{
		get
		{
			return "arcade";
		}
	}

	[SerializeField]
	private int gameDuration;
	[SerializeField]
	private float fastSpeedScaleX;
	[SerializeField]
	private float fastestSpeedScaleX;

	private Timer displayTimeTimer = new Timer(.5f);
	private bool finishedGame;
	private float remainingTime;

	public ArcadeMode()
	{
		// The handler restarts its own timer, so it keeps firing every half second until the end
		// of the game stops it.
		displayTimeTimer.OnTrigger += () =>
		{
			DisplayTime();
			displayTimeTimer.Start();
		};
	}

	public void Reset()
	{
		Score = 0;
		remainingTime = gameDuration;
		finishedGame = false;
		DisplayTime();
	}

	public void Start()
	{
		GameManager.SpawnBall(new Vector2(0f, -3.1f));
		Basket.StartHorizontalMovement();
		displayTimeTimer.Start();
	}

	public void OnBallLaunch()
	{		
		// ArcadeMode is not a MonoBehaviour, so the GameManager hosts the coroutine.
		GameManager.StartCoroutine(SpawnNewBall());
	}

	IEnumerator SpawnNewBall()
	{
		yield return new WaitForSeconds(.05f);
		GameManager.SpawnBall(new Vector2(0f, -3.1f));
	}

	/// <summary>
	/// Misses cost nothing here; only the clock ends the game.
	/// </summary>
	public void OnBallOutOfBounds(bool scored) {}

	void DisplayTime()
	{
		Messenger.Broadcast<float>(Constants.Messages.DisplayTime, remainingTime);
	}

	public void Update()
	{
		// Clamping to exactly zero lets the equality test below fire; in cheat mode the clock
		// stands still.
		if(!GameManager.CheatModeEnabled)
			remainingTime = Mathf.Max(remainingTime - Time.deltaTime, 0f);		
		displayTimeTimer.Update(Time.deltaTime);

		// With 20 to 11 seconds left the basket slides faster; under 11 it uses the fastest scale
		// and also starts moving vertically.
		if (MathUtilities.Between(remainingTime, 11f, 20f))
		{
			Basket.SpeedScale = new Vector2(fastSpeedScaleX, 1f);
		}
		else if (remainingTime < 11f)
		{
			Basket.SpeedScale = new Vector2(fastestSpeedScaleX, 1f);
			if (!Basket.MovingVertical)
			{
				Basket.StartVerticalMovement();
			}
		}

		// finishedGame makes this run once, since remainingTime stays at zero on later frames.
		if (remainingTime == 0f && !finishedGame)
		{			
			if(Score > Best)
			{
				Scores.Data.arcadeScore = Score;
				Scores.Save();
				SocialManager.Instance.UploadScore(Leaderboard, Score, false);
			}
			Messenger.Broadcast(Constants.Messages.FinishGame);
			displayTimeTimer.Stop();
			DisplayTime();
			finishedGame = true;
		}
	}
}
