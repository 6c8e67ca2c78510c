/*
 * Downloads a text file of switch words and exposes five boolean switches read from it. Awake
 * starts an endless loop that checks every 30 seconds, downloads at most once per 30 minutes and
 * waits for each download to finish. On success the switches are reset from the file and m_Main is
 * told; on failure they keep their last values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class COnlineConfiguration : MonoBehaviour {

	public CMain m_Main;

	private bool m_TapjoyBanners = false;
	private bool m_TapjoyInterstitials = false;
	private bool m_TapjoyOfferWall = false;
	private bool m_StoreCoinPacks = false;
	private bool m_UnlockWall = false;

	private char[] m_Separators = new char[]{' ', '\t', '\r', '\n'};
	/// <summary>
	/// The 1900 start makes the first check download at once.
	/// </summary>
	private System.DateTime m_LastDownloadTime = new System.DateTime(1900, 1, 1);
	
	void Awake() {
		StartCoroutine(LoadConfigurationWorker());
	}
	
	IEnumerator LoadConfigurationWorker() {
		while (true) {
			if (System.DateTime.UtcNow - m_LastDownloadTime > System.TimeSpan.FromMinutes(30)) {
				// The time is taken before the request, so a failed download also waits the full
				// 30 minutes before the next try.
				m_LastDownloadTime = System.DateTime.UtcNow;
				yield return StartCoroutine(LoadConfiguration());
			}
			yield return new WaitForSeconds(30);
		}
	}
	
	IEnumerator LoadConfiguration() {
		// The Ticks value makes every request URL different.
		WWW www = new WWW("http://game-config.example/sortee_config.cfg?version=" + System.DateTime.UtcNow.Ticks);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			// Switches are words separated by spaces, tabs or line ends (LF or CRLF). A word that
			// is absent turns its switch off.
			List<string> configurationKeys = (www.text != null ? 
				new List<string>(www.text.Split(m_Separators, System.StringSplitOptions.RemoveEmptyEntries)) : 
				new List<string>());
			
			m_TapjoyInterstitials = configurationKeys.Contains("tapjoy_interstitials");
			m_TapjoyBanners = configurationKeys.Contains("tapjoy_banners");
			m_TapjoyOfferWall = configurationKeys.Contains("tapjoy_offerwall");
			m_StoreCoinPacks = configurationKeys.Contains("store_coinpacks");
			m_UnlockWall = configurationKeys.Contains("unlockwall");
			m_Main.OnlineConfigObtained(this);
		}
		else {
			Debug.Log(string.Format("COnlineConfiguration.LoadConfiguration Error: {0}",
				(www.error == null ? "null" : www.error)));
			CEventHelper.LogError("COnlineConfiguration.LoadConfiguration", (www.error == null ? "null" : www.error));
		}
	}
	
	/// <summary>
	/// Until a download succeeds, this and the other getters return false.
	/// </summary>
	public bool GetTapjoyBanners(){
		return m_TapjoyBanners;
	}
	
	public bool GetTapjoyInterstitials(){
		return m_TapjoyInterstitials;
	}
	
	public bool GetTapjoyOfferWall(){
		return m_TapjoyOfferWall;
	}
	
	public bool GetStoreCoinPacks(){
		return m_StoreCoinPacks;
	}
	
	public bool GetUnlockWall(){
		return m_UnlockWall;
	}
}
