/*
 * Connects the CPlatform Tapjoy calls to the game. Ads and the offer wall open only when the
 * matching COnlineConfiguration switch is on, and earned points are turned into coins. When points
 * arrive, all of them are spent at once, and the spend-success callback credits that same amount
 * to CStore and refreshes the store and main texts. Init must run first so the four point
 * callbacks are registered before Tapjoy starts.
 */
using UnityEngine;

public class CTapjoyHelper : MonoBehaviour {
  public COnlineConfiguration m_OnlineConfiguration;
  public CStoreScreen m_StoreScreen;
  public CMain m_Main;

  private bool m_AdBannerCreated;
  private bool m_NotifyMain;

  private int m_PointsBeingSpent;

  private int m_RequestCount;

  public void Init() {
    CPlatform.RegisterTapPointsReceived( TapPointsReceived );
    CPlatform.RegisterReceiveTapPointsFailed( ReceiveTapPointsFailed );

    CPlatform.RegisterTapPointsSpent( TapPointsSpent );
    CPlatform.RegisterSpendTapPointsFailed( SpendTapPointsFailed );

    CPlatform.InitTapjoy("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
  }
  public void RequestFullScreenAd() {
    if ( !m_OnlineConfiguration.GetTapjoyInterstitials() ) {
      return;
    }

    // Allows exactly one show for this request, and later load callbacks are ignored until the
    // next request resets it.
    m_RequestCount = 1;

    CEventHelper.LogTapjoy( "ShowInterstitial" );

    CPlatform.GetFullScreenAd();
    // The load handler is registered after the ad is requested. SuppressFullScreenAd removes it,
    // so an ad that finishes loading later shows nothing.
    CPlatform.RegisterFullScreenAddDidLoad( FullScreenAdDidLoad );
  }
  public void SuppressFullScreenAd() {
    CPlatform.UnregisterFullScreenAddDidLoad( FullScreenAdDidLoad );
  }
  public void ShowBanner() {
    if ( !m_OnlineConfiguration.GetTapjoyBanners() ) {
      return;
    }
    CEventHelper.LogTapjoy( "ShowBanner" );

    CPlatform.CreateBanner();
    m_AdBannerCreated = true;
  }
  public void ShowOfferwall() {
    if ( !m_OnlineConfiguration.GetTapjoyOfferWall() ) {
      return;
    }
    CEventHelper.LogTapjoy( "ShowOfferwall" );


    CPlatform.ShowOffers();
  }
  public void HideBanner() {

    if ( m_AdBannerCreated ) {
      CPlatform.DestroyBanner();
      m_AdBannerCreated = false;
    }
  }

  private void FullScreenAdDidLoad() {
    Debug.Log("FullScreenAdDidLoad ");
    if ( m_RequestCount > 0 ) {
      m_RequestCount--;
      CPlatform.ShowFullScreenAd();
    }
  }

  private void TapPointsReceived(int points) {
    Debug.Log("TapPointsReceived " + points);

    if ( points > 0 ) {
      // Remembered because TapPointsSpent receives the remaining balance, not the amount spent.
      m_PointsBeingSpent = points;

      CPlatform.SpendTapPoints( points );
    }
  }

  private void ReceiveTapPointsFailed() {
    Debug.Log("ReceiveTapPointsFailed ");

    CEventHelper.LogError("ReceiveTapPointsFailed", string.Empty);
  }

  private void TapPointsSpent( int points ) {
    Debug.Log("TapPointsSpent " + m_PointsBeingSpent + " points left: " + points);

    // Credits the amount spent as coins one for one, so 40 points received becomes 40 coins. The
    // coins are not saved here.
    CStore.AddCoins( m_PointsBeingSpent );
    m_StoreScreen.UpdateTexts();
    m_Main.SetTexts();
  }

  private void SpendTapPointsFailed() {
    Debug.Log("SpendTapPointsFailed ");

    CEventHelper.LogError("SpendTapPointsFailed", string.Empty);
  }

}
