/// <summary>
/// The calls an ad source offers: one to show an interstitial and two yes-or-no queries.
/// </summary>
public interface IAdsPlatform
{
	void ShowInterstitial();
	bool StillShow();
	bool WasShow();
}
