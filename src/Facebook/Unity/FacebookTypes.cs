/*
 * Facebook-style SDK types: app event parameter name constants, result delegate types, platform
 * and HTTP method enums, and result interfaces for token refresh and app links.
 */
namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        /// <summary>
        /// Every parameter name value carries the "fb_" prefix.
        /// </summary>
        public const string ContentID            = "fb_content_id";
        public const string ContentType          = "fb_content_type";
        public const string Currency             = "fb_currency";
        public const string Description          = "fb_description";
        public const string Level                = "fb_level";
        public const string MaxRatingValue       = "fb_max_rating_value";
        public const string NumItems             = "fb_num_items";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string RegistrationMethod   = "fb_registration_method";
        public const string SearchString         = "fb_search_string";
        public const string Success              = "fb_success";
    }

    /// <summary>
    /// T must implement IResult, as IAccessTokenRefreshResult and IAppLinkResult here do.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    /// <summary>
    /// Adds the refreshed AccessToken to the common result members.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        /// <summary>
        /// Extra app link data as a string-keyed dictionary of arbitrary objects.
        /// </summary>
        System.Collections.Generic.IDictionary<string, object> Extras { get; }
    }
}
