/*
 * Registers a Messenger listener for ShowStartPanel in Awake that activates this GameObject; Hide
 * deactivates it again.
 */
using UnityEngine;

public class StartPanel : MonoBehaviour
{
    private void Awake()
    {
        AddMessengerListeners();
    }

    #region Manage Listeners

    private void AddMessengerListeners()
    {
        Messenger.AddListener(Constants.Messages.ShowStartPanel, Show);
    }

    #endregion

    #region Show & Hide

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
