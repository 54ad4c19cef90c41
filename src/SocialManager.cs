/*
 * Persistent singleton over Google Play Games and Unity's Social API. Initialize must run first:
 * it activates the platform and turns the serialized lists into name-to-id tables that the
 * leaderboard and achievement calls look up. Calls that need a signed-in user run at once when
 * signed in, or authenticate first and run in the success callback. A login status in PlayerPrefs
 * decides whether startup prompts, signs in, or does nothing.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// PlayerPrefs key for the status; NeverAsked is the default when the key is missing, Canceled
    /// is stored when the first prompt fails, and Authenticated after any success.
    /// </summary>
    private const string LoginStatus = "login status";
    private const int NeverAsked     = -1;
    private const int Canceled       = 0;
    private const int Authenticated  = 1;

    #endregion

    #region Fields

    /// <summary>
    /// Read once by Initialize through each element's name and androidId, then cleared.
    /// </summary>
    [SerializeField] private List<SocialElement> leaderboards;
    [SerializeField] private List<SocialElement> achievements;

    private static SocialManager instance;

    /// <summary>
    /// Empty until Initialize, so lookups before it return an empty id.
    /// </summary>
    private Dictionary<string, string> leaderboardsTable = new Dictionary<string, string>();
    private Dictionary<string, string> achievementsTable = new Dictionary<string, string>();

    #endregion

    #region Singleton

    private SocialManager() { }

    /// <summary>
    /// Finds an existing manager or creates a new GameObject with one, and keeps it across scene
    /// loads.
    /// </summary>
    public static SocialManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SocialManager>();
                if (instance == null)
                {
                    GameObject mng = new GameObject("SocialManager");
                    instance = mng.AddComponent<SocialManager>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// The first manager becomes the instance; later ones destroy their GameObject and stop.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
            return;
        }
    }

    #endregion       

    #region Initialize

    /// <summary>
    /// A second call finds both lists already cleared and adds no entries.
    /// </summary>
    public void Initialize()
    {
        // Set Google Play Game Services configuration.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        // Initialize Google Play Game Services configuration.
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();        

        // Initialize the leaderboards table.
        InitializeTable(leaderboards, leaderboardsTable);

        // Initialize the achievements table.
        InitializeTable(achievements, achievementsTable);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate name, so names within one list must be unique.
    /// </summary>
    private void InitializeTable(List<SocialElement> elements, Dictionary<string, string> table)
    {
        // Create a table of <name, id> entries.
        foreach (SocialElement element in elements)
            table.Add(element.name, element.androidId);

        // Clear the elements list since we will work with the table.
        elements.Clear();
    }

    #endregion

    #region Authentification

    public void AuthenticateStartup()
    {
        // A missing key yields NeverAsked, so the first launch prompts.
        int login = PlayerPrefs.GetInt(LoginStatus, NeverAsked);

        // Ask for authentication if the player has never been asked.
        if (login == NeverAsked)
            Authenticate(() => {}, () =>
            {
                PlayerPrefs.SetInt(LoginStatus, Canceled);
                PlayerPrefs.Save();
            });

        // Authenticate if the player has already authenticated before.
        else if (login == Authenticated)
            Authenticate();
    }

    public void Authenticate()
    {
        Authenticate(null, null);
    }

    public void Authenticate(Action onSuccess)
    {
        Authenticate(onSuccess, null);
    }

    public void Authenticate(Action onSuccess, Action onFailure)
    {
        // On success onSuccess runs before the status is saved; on failure nothing is stored here.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                if (onSuccess != null)
                    onSuccess();

                PlayerPrefs.SetInt(LoginStatus, Authenticated);
                PlayerPrefs.Save();
            }
            else if (onFailure != null)
                onFailure();
        });
    }

    /// <summary>
    /// The stored status is left as it was, so a later AuthenticateStartup can sign in again.
    /// </summary>
    public void SignOut()
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.SignOut();
    }

    #endregion

    #region Leaderboards

    private string GetLeaderboardId(string name)
    {
        string id;
        // An unknown name gives an empty string rather than null.
        if (!leaderboardsTable.TryGetValue(name, out id))
            id = string.Empty; // Not null in case of invalid name.
        return id;
    }

    /// <summary>
    /// When not signed in the board opens only if the sign-in succeeds.
    /// </summary>
    public void ShowLeaderboard(string name)
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderboardId(name));

        else Authenticate(() => PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderboardId(name)));
    }

    /// <summary>
    /// With askAuthentication false and no signed-in user the score is not sent; report results are
    /// ignored either way.
    /// </summary>
    public void UploadScore(string name, long score, bool askAuthentication)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(score, GetLeaderboardId(name), success => { });

        else if (askAuthentication)
            Authenticate(() => Social.ReportScore(score, GetLeaderboardId(name), success => { }));
    }

    #endregion

    #region Achievements

    private string GetAchievementId(string name)
    {
        string id;
        if (!achievementsTable.TryGetValue(name, out id))
            id = string.Empty;
        return id;
    }

    public void ShowAchievements()
    {
        // Passed as a method group, so it runs only on a successful sign-in.
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();

        else Authenticate(Social.ShowAchievementsUI);
    }

    /// <summary>
    /// Reports progress 100, the Social API's value for a completed achievement.
    /// </summary>
    public void UnlockAchievement(string name, bool askAuthentication)
    {
        if (Social.localUser.authenticated)
            Social.ReportProgress(GetAchievementId(name), 100, success => { });

        else if (askAuthentication)
            Authenticate(() => Social.ReportProgress(GetAchievementId(name), 100, success => { }));
    }

    #endregion
}
