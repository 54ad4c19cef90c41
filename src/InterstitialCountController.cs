/// <summary>
/// Shows an interstitial on every count-th call to Show, except on the very first launch.
/// </summary>
public class InterstitialCountController
{
	private string interstitial;
	private bool initialized;
	private int count;
	private int calls;

	/// <summary>
	/// initialized is false only on the very first launch, which never shows the interstitial.
	/// </summary>
	public InterstitialCountController(string interstitial, bool initialized, int count)
	{
		this.interstitial = interstitial;
		this.initialized = initialized;
		this.count = count;
	}

	/// <summary>
	/// Starts the count again; with request, asks AdManager to load the interstitial.
	/// </summary>
	public void Reset(bool request)
	{
		calls = 0;
		if (request)
			AdManager.Instance.RequestInterstitial(interstitial);
	}

	/// <summary>
	/// Counts one call, and returns true only when the interstitial was shown.
	/// </summary>
	public bool Show()
	{
		calls++;
		if (calls >= count && initialized && AdManager.Instance.InterstitialLoaded(interstitial))
		{
			// The count starts again, with a new request, once the interstitial closes.
			AdManager.Instance.ShowInterstitial(interstitial, () => Reset(true));
			return true;
		}
		return false;
	}
}
