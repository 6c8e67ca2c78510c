/*
 * Puts one static facade over the native plugin bindings for in-app purchases, Game Center,
 * alerts, mail, push registration, analytics and several ad and offer networks. Requests go out
 * through the various Binding classes, and their results come back later as events on the matching
 * Manager classes. Most Register/Unregister pairs attach the caller's handler straight to one of
 * those manager events. Three results are handled differently: the static constructor catches the
 * product list, a successful purchase and loaded achievements, converts them to CProduct, a
 * product identifier or CAchievement, and raises them again through private events. The products
 * cache is the one piece of shared state. ProductListReceived fills it and GetProduct reads it, so
 * GetProducts must be called, and its reply must arrive, before GetProduct can find anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CPlatform
{
	/// <summary>
	/// Raised by ProductListReceived only after the products array has been rebuilt, so a handler
	/// here can already call GetProduct.
	/// </summary>
	private static event Action productListReceived;
	/// <summary>
	/// Carries just the product identifier of a successful transaction, which PurchaseSuccessful
	/// takes out of the StoreKitTransaction.
	/// </summary>
	private static event Action<string> purchaseSuccessful;
	
	/// <summary>
	/// Receives the list built by AchievementsLoaded, which turns each GameCenterAchievement into a
	/// CAchievement.
	/// </summary>
	private static event Action<List<CAchievement>> getAchievementsFinished;
	
	public static bool CanPay = false;
	
	/// <summary>
	/// A copy of the fields of one StoreKitProduct, so callers never handle the plugin type. Price
	/// holds the product's formatted price string, so it is text for display, not a number.
	/// </summary>
	public class CProduct
	{
		public string ProductIdentifier;
		public string Title;
		public string Description;
		public string Price;
	}
	
	/// <summary>
	/// Indexed by (int)EProducts in GetProductIdentifier, so the order of the entries must match
	/// the enum's values. The whole array is also what GetProducts sends with the product data
	/// request.
	/// </summary>
	public static string[] ProductsIdentifiers =
	{
		"com.garnezo.sortee.unlock",
		"com.garnezo.sortee.purchase1",
		"com.garnezo.sortee.purchase2",
		"com.garnezo.sortee.purchase3",
		"com.garnezo.sortee.purchase4"
	};
	
	/// <summary>
	/// Indexed by (int)ELeaderboards in GetLeaderboardIdentifier, so the order of the entries must
	/// match that enum.
	/// </summary>
	public static string[] LeaderboardIdentifiers =
	{
		"com.garnezo.sortee.leaderboard.classic",
		"com.garnezo.sortee.leaderboard.fast",
	};
	
	/// <summary>
	/// Stays null until the first product list arrives, and each later list replaces the whole
	/// array.
	/// </summary>
	public static CProduct[] products = null;
	
	/// <summary>
	/// A plain array lookup with no range check. An enum value of 0 gives the first entry, and a
	/// value at or above the array length throws IndexOutOfRangeException.
	/// </summary>
	public static string GetProductIdentifier(EProducts product)
	{
		return ProductsIdentifiers[(int)product];
	}
	
	/// <summary>
	/// Returns null in two different cases. Before any product list has arrived it returns null
	/// without logging. When the list has arrived but does not contain the identifier, it logs an
	/// error and then returns null.
	/// </summary>
	public static CProduct GetProduct(EProducts product)
	{
		if (products == null)
		{
			return null;
		}
		
		string productIdentifier = GetProductIdentifier(product);
		// A linear search that compares identifiers with string equality, so the first match in
		// the received order wins.
		foreach (CProduct listedProduct in products)
		{
			if (listedProduct.ProductIdentifier == productIdentifier)
			{
				return listedProduct;
			}
		}
		Debug.LogError("Storekit product \"" + productIdentifier + "\"not found!");
		return null;
	}
	
	public static string GetLeaderboardIdentifier(ELeaderboards leaderboard)
	{
		return LeaderboardIdentifiers[(int)leaderboard];
	}
	
	/// <summary>
	/// Clears only the three private wrapper events. Handlers added through the other Register
	/// methods stay attached to the manager events. The static constructor's own subscriptions also
	/// stay, so a later product list still rebuilds products even though no one is told.
	/// </summary>
	public static void Cleanup()
	{
		productListReceived = null;
		purchaseSuccessful = null;
		getAchievementsFinished = null;
	}
	
	/// <summary>
	/// Runs once, before the first use of any static member of this class, so the native callbacks
	/// are wired before any request can be made through the facade. Nothing in this class removes
	/// these subscriptions.
	/// </summary>
	static CPlatform()
	{
		StoreKitManager.productListReceivedEvent += ProductListReceived;
		StoreKitManager.purchaseSuccessfulEvent += PurchaseSuccessful;
		GameCenterManager.achievementsLoaded += AchievementsLoaded;
	}
	
	/// <summary>
	/// Shows the alert with a single "OK" button. Taps are reported through the handler given to
	/// RegisterAlertButtonClicked.
	/// </summary>
	public static void ShowErrorDialog(string title, string text)
	{
		EtceteraBinding.showAlertWithTitleMessageAndButtons(title, text, new string[] { "OK" });
	}

    /// <summary>
    /// The caller supplies the button labels. All three dialog methods share the one
    /// alertButtonClickedEvent, so a handler has to work out from its string argument which dialog
    /// it is answering.
    /// </summary>
    public static void ShowResetDialog(string title, string text, string[] buttons)
    {
        EtceteraBinding.showAlertWithTitleMessageAndButtons(title, text, buttons);
    }

    /// <summary>
    /// Does the same thing as ShowErrorDialog, one "OK" button included.
    /// </summary>
    public static void ShowPushDialog(string title, string text)
    {
        EtceteraBinding.showAlertWithTitleMessageAndButtons(title, text, new string[] { "OK" });
    }

	/// <summary>
	/// Each += adds another entry, so registering the same handler twice makes it run twice.
	/// Unregister removes one matching entry, and does nothing if the handler is not attached.
	/// </summary>
	public static void RegisterAlertButtonClicked(Action<String> handler)
	{
		EtceteraManager.alertButtonClickedEvent += handler;
	}
	
	public static void UnregisterAlertButtonClicked(Action<String> handler)
	{
		EtceteraManager.alertButtonClickedEvent -= handler;
	}
	
	/// <summary>
	/// When mail is unavailable the request is only logged, and the caller gets no return value or
	/// event to tell it so.
	/// </summary>
	public static void MailTo(string toAddress, string subject, string body)
	{
		if (EtceteraBinding.isEmailAvailable())
		{
			EtceteraBinding.showMailComposer(toAddress, subject, body, false);
		}
		else
		{
			Debug.Log("Mail is not available!");
		}
	}
	
	/// <summary>
	/// Hands the title, message and app id straight to the binding's own review prompt.
	/// </summary>
	public static void AskForReview(string title, string message, string iTunesAppId)
    {
		EtceteraBinding.askForReview(title, message, iTunesAppId);
	}
	
	/// <summary>
	/// This overload shows an ordinary three-button alert and does nothing more. Acting on the
	/// chosen button is left to the alert button handler.
	/// </summary>
	public static void AskForReview(string title, string message, string button1, string button2, string button3)
	{
		EtceteraBinding.showAlertWithTitleMessageAndButtons(title, message, new string[] { button1, button2, button3});
	}
	
	/// <summary>
	/// The credentials are set before registration is requested. The three notification types are
	/// combined with bitwise OR into one flags value.
	/// </summary>
	public static void RegisterPushNotifications(string appKey, string appSecret)
	{
		EtceteraBinding.setUrbanAirshipCredentials(appKey, appSecret);
		// The outcome arrives through the remote registration succeeded or failed events, and
		// through the urbanAirship failure event, which are wrapped below.
		EtceteraBinding.registerForRemoteNotifcations(
				P31RemoteNotificationType.Alert
				| P31RemoteNotificationType.Badge
				| P31RemoteNotificationType.Sound);
	}
	/// <summary>
	/// These pairs attach directly to EtceteraManager events. Success and failure events pass a
	/// string, while notifications pass the payload as an IDictionary.
	/// </summary>
	public static void RegisterRemoteRegistrationSucceededEvent(Action<string> handler)
	{
		EtceteraManager.remoteRegistrationSucceededEvent += handler;
	}
	public static void UnregisterRemoteRegistrationSucceededEvent(Action<string> handler)
	{
		EtceteraManager.remoteRegistrationSucceededEvent -= handler;
	}
	public static void RegisterRemoteRegistrationFailedEvent(Action<string> handler)
	{
		EtceteraManager.remoteRegistrationFailedEvent += handler;
	}
	public static void UnregisterRemoteRegistrationFailedEvent(Action<string> handler)
	{
		EtceteraManager.remoteRegistrationFailedEvent -= handler;
	}
	public static void RegisterUrbanAirshipRegistrationFailedEvent(Action<string> handler)
	{
		EtceteraManager.urbanAirshipRegistrationFailedEvent += handler;
	}
	public static void UnregisterUrbanAirshipRegistrationFailedEvent(Action<string> handler)
	{
		EtceteraManager.urbanAirshipRegistrationFailedEvent -= handler;
	}
	public static void RegisterRemoteNotificationReceivedEvent(Action<IDictionary> handler)
	{
		EtceteraManager.remoteNotificationReceivedEvent += handler;
	}
	public static void UnregisterRemoteNotificationReceivedEvent(Action<IDictionary> handler)
	{
		EtceteraManager.remoteNotificationReceivedEvent -= handler;
	}
	public static void RegisterRemoteNotificationReceivedAtLaunchEvent(Action<IDictionary> handler)
	{
		EtceteraManager.remoteNotificationReceivedAtLaunchEvent += handler;
	}
	public static void UnregisterRemoteNotificationReceivedAtLaunchEvent(Action<IDictionary> handler)
	{
		EtceteraManager.remoteNotificationReceivedAtLaunchEvent -= handler;
	}
	
	/// <summary>
	/// Asks the binding afresh on every call, and caches nothing.
	/// </summary>
	public static bool CanMakePayments()
	{
		return StoreKitBinding.canMakePayments();
	}

	/// <summary>
	/// Asynchronous. The reply reaches ProductListReceived through the static constructor's
	/// subscription, and a failure goes to handlers added with RegisterProductListFailed.
	/// </summary>
	public static void GetProducts()
	{
		StoreKitBinding.requestProductData(ProductsIdentifiers);
	}
	
	/// <summary>
	/// Allocates a fresh array sized to the reply. For example, three received products give an
	/// array of three, filled in the same order. An empty reply leaves an empty array, not null, so
	/// GetProduct then logs an error instead of returning null quietly.
	/// </summary>
	private static void ProductListReceived(List<StoreKitProduct> receivedProducts)
	{
		products = new CProduct[receivedProducts.Count];
		for (int i = 0; i < receivedProducts.Count; i++)
		{
			StoreKitProduct product = receivedProducts[i];
			products[i] = new CProduct { ProductIdentifier = product.productIdentifier, Title = product.title, Description = product.description, Price = product.formattedPrice };
		}
		// Checks for null because raising an event with no subscribers would throw
		// NullReferenceException.
		if (productListReceived != null)
		{
			productListReceived();
		}
	}

	public static void RegisterProductListReceived(Action handler)
	{
		productListReceived += handler;
	}

	public static void UnregisterProductListReceived(Action handler)
	{
		productListReceived -= handler;
	}

	public static void RegisterProductListFailed(Action<string> handler)
	{
		StoreKitManager.productListRequestFailedEvent += handler;
	}

	public static void UnregisterProductListFailed(Action<string> handler)
	{
		StoreKitManager.productListRequestFailedEvent -= handler;
	}

	/// <summary>
	/// Takes the raw identifier string, usually the result of GetProductIdentifier. The quantity
	/// defaults to 1.
	/// </summary>
	public static void PurchaseProduct(string productIdentifier, int quantity = 1)
	{
		StoreKitBinding.purchaseProduct(productIdentifier, quantity);
	}
	
	/// <summary>
	/// Passes on only productIdentifier and drops the rest of the transaction. Cancelled and failed
	/// purchases skip this wrapper and go straight to the StoreKitManager events.
	/// </summary>
	private static void PurchaseSuccessful(StoreKitTransaction transaction)
	{
		if (purchaseSuccessful != null)
		{
			purchaseSuccessful(transaction.productIdentifier);
		}
	}

    public static void RegisterPurchaseSuccessful(Action<string> handler)
	{
		purchaseSuccessful += handler;
	}

    public static void UnregisterPurchaseSuccessful(Action<string> handler)
	{
		purchaseSuccessful -= handler;
	}

    public static void RegisterPurchaseCanceled(Action<string> handler)
	{
		StoreKitManager.purchaseCancelledEvent += handler;
	}

	public static void UnregisterPurchaseCanceled(Action<string> handler)
	{
		StoreKitManager.purchaseCancelledEvent -= handler;
	}

	public static void RegisterPurchaseFailed(Action<string> handler)
	{
		StoreKitManager.purchaseFailedEvent += handler;
	}

	public static void UnregisterPurchaseFailed(Action<string> handler)
	{
		StoreKitManager.purchaseFailedEvent -= handler;
	}

	/// <summary>
	/// Asynchronous. Completion or failure arrives through the restore events registered below.
	/// </summary>
	public static void RestoreTransactions()
	{
		StoreKitBinding.restoreCompletedTransactions();
	}

	public static void RegisterRestoreTransactionsFinished(Action handler)
	{
		StoreKitManager.restoreTransactionsFinishedEvent += handler;
	}
	
	public static void UnregisterRestoreTransactionsFinished(Action handler)
	{
		StoreKitManager.restoreTransactionsFinishedEvent -= handler;
	}

	public static void RegisterRestoreTransactionsFailed(Action<string> handler)
	{
		StoreKitManager.restoreTransactionsFailedEvent += handler;
	}

	public static void UnregisterRestoreTransactionsFailed(Action<string> handler)
	{
		StoreKitManager.restoreTransactionsFailedEvent -= handler;
	}

	/// <summary>
	/// Reads the transactions the binding has saved and keeps one identifier per transaction, in
	/// the order they are returned. A product that appears in several transactions is listed
	/// several times, and no saved transactions give an empty list.
	/// </summary>
	public static List<string> GetSavedTransactions()
	{
		List<string> purchasedProducts = new List<string>();
		List<StoreKitTransaction> transactions = StoreKitBinding.getAllSavedTransactions();
		foreach (StoreKitTransaction transaction in transactions)
		{
			purchasedProducts.Add(transaction.productIdentifier);
		}
		return purchasedProducts;
	}
	
	/// <summary>
	/// The completion banner setting is applied before authentication is requested. The result
	/// arrives through playerAuthenticated or playerFailedToAuthenticate.
	/// </summary>
	public static void GamecenterAuthenticate()
	{
		GameCenterBinding.showCompletionBannerForAchievements();
		GameCenterBinding.authenticateLocalPlayer();
	}
	
	public static bool IsGamecenterAuthenticated()
	{
		return GameCenterBinding.isPlayerAuthenticated();
	}
	
	public static void RegisterGamecenterAuthenticateFinished(Action handler)
	{
		GameCenterManager.playerAuthenticated += handler;
	}
	
	public static void UnregisterGamecenterAuthenticateFinished(Action handler)
	{
		GameCenterManager.playerAuthenticated -= handler;
	}
	
	public static void RegisterGamecenterAuthenticateFailed(Action<string> handler)
	{
		GameCenterManager.playerFailedToAuthenticate += handler;
	}
	
	public static void UnregisterGamecenterAuthenticateFailed(Action<string> handler)
	{
		GameCenterManager.playerFailedToAuthenticate -= handler;
	}
	
	public static void ShowAchievements()
	{
		GameCenterBinding.showAchievements();
	}
	
	/// <summary>
	/// The reply reaches AchievementsLoaded through the static constructor's subscription, and a
	/// failure goes to loadAchievementsFailed.
	/// </summary>
	public static void GetAchievements()
	{
		GameCenterBinding.getAchievements();
	}
	
	/// <summary>
	/// Public, but it is normally called by GameCenterManager.achievementsLoaded. Each call builds
	/// a new list that copies the identifier, the completed flag and the percentage, and an empty
	/// input list gives an empty list to handlers.
	/// </summary>
	public static void AchievementsLoaded(List<GameCenterAchievement> achievements)
	{
		List<CAchievement> retAchievements = new List<CAchievement>();
		foreach (var achievement in achievements)
		{
			CAchievement a = new CAchievement(achievement.identifier, achievement.completed, achievement.percentComplete);
			retAchievements.Add(a);
		}
		if (getAchievementsFinished != null)
		{
			getAchievementsFinished(retAchievements);
		}
	}
	
	public static void RegisterGetAchievementsFinished(Action<List<CAchievement>> handler)
	{
		getAchievementsFinished += handler;
	}
	
	public static void UnregisterGetAchievementsFinished(Action<List<CAchievement>> handler)
	{
		getAchievementsFinished -= handler;
	}
	
	public static void RegisterGetAchievementsFailed(Action<string> handler)
	{
		GameCenterManager.loadAchievementsFailed += handler;
	}
	
	public static void UnregisterGetAchievementsFailed(Action<string> handler)
	{
		GameCenterManager.loadAchievementsFailed -= handler;
	}
	
	/// <summary>
	/// The percentage is passed through without change, and the outcome arrives via
	/// reportAchievementFinished or reportAchievementFailed.
	/// </summary>
	public static void ReportAchievement(string identifier, float percent)
	{
		GameCenterBinding.reportAchievement(identifier, percent);
	}
	
	public static void RegisterReportAchievementFinished(Action<string> handler)
	{
		GameCenterManager.reportAchievementFinished += handler;
	}
	
	public static void UnregisterReportAchievementFinished(Action<string> handler)
	{
		GameCenterManager.reportAchievementFinished -= handler;
	}
	
	public static void RegisterReportAchievementFailed(Action<string> handler)
	{
		GameCenterManager.reportAchievementFailed += handler;
	}
	
	public static void UnregisterReportAchievementFailed(Action<string> handler)
	{
		GameCenterManager.reportAchievementFailed -= handler;
	}
		
	/// <summary>
	/// The wrapper takes the identifier first, but the binding takes the score first, so the
	/// arguments are swapped here on purpose. Keep that order if this call is changed.
	/// </summary>
	public static void ReportScore(string identifier, long score)
	{
		GameCenterBinding.reportScore(score, identifier);
	}
	
	public static void RegisterReportScoreFinished(Action<string> handler)
	{
		GameCenterManager.reportScoreFinished += handler;
	}
	
	public static void UnregisterReportScoreFinished(Action<string> handler)
	{
		GameCenterManager.reportScoreFinished -= handler;
	}
	
	public static void RegisterReportScoreFailed(Action<string> handler)
	{
		GameCenterManager.reportScoreFailed += handler;
	}
	
	public static void UnregisterReportScoreFailed(Action<string> handler)
	{
		GameCenterManager.reportScoreFailed -= handler;
	}
	
	public static void ResetAchievements()
	{
		GameCenterBinding.resetAchievements();
	}
	
	public static void RegisterResetAchievementsFinished(Action handler)
	{
		GameCenterManager.resetAchievementsFinished += handler;
	}
	
	public static void UnregisterResetAchievementsFinished(Action handler)
	{
		GameCenterManager.resetAchievementsFinished -= handler;
	}
	
	public static void RegisterResetAchievementsFailed(Action<string> handler)
	{
		GameCenterManager.resetAchievementsFailed += handler;
	}
	
	public static void UnregisterResetAchievementsFailed(Action<string> handler)
	{
		GameCenterManager.resetAchievementsFailed -= handler;
	}
	
	/// <summary>
	/// The friends come back as a List&lt;GameCenterPlayer&gt; through playerDataLoaded, or as a
	/// message through loadPlayerDataFailed.
	/// </summary>
	public static void GetPlayerFriends()
	{
		GameCenterBinding.retrieveFriends(true, false);
	}
	
	public static void RegisterPlayerDataLoaded(Action<List<GameCenterPlayer>> handler)
	{
		GameCenterManager.playerDataLoaded += handler;
	}
	
	public static void UnregisterPlayerDataLoaded(Action<List<GameCenterPlayer>> handler)
	{
		GameCenterManager.playerDataLoaded -= handler;
	}
	
	public static void RegisterLoadPlayerDataFailed(Action<string> handler)
	{
		GameCenterManager.loadPlayerDataFailed += handler;
	}
	
	public static void UnregisterLoadPlayerDataFailed(Action<string> handler)
	{
		GameCenterManager.loadPlayerDataFailed -= handler;
	}
	
	public static void RegisterProfilePhotoLoaded(Action<string> handler)
	{
		GameCenterManager.profilePhotoLoaded += handler;
	}
	
	public static void UnregisterProfilePhotoLoaded(Action<string> handler)
	{
		GameCenterManager.profilePhotoLoaded -= handler;
	}
	
	public static void RegisterProfilePhotoFailed(Action<string> handler)
	{
		GameCenterManager.profilePhotoFailed += handler;
	}
	
	public static void UnregisterProfilePhotoFailed(Action<string> handler)
	{
		GameCenterManager.profilePhotoFailed -= handler;
	}
	
	/// <summary>
	/// The time scope is fixed to AllTime, and start and end are passed through as the range.
	/// Results arrive through scoresLoaded or retrieveScoresFailed.
	/// </summary>
	public static void RetrieveScores(int start, int end, string leaderboardId)
	{
		GameCenterBinding.retrieveScores(true, GameCenterLeaderboardTimeScope.AllTime, start, end, leaderboardId);
	}
	
	public static void RegisterScoresLoaded(Action<List<GameCenterScore>> handler)
	{
		GameCenterManager.scoresLoaded += handler;
	}
	
	public static void UnregisterScoresLoaded(Action<List<GameCenterScore>> handler)
	{
		GameCenterManager.scoresLoaded -= handler;
	}
	
	public static void RegisterRetrieveScoresFailed(Action<string> handler)
	{
		GameCenterManager.retrieveScoresFailed += handler;
	}
	
	public static void UnregisterRetrieveScoresFailed(Action<string> handler)
	{
		GameCenterManager.retrieveScoresFailed -= handler;
	}	
	
	/// <summary>
	/// Passes every argument through unchanged. The context value is a long stored alongside the
	/// score.
	/// </summary>
	public static void IssueScoreChallenge(long score, long context, string leaderboardId,
			string[] playerIds, string message)
	{
		GameCenterBinding.issueScoreChallenge(score, context, leaderboardId, playerIds, message);
	}
	
	/// <summary>
	/// The session is started first, and then session reports on pause are enabled.
	/// </summary>
	public static void FlurryStartSession(string apiKey)
	{
		FlurryBinding.startSession(apiKey);
		FlurryBinding.setSessionReportsOnPauseEnabled(true);
	}
	
	public static void LogEvent(string eventName)
	{
		FlurryBinding.logEvent(eventName, false);
	}
	
	/// <summary>
	/// Same as the single-argument overload, but sends the parameters dictionary with the event.
	/// </summary>
	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryBinding.logEventWithParameters(eventName, parameters, false);
	}
	
	public static void InitChartBoost(string appId, string appSignature)
	{
		ChartboostBinding.init(appId, appSignature, true);
	}
	
	/// <summary>
	/// Asks the cache first, so a location that is already cached is not requested again. The
	/// request's outcome arrives through didCacheInterstitialEvent or
	/// didFailToCacheInterstitialEvent.
	/// </summary>
	public static void CacheChartBoostInterstitial(string location)
	{
		if (!ChartboostBinding.hasCachedInterstitial(location))
		{
			ChartboostBinding.cacheInterstitial(location);
		}
	}
	
	/// <summary>
	/// Shows the interstitial for the location without checking whether it has been cached.
	/// </summary>
	public static void ShowChartBoostInterstitial(string location)
	{
		ChartboostBinding.showInterstitial(location);
	}
	
	public static void RegisterDidCacheChartBoostInterstitial(Action<string> handler)
	{
		ChartboostManager.didCacheInterstitialEvent += handler;
	}
	
	public static void UnregisterDidCacheChartBoostInterstitial(Action<string> handler)
	{
		ChartboostManager.didCacheInterstitialEvent -= handler;
	}
	
	public static void RegisterDidFailToLoadChartBoostInterstitial(Action<string> handler)
	{
		ChartboostManager.didFailToCacheInterstitialEvent += handler;
	}
	
	public static void UnregisterDidFailToLoadChartBoostInterstitial(Action<string> handler)
	{
		ChartboostManager.didFailToCacheInterstitialEvent -= handler;
	}
	
	public static void ApplifierShowImpact()
	{
		ApplifierImpactMobile.showImpact();
	}
	
	/// <summary>
	/// All three checks must pass. The &amp;&amp; operator stops at the first false result, so
	/// later checks are skipped once one fails.
	/// </summary>
	public static bool ApplifierIsAvailable()
	{
		return ApplifierImpactMobile.canShowCampaigns()
				&& ApplifierImpactMobile.canShowImpact()
				&& ApplifierImpactMobile.isSupported();
	}
	
	/// <summary>
	/// These methods hand the delegate to a set method instead of adding it to an event, and this
	/// class has no matching Unregister methods for them.
	/// </summary>
	public static void RegisterApplifierImpactCampaignsAvailable(ApplifierImpactMobile.ApplifierImpactCampaignsAvailable handler)
	{
		ApplifierImpactMobile.setCampaignsAvailableDelegate(handler);
	}
	
	public static void RegisterApplifierImpactCampaignsFetchFailed(ApplifierImpactMobile.ApplifierImpactCampaignsFetchFailed handler)
	{
		ApplifierImpactMobile.setCampaignsFetchFailedDelegate(handler);
	}
	
	public static void RegisterApplifierImpactOpen(ApplifierImpactMobile.ApplifierImpactOpen handler)
	{
		ApplifierImpactMobile.setOpenDelegate(handler);
	}
	
	public static void RegisterApplifierImpactClose(ApplifierImpactMobile.ApplifierImpactClose handler)
	{
		ApplifierImpactMobile.setCloseDelegate(handler);
	}
	
	public static void RegisterApplifierImpactVideoStarted(ApplifierImpactMobile.ApplifierImpactVideoStarted handler)
	{
		ApplifierImpactMobile.setVideoStartedDelegate(handler);
	}
	
	public static void RegisterApplifierImpactVideoCompleted(ApplifierImpactMobile.ApplifierImpactVideoCompleted handler)
	{
		ApplifierImpactMobile.setVideoCompletedDelegate(handler);
	}
	
	/// <summary>
	/// Starts the Vungle binding with the app id, before any ad is checked or played.
	/// </summary>
	public static void VungleInit(string appId)
	{
		VungleBinding.startWithAppId(appId);
	}
	
	public static bool VungleIsAdAvailable()
	{
		return VungleBinding.isAdAvailable();
	}
	
	/// <summary>
	/// Results come back through the Vungle manager events below: played, status update, and the
	/// view appearing or disappearing.
	/// </summary>
	public static void VunglePlayModalAd(bool showCloseButton)
	{
		VungleBinding.playModalAd(showCloseButton);
	}
	
	/// <summary>
	/// The movie played and status update events pass their data as a Dictionary&lt;string,
	/// object&gt;.
	/// </summary>
	public static void RegisterVungleMoviePlayedEvent(Action<Dictionary<string, object>> handler)
	{
		VungleManager.vungleMoviePlayedEvent += handler;
	}
	
	public static void UnregisterVungleMoviePlayedEvent(Action<Dictionary<string, object>> handler)
	{
		VungleManager.vungleMoviePlayedEvent -= handler;
	}
	
	public static void RegisterVungleStatusUpdateEvent(Action<Dictionary<string, object>> handler)
	{
		VungleManager.vungleStatusUpdateEvent += handler;
	}
	
	public static void UnregisterVungleStatusUpdateEvent(Action<Dictionary<string, object>> handler)
	{
		VungleManager.vungleStatusUpdateEvent -= handler;
	}
	
	public static void RegisterVungleViewDidDisappearEvent(Action handler)
	{
		VungleManager.vungleViewDidDisappearEvent += handler;
	}
	
	public static void UnregisterVungleViewDidDisappearEvent(Action handler)
	{
		VungleManager.vungleViewDidDisappearEvent -= handler;
	}
	
	public static void RegisterVungleViewWillAppearEvent(Action handler)
	{
		VungleManager.vungleViewWillAppearEvent += handler;
	}
	
	public static void UnregisterVungleViewWillAppearEvent(Action handler)
	{
		VungleManager.vungleViewWillAppearEvent -= handler;
	}

	/// <summary>
	/// Every SponsorPay method goes through SponsorPayPluginMonoBehaviour.PluginInstance, the same
	/// plugin instance that these start values are given to.
	/// </summary>
	public static void SponsorPayInit(string appId, string userId, string securityToken)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.Start(appId, userId, securityToken);
	}

	/// <summary>
	/// The response arrives through OnBrandEngageRequestResponseReceived or
	/// OnBrandEngageRequestErrorReceived.
	/// </summary>
	public static void SponsorPayRequestBrandEngageOffers(string currencyName, bool queryVCS)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.RequestBrandEngageOffers(currencyName, queryVCS);
	}

	public static void SponsorPayLaunchOfferWall(string currencyName)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.LaunchOfferWall(currencyName);
	}
	
	public static void SponsorPayStartBrandEngage()
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.StartBrandEngage();
	}

	/// <summary>
	/// These pairs add to or remove from events on the plugin instance, so each one reads
	/// PluginInstance at the moment it is called.
	/// </summary>
	public static void RegisterSponsorPayOnDeltaOfCoinsRequestFailed(SponsorPay.ErrorHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnDeltaOfCoinsRequestFailed += handler;
	}
	
	public static void UnregisterSponsorPayOnDeltaOfCoinsRequestFailed(SponsorPay.ErrorHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnDeltaOfCoinsRequestFailed -= handler;
	}
	
	public static void RegisterSponsorPayOnDeltaOfCoinsReceived(SponsorPay.DeltaOfCoinsResponseReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnDeltaOfCoinsReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnDeltaOfCoinsReceived(SponsorPay.DeltaOfCoinsResponseReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnDeltaOfCoinsReceived -= handler;
	}
	
	public static void RegisterSponsorPayOnBrandEngageResultReceived(SponsorPay.BrandEngageResultHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageResultReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnBrandEngageResultReceived(SponsorPay.BrandEngageResultHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageResultReceived -= handler;
	}
	
	public static void RegisterSponsorPayOnBrandEngageRequestResponseReceived(SponsorPay.BrandEngageRequestResponseReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageRequestResponseReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnBrandEngageRequestResponseReceived(SponsorPay.BrandEngageRequestResponseReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageRequestResponseReceived -= handler;
	}
	
	public static void RegisterSponsorPayOnBrandEngageRequestErrorReceived(SponsorPay.BrandEngageRequestErrorReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageRequestErrorReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnBrandEngageRequestErrorReceived(SponsorPay.BrandEngageRequestErrorReceivedHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnBrandEngageRequestErrorReceived -= handler;
	}
	
	public static void RegisterSponsorPayOnNativeExceptionRecieved(SponsorPay.NativeExceptionHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnNativeExceptionReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnNativeExceptionRecieved(SponsorPay.NativeExceptionHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnNativeExceptionReceived -= handler;
	}
	
	public static void RegisterSponsorPayOnOfferWallResultReceived(SponsorPay.OfferWallResultHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnOfferWallResultReceived += handler;
	}
	
	public static void UnregisterSponsorPayOnOfferWallResultReceived(SponsorPay.OfferWallResultHandler handler)
	{
		SponsorPayPluginMonoBehaviour.PluginInstance.OnOfferWallResultReceived -= handler;
	}
	
	/// <summary>
	/// Logs the dictionary recursively. A nested dictionary logs as "key:Dictionary" and its
	/// children follow with "##" added to the prefix. For example, {a: {b: 1}} with an empty prefix
	/// logs "a:Dictionary" and then "##b:1 (Int32)".
	/// </summary>
	private static void DumpDictionary(string prefix, IDictionary iDictionary)
	{
		foreach (var key in iDictionary.Keys)
		{
			var value = iDictionary[key];
			if (value is IDictionary)
			{
				Debug.Log(string.Format("{0}{1}:Dictionary", prefix, key ?? "null"));
				DumpDictionary(prefix + "##", value as IDictionary);
			}
			else
				Debug.Log(string.Format("{0}{1}:{2} ({3})", prefix, key ?? "null", value ?? "null",
						value != null ? value.GetType().Name : string.Empty));
		}
	}
	
	/// <summary>
	/// Starts the Tapjoy binding with the application id and secret key, before any ad or points
	/// call is made.
	/// </summary>
	public static void InitTapjoy(string applicationId, string secretKey)
	{
		TapjoyBinding.init(applicationId, secretKey, true);
	}
	
	/// <summary>
	/// The banner position is fixed at bottom center.
	/// </summary>
	public static void CreateBanner()
	{
		TapjoyBinding.createBanner(TapjoyAdPosition.BottomCenter);
	}
	
	public static void DestroyBanner()
	{
		TapjoyBinding.destroyBanner();
	}
	
	/// <summary>
	/// Requests the ad ahead of time. fullscreenAdDidLoadEvent or IsFullScreenAddReady shows when
	/// ShowFullScreenAd has something to show.
	/// </summary>
	public static void GetFullScreenAd()
	{
		TapjoyBinding.getFullScreenAd();
	}
	
	public static void ShowFullScreenAd()
	{
		TapjoyBinding.showFullScreenAd();
	}
	
	public static bool IsFullScreenAddReady()
	{
		return TapjoyBinding.isFullscreenAdReady();
	}
	
	public static void RegisterFullScreenAddDidLoad(Action handler)
	{
		TapjoyManager.fullscreenAdDidLoadEvent += handler;
	}
	
	public static void UnregisterFullScreenAddDidLoad(Action handler)
	{
		TapjoyManager.fullscreenAdDidLoadEvent -= handler;
	}
	
	public static void ShowOffers()
	{
		TapjoyBinding.showOffers();
	}
	
	/// <summary>
	/// Asynchronous. The result arrives through tapPointsSpentEvent, which passes an int, or
	/// through spendTapPointsFailedEvent, which passes nothing.
	/// </summary>
	public static void SpendTapPoints(int points)
	{
		TapjoyBinding.spendTapPoints(points);
	}
	
	/// <summary>
	/// The balance arrives as an int through tapPointsReceivedEvent, or a failure is signalled
	/// through receiveTapPointsFailedEvent.
	/// </summary>
	public static void GetTapPoints()
	{
		TapjoyBinding.getTapPoints();
	}
	
	public static void RegisterTapPointsReceived(Action<int> handler)
	{
		TapjoyManager.tapPointsReceivedEvent += handler;
	}
	
	public static void UnregisterTapPointsReceived(Action<int> handler)
	{
		TapjoyManager.tapPointsReceivedEvent -= handler;
	}
	
	public static void RegisterReceiveTapPointsFailed(Action handler)
	{
		TapjoyManager.receiveTapPointsFailedEvent += handler;
	}
	
	public static void UnregisterReceiveTapPointsFailed(Action handler)
	{
		TapjoyManager.receiveTapPointsFailedEvent -= handler;
	}
	
	public static void RegisterTapPointsSpent(Action<int> handler)
	{
		TapjoyManager.tapPointsSpentEvent += handler;
	}
	
	public static void UnregisterTapPointsSpent(Action<int> handler)
	{
		TapjoyManager.tapPointsSpentEvent -= handler;
	}
	
	public static void RegisterSpendTapPointsFailed(Action handler)
	{
		TapjoyManager.spendTapPointsFailedEvent += handler;
	}
	
	public static void UnregisterSpendTapPointsFailed(Action handler)
	{
		TapjoyManager.spendTapPointsFailedEvent -= handler;
	}
}
