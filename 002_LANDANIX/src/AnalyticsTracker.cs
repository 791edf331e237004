/*
 * Collects analytics for installs, sessions, generic events and purchases, and sends each through
 * an R2Analytics component that Start adds once R2Settings exists. Every report is built on
 * GetParamsDictionary, which refills one shared dictionary with player, device and server fields,
 * so a dictionary a caller got earlier is cleared and overwritten by the next call. Reports made
 * before the component exists are dropped, except NewInstall, which retries from a coroutine until
 * the component appears. Other classes reach the tracker through the static Instance, which Start
 * sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalyticsTracker : MonoBehaviour
{
	// GLOBAL ACCESS POINT
    static AnalyticsTracker g_instance = null;
	
	// R2Analytics
	R2Analytics m_anaytics;
	/// <summary>
	/// Platform code passed to install, session and purchase reports: 2 on iPhone and 1 on every
	/// other platform.
	/// </summary>
	int m_platformId;
	/// <summary>
	/// Store name passed as the provider in purchase reports, chosen alongside m_platformId.
	/// </summary>
	string m_purchaseProvider;
	string m_server;

	// Preallocated memory to keep GC happy.
	Dictionary<string, string> m_paramsDictionary = new Dictionary<string, string>(32);

    static Dictionary<string, int> m_staticCRCs;

	// Setup
	IEnumerator Start()
	{
		// Set before the wait so Instance() works at once, even though reports are dropped until
		// m_anaytics exists.
		g_instance = this;
		
		// Polls once per frame until R2Settings is ready; StartSession later reads its AppUid.
		while (R2Settings.Instance() == null)
		{
			yield return null;
		}
		
        m_anaytics = gameObject.AddComponent<R2Analytics>();

        if (Application.platform == RuntimePlatform.IPhonePlayer )
		{
			m_platformId = 2;
			m_purchaseProvider = "iOS";
		}
		else
		{
			m_platformId = 1;
			m_purchaseProvider = "Google";
		}

		// Sent as the srv_loc field of every base parameter set.
		m_server = BuildSettings.GetServerType();
	}

	/// <summary>
	/// Clears and refills the one preallocated dictionary and returns that same object, so callers
	/// add to it directly and any earlier result changes with each call. Null or empty player, db,
	/// token and segment ids become empty strings, and the segment id is also empty while
	/// SegmentParams has no instance.
	/// </summary>
	public Dictionary<string, string> GetParamsDictionary()
    {
		string playerName = PlayerData.GetPlayerID();
		if (string.IsNullOrEmpty(playerName))
			playerName = string.Empty;
		
		string dbID = PlayerData.GetDbID();
		if (string.IsNullOrEmpty(dbID))
			dbID = string.Empty;

		string authToken = PlayerData.GetPlayerToken();
		if (string.IsNullOrEmpty(authToken))
			authToken = string.Empty;

		string segID = SegmentParams.Instance() == null ? null : SegmentParams.Instance().GetSegmentID();
		if (string.IsNullOrEmpty(segID))
			segID = string.Empty;
		
		m_paramsDictionary.Clear();
		m_paramsDictionary.Add("IsPirateCopy",	AntiPiracy.IsPirateCopy().ToString());
		m_paramsDictionary.Add("DeviceModel",	GetDeviceDesc());
		m_paramsDictionary.Add("AppVersion",    BuildSettings.GameVersion);
		m_paramsDictionary.Add("PlayerName",    playerName);
		m_paramsDictionary.Add("dbID",			dbID);
		m_paramsDictionary.Add("authtoken",		authToken);
		m_paramsDictionary.Add("seg",			segID);
		m_paramsDictionary.Add("srv_loc",		m_server);
		return m_paramsDictionary;
    }
    
	public void NewInstall(string referrer)
	{	
		// Unity's bool conversion makes this false while the component is missing or destroyed.
		if (m_anaytics)
		{
			Dictionary<string, string> paramsDictionary = GetParamsDictionary();
			// These extra fields are sent only with the install report.
			paramsDictionary[ "referrer" ] = referrer;
			paramsDictionary[ "is_slow_device" ] = DeviceTweaks.IsSlowDevice().ToString();
			paramsDictionary[ "total_ram" ] = Device.GetTotalRAM().ToString();	
			paramsDictionary[ "screen_width" ] = Screen.width.ToString();	
			paramsDictionary[ "screen_height" ] = Screen.height.ToString();	

			m_anaytics.install("Installed", m_platformId, SystemInfo.deviceUniqueIdentifier, null, paramsDictionary);
		}
		else
		{
			// The component is not ready yet, so the coroutine waits for it and then calls back
			// into this method.
			StartCoroutine(LogInstall(referrer));
		}
	}
	
	IEnumerator LogInstall( string referrer )
	{
		// Wait for analytics object to be created.
		while (m_anaytics == null)
		{
			yield return null;
		}
		
		// Re-enters NewInstall, which now takes the reporting branch.
		NewInstall(referrer);
	}

	public void StartSession()
	{
		if (m_anaytics)
		{
			// The extra fields come from a fresh GetParamsDictionary, and an empty string fills
			// the sixth argument.
			m_anaytics.session("Started", m_platformId, R2Settings.Instance().AppUid(), BuildSettings.GameVersion, GetDeviceDesc(), "", GetParamsDictionary());
		}
	}
	
	
		
	/// <summary>
	/// A null parameters argument means only the shared base fields are sent. That dictionary is
	/// still built when the component is missing, and the event is then dropped.
	/// </summary>
	public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		if (parameters == null)
		{
			parameters = GetParamsDictionary();
		}
		
		if (m_anaytics)
		{
			m_anaytics.track(eventName, parameters);
		}
	}
	
	public void LogPurchaseStarted(string productID, string price, int gemsPurchased = 0, string source = null, Dictionary<string, string> parameters = null)
	{
		LogPurchase("Started", productID, price, gemsPurchased, source, parameters);
	}

	public void LogPurchaseConfirmed(string productID, string price, int gemsPurchased = 0, string source = null, Dictionary<string, string> parameters = null)
	{
		LogPurchase("Confirmed", productID, price, gemsPurchased, source, parameters);
	}
	
	public void LogPurchaseCancelled(string productID, string price, int gemsPurchased = 0, string source = null, Dictionary<string, string> parameters = null)
	{
		LogPurchase("Cancelled", productID, price, gemsPurchased, source, parameters);
	}
	
	/// <summary>
	/// Sends one purchase report and, when the action is "Confirmed", a second RealMoneySpent
	/// event. Nothing is sent, and no dictionary is built, while the component is missing.
	/// </summary>
	public void LogPurchase(string action, string productID, string price, int gemsPurchased = 0, string source = null, Dictionary<string, string> parameters = null)
	{
		if (!m_anaytics)
		{
			return;
		}

		if (parameters == null)
		{
			parameters = GetParamsDictionary();
		}
		
		// A null or empty product id is sent as the literal text "null".
		if (string.IsNullOrEmpty(productID))
		{
			productID = "null";
		}
		parameters.Add("ProductID", productID);
		
		string currency = Locale.GetCurrency();
		// The price text becomes a float through MathUtils.ExtractFloat, with 0.0f as its second
		// argument.
		float cost = MathUtils.ExtractFloat(price, 0.0f);

		// Only a positive gem count is reported as a "Gems" item with that quantity; a count of
		// zero or less sends no item name and a quantity of 0.
		if (gemsPurchased > 0)
		{
			m_anaytics.purchase(action, m_purchaseProvider, "Gems", gemsPurchased, currency, cost, source, parameters);
		}
		else
		{
			m_anaytics.purchase(action, m_purchaseProvider, null, 0.0f, currency, cost, source, parameters);
		}
		
		// When an actual purchase is made, log a track event for easier analytics
		if (action == "Confirmed")
		{
			// A missing price is sent as the literal "null" in the Price field.
			if (string.IsNullOrEmpty(price))
			{
				price = "null";
			}
			
			// This refills the shared dictionary, so ProductID is added again to the cleared set
			// along with currency, parsed cost and raw price.
			parameters = GetParamsDictionary();
			parameters.Add("ProductID", productID);
			parameters.Add("Currency", currency);
			parameters.Add("Cost", cost.ToString());
			parameters.Add("Price", price);
			LogEvent("RealMoneySpent", parameters);
		}
	}
	
	
	
	/// <summary>
	/// Maps a product id, ignoring case, to a fixed price in cents: for example "GEM_PACK_3" gives
	/// 1999, and any unlisted id gives 0.
	/// </summary>
	int GetProductPriceInCents(string product_id)
	{
		switch (product_id.ToLower())
		{
			case "gem_pack_1" : 			return 499;
			case "gem_pack_2" : 			return 999;
			case "gem_pack_3" : 			return 1999;
			case "gem_pack_4" : 			return 3499;
			case "gem_pack_5" : 			return 4999;
			case "gem_pack_6" : 			return 9999;
			case "monthly_subscription_1" : return 499;
		}

		return 0;
	}
	
    /// <summary>
    /// Editor runs report the Unity version in place of a device model.
    /// </summary>
    public static string GetDeviceDesc()
	{
		if (Application.isEditor)
		{
			return "Unity Editor " + Application.unityVersion;
		}
        
		return SystemInfo.deviceModel;
    }
	
	
    /// <summary>
    /// Returns null until a tracker's Start has run.
    /// </summary>
    public static AnalyticsTracker Instance()
    {
        return AnalyticsTracker.g_instance;
    }
}
