/*
 * Shows the current mode's score and best when the game-over message arrives, and hides on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;
	[SerializeField]
	private Text score;
	[SerializeField]
	private Text best;

	void Awake()
	{
		// Listeners are added before hiding, so the inactive panel can still be shown.
		AddMessengerListeners();
		Hide();
	}

	void AddMessengerListeners()
	{
		Messenger.AddListener(Constants.Messages.ShowGameOverPanel, Show);
		Messenger.AddListener(Constants.Messages.HideGameOverPanel, Hide);
	}

	public void Show()
	{
		score.text = gameManager.Score.ToString();
		best.text = gameManager.Best.ToString();
		gameObject.SetActive(true);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
