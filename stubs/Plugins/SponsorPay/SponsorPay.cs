// Stand-in for the SponsorPay plugin (offer wall and rewarded videos). It has no offers: an offer
// request is answered "none available" a second later, as from the network, and showing the wall
// or a video is only printed.
using UnityEngine;

namespace SponsorPay
{
	public class RequestError
	{
		public string Message;
	}

	public delegate void ErrorHandler(RequestError error);
	public delegate void DeltaOfCoinsResponseReceivedHandler(double deltaOfCoins, string transactionId);
	public delegate void BrandEngageResultHandler(string message);
	public delegate void BrandEngageRequestResponseReceivedHandler(bool offersAvailable);
	public delegate void BrandEngageRequestErrorReceivedHandler(string message);
	public delegate void NativeExceptionHandler(string message);
	public delegate void OfferWallResultHandler(string message);

	public class SponsorPayPlugin
	{
		public event ErrorHandler OnDeltaOfCoinsRequestFailed;
		public event DeltaOfCoinsResponseReceivedHandler OnDeltaOfCoinsReceived;
		public event BrandEngageResultHandler OnBrandEngageResultReceived;
		public event BrandEngageRequestResponseReceivedHandler OnBrandEngageRequestResponseReceived;
		public event BrandEngageRequestErrorReceivedHandler OnBrandEngageRequestErrorReceived;
		public event NativeExceptionHandler OnNativeExceptionReceived;
		public event OfferWallResultHandler OnOfferWallResultReceived;

		/// <summary>
		/// The app id, user id and token are ignored, and of this class's events only
		/// OnBrandEngageRequestResponseReceived is ever raised, always with false.
		/// </summary>
		public void Start(string appId, string userId, string securityToken) { }

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			PluginQueue.Later(() =>
			{
				if (OnBrandEngageRequestResponseReceived != null)
				{
					OnBrandEngageRequestResponseReceived(false);
				}
			}, 1f);
		}

		public void StartBrandEngage() { UnityStub.Engine.Output("SponsorPay: no video to show"); }

		public void LaunchOfferWall(string currencyName) { UnityStub.Engine.Output("SponsorPay: offer wall has no offers"); }
	}
}

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	static SponsorPay.SponsorPayPlugin s_Plugin;

	public static SponsorPay.SponsorPayPlugin PluginInstance
	{
		get
		{
			if (s_Plugin == null)
			{
				s_Plugin = new SponsorPay.SponsorPayPlugin();
			}
			return s_Plugin;
		}
	}
}
