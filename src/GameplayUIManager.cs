/*
 * Drives the in-game interface, updating score, time and best labels and toggling the overlay and
 * timer in response to messenger messages. It also handles the replay, home, share, leaderboard
 * and sound buttons. At startup it sets up social sign-in, banners and interstitials. Replay and
 * Home may show an interstitial instead of acting at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUIManager : MonoBehaviour
{
	const string FacebookWebURL = "http://www.example-studio.example";
	const string FacebookImageURL = "https://images.example-studio.example/share/facebook.png";

	[SerializeField]
	private GameManager gameManager;
	[SerializeField]
	private Text scoreLabel;
	[SerializeField]
	private Text timeLabel;
	[SerializeField]
	private Text highscoreLabel;
	[SerializeField]
	private Image overlay;
	[SerializeField]
	private Toggle toggleSound;
	[SerializeField]
	private RectTransform time;

	private InterstitialCountController interstitialController;
	bool shownHomeInterstitial;

	void Awake()
	{
		LoadSettings();
		AddMessengerListeners();
		InitializeInterstitial();
	}

	void LoadSettings()
	{
		// A stored 0 means not muted, so the toggle is on when sound is on.
		toggleSound.isOn = PlayerPrefs.GetInt(Constants.Settings.Muted, 0) == 0;
	}

	void AddMessengerListeners()
	{
		Messenger.AddListener(Constants.Messages.DisplayScore, DisplayScore);
		Messenger.AddListener<float>(Constants.Messages.DisplayTime, DisplayTime);
		Messenger.AddListener(Constants.Messages.DisplayHighscore, DisplayHighScore);
		Messenger.AddListener(Constants.Messages.ShowOverlay, ShowOverlay);
		Messenger.AddListener(Constants.Messages.HideOverlay, HideOverlay);
		Messenger.AddListener(Constants.Messages.ShowTime, ShowTime);
		Messenger.AddListener(Constants.Messages.HideTime, HideTime);
	}

	void InitializeInterstitial()
	{
		 // The first-session key is absent on the first run, so initialized is false then. It is
		 // written as 1 right after, so every later run passes true.
		 bool initialized = PlayerPrefs.GetInt("first session", -1) != -1;
		interstitialController = new InterstitialCountController("interstitial", initialized, 5);
		interstitialController.Reset(true);
		PlayerPrefs.SetInt("first session", 1);
		PlayerPrefs.Save();
	}

	void Start()
	{
		SocialManager.Instance.Initialize();
		SocialManager.Instance.AuthenticateStartup();
		AdManager.Instance.LoadAllBanners();
		AdManager.Instance.ShowBanner("top");
		AdManager.Instance.RequestInterstitial("interstitial-2");
	}

	void ShowTime()
	{
		time.gameObject.SetActive(true);
	}

	void HideTime()
	{
		time.gameObject.SetActive(false);
	}

	public void ShowOverlay()
	{
		overlay.enabled = true;
	}

	public void HideOverlay()
	{
		overlay.enabled = false;
	}

	void DisplayTime(float time)
	{
		// Time is floored for display, so 10.7 seconds shows as 10.
		timeLabel.text = Mathf.FloorToInt(time).ToString();
	}

	void DisplayScore()
	{
		scoreLabel.text = gameManager.Score.ToString();
	}

	void DisplayHighScore()
	{
		highscoreLabel.text = gameManager.Best.ToString();
	}

	public void StartGame()
	{
		shownHomeInterstitial = false;
	}

	public void Replay()
	{
		// Replay happens only when the count controller shows no ad; if an ad is shown, this press
		// does nothing more.
		if(!interstitialController.Show())
		{
			gameManager.Replay();
			shownHomeInterstitial = false;
		}
	}

	public void FacebookShare()
	{
		FacebookManager.Instance.Share(FacebookWebURL, "Tiny Basket", "Available now on iOS and Android!", gameManager.CurrentMode.FacebookMessage, FacebookImageURL);
	}

	public void ShowLeaderboarsUI()
	{
		// Outside a game the classic board is shown.
		if(gameManager.OnGameMode)
			SocialManager.Instance.ShowLeaderboard(gameManager.CurrentMode.Leaderboard);
		else
			SocialManager.Instance.ShowLeaderboard("classic");
	}

	public void ShowHome()
	{
		// When the home interstitial is loaded and shown, this press does not go home but sets the
		// flag, so the next press goes straight home. StartGame and Replay clear the flag.
		if (!shownHomeInterstitial)
		{
			if (AdManager.Instance.InterstitialLoaded("interstitial-2"))
			{
				// The close callback only requests a fresh interstitial for next time.
				AdManager.Instance.ShowInterstitial("interstitial-2", () => { AdManager.Instance.RequestInterstitial("interstitial-2"); });
				shownHomeInterstitial = true;
			}
			else
			{
				GoToHome();
			}
		}
		else
		{
			GoToHome();
		}
	}

	void GoToHome()
	{
		gameManager.OnGameMode = false;
		Messenger.Broadcast(Constants.Messages.HideGameOverPanel);
		Messenger.Broadcast(Constants.Messages.ShowStartPanel);
	}

	public void ToggleSound()
	{
		// Pausing the AudioListener silences all game audio; the setting is saved at once so
		// LoadSettings restores it next launch.
		AudioListener.pause = !toggleSound.isOn;
		PlayerPrefs.SetInt(Constants.Settings.Muted, toggleSound.isOn ? 0 : 1);
		PlayerPrefs.Save();
	}
}
