/*
 * Runs the untimed mode. Each made shot spawns another ball at a random x between -1 and 1, and
 * the first miss ends the game and saves any new best. Update raises basket difficulty in steps as
 * Score climbs.
 */
using UnityEngine;

[System.Serializable]
public class ClassicMode : IGameMode
{
	public GameManager GameManager { get; set; }
	public Basket Basket { get; set; }
	public int Score { get; set;}
	public int Best
	{
		get
		{
			return Scores.Data.classicScore;
		}
	}
	public string FacebookMessage
	{
		get
		{
			return string.Format("I made {0} points on Classic Mode", Score);
		}
	}
	public string Leaderboard
	{
		get
		{
			return "classic";
		}
	}

	[SerializeField]
	private float fastSpeedScaleX;

	public void Reset()
	{
		Score = 0;
	}

	public void Start()
	{
		GameManager.SpawnBall(new Vector2(0f, -3.1f));
	}

	public void OnBallLaunch() {}

	public void OnBallOutOfBounds(bool scored)
	{
		// Cheat mode respawns on every outcome, so a miss never ends the game.
		if (!GameManager.CheatModeEnabled)
		{
			if (scored)
			{
				GameManager.SpawnBall(new Vector2(Random.Range(-1f, 1f), -3.1f));
			} 
			else
			{
				if(Score > Best)
				{
					Scores.Data.classicScore = Score;
					Scores.Save();
					SocialManager.Instance.UploadScore(Leaderboard, Score, false);
				}
				Messenger.Broadcast(Constants.Messages.FinishGame);
			}
		}
		else
		{
			GameManager.SpawnBall(new Vector2(Random.Range(-1f, 1f), -3.1f));
		}
	}

	public void Update()
	{
		// Bands 10–19, 20–29 and 30+ add sliding, faster sliding and vertical movement in turn;
		// nothing here undoes an earlier stage.
		if (MathUtilities.Between(Score, 10, 19))
		{
			if (!Basket.MovingHorizontal)
			{
				Basket.StartHorizontalMovement();
			}
		}
		else if (MathUtilities.Between(Score, 20, 29))
		{
			Basket.SpeedScale = new Vector2(fastSpeedScaleX, 1f);
		}
		else if (Score >= 30 && !Basket.MovingVertical)
		{
			Basket.StartVerticalMovement();
		}
	}
}
