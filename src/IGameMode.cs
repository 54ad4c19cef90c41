/// <summary>
/// Game mode contract: score state, GameManager and Basket links, and calls for start, per-frame
/// update, ball launch and out-of-bounds.
/// </summary>
public interface IGameMode
{
    GameManager GameManager { get; set; }
    Basket Basket { get; set; }
    int Score { get; set; }
    int Best { get; }
    string FacebookMessage { get; }
    string Leaderboard { get; }

    void Reset();
    void Start();
    void OnBallLaunch();
    void OnBallOutOfBounds(bool scored);
    void Update();
}
