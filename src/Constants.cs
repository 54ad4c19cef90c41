/// <summary>
/// Shared string constants in three groups: message names, one settings key and tag names.
/// StartPanel passes ShowStartPanel to Messenger.AddListener, so any code sending that message must
/// use the same value to reach it.
/// </summary>
public static class Constants
{
    public static class Messages
    {
        /// <summary>
        /// Message names used as string keys; every value in this group is distinct, so no two
        /// names map to one key.
        /// </summary>
        public const string FinishGame          = "finish game";
        public const string IncreaseScore       = "increase score";
        public const string DisplayScore        = "display score";
        public const string DisplayHighscore    = "display highscore";
        public const string OnBallLaunch        = "on ball launch";
        public const string OnBallOutsideBounds = "on ball outside bounds";
        public const string DespawnActiveBalls  = "despawn active balls";
        public const string ShowStartPanel      = "show start panel";
        public const string ShowOverlay         = "show overlay";
        public const string HideOverlay         = "hide overlay";
        public const string ShowGameOverPanel   = "show gameover panel";
        public const string HideGameOverPanel   = "hide gameover panel";
        public const string ShowTime            = "show time";
        public const string HideTime            = "hide time";
        public const string DisplayTime         = "display time";
    }

    public static class Settings
    {
        public const string Muted = "muted";
    }

    public static class Tags
    {
        public const string BallEnabler   = "Ball Enabler";
        public const string ScoreDetector = "Score Detector";
        public const string BasketLimits  = "Basket Limits";
        public const string Basket        = "Basket";
    }
}
