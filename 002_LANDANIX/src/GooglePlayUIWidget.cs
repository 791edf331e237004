/*
 * A button that opens the Google Play achievements or quests screen chosen by m_type, and signs
 * the player in first when needed. A click while signed out only starts sign-in; the screen is not
 * opened after it completes. A successful sign-in is followed by a cloud save sync, which may ask
 * the player to relink a different db id, then shows a synced message and links the device
 * account.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class GooglePlayUIWidget : MonoBehaviour 
{
	public enum eUIType
	{
		ACHIEVEMENTS,
		QUESTS
	}

	/// <summary>
	/// Public so each button can choose its screen; also sent as the widget field in verbose click
	/// logs.
	/// </summary>
	public eUIType m_type;
    
    
	/// <summary>
	/// Adds a GooglePlayOnlyWidget to this object when none is there.
	/// </summary>
	private void Awake() 
	{
		// require the GooglePlayOnlyWidget
		if (gameObject.GetComponent<GooglePlayOnlyWidget>() == null) 
		{
			gameObject.AddComponent<GooglePlayOnlyWidget>();
		}
	}

	// Handling GooglePlay button clicks
	private void OnClick() 
	{
		if (!GameTweaks.Instance().GooglePlayServicesEnabled())
		{
			return;
		}

		if (GameTweaks.Instance().m_verboseBiLogs) 
		{		
			Dictionary<string,string> eventParams = AnalyticsTracker.Instance().GetParamsDictionary(); 
			eventParams["current_state"] = GooglePlayServicesController.Instance().GetState().ToString();
			eventParams["widget"] = m_type.ToString();
			AnalyticsTracker.Instance().LogEvent( "google_play_button_pressed", eventParams); 
		}

		// Only a signed-in state opens a screen; any other state starts sign-in instead.
		if (GooglePlayServicesController.Instance().GetState() == GooglePlayServicesController.eState.SIGNED_IN) 
		{
			if (m_type == eUIType.ACHIEVEMENTS)
			{
				GooglePlayServicesController.Instance().ShowAchievementsUI();
			}
			else if (m_type == eUIType.QUESTS)
			{
				GooglePlayServicesController.Instance().ShowQuestsUI();
			}
		}
		else 
		{
			GooglePlayServicesController.Instance().SignIn(OnGooglePlusSignedIn);
		}
	}
	
	private void OnGooglePlusSignedIn(bool success, Hashtable data)
	{
		if (success)
		{
			GooglePlayServicesController.Instance().SyncSavedGameWithCloud(false, OnSyncWithGoogleCloudComplete);
		}
		else
		{
			MessageDialog.Show(Localization.Get ("TEXT_GooglePlay_SignIn_Failed"));
		}
	}
	
	
	private void OnSyncWithGoogleCloudComplete( bool success, Hashtable data  )
	{
		// A successful result holding both dbid and hash is checked against the local db id; every
		// other result takes the else branch below.
		if ( success && data.ContainsKey( "dbid" ) && data.ContainsKey( "hash" ) )
		{
			string gcsDbId = data[ "dbid" ] as string;
			
			// A different db id asks for confirmation, and accepting runs the sync again with true
			// and no callback before the synced message.
			if ( PlayerData.GetDbID() != gcsDbId )
			{
				ConfirmationScreen.ShowDialog(  
					Localization.Get( "TEXT_GooglePlay" ),
					Localization.Get( "TEXT_GooglePlay_RelinkAccount" ),
					delegate()
					{
						GooglePlayServicesController.Instance().SyncSavedGameWithCloud(true, null);
						OnGoogleSyncSuccess();
					} );
			}
			else 
			{
				OnGoogleSyncSuccess();
			}
		}
		else
		{
			OnGoogleSyncSuccess();
		}
	}
	
	private void OnGoogleSyncSuccess()
	{
		MessageDialog.Show(Localization.Get("TEXT_GooglePlay_Synced"));
		
		// LINK GOOGLE ACCOUNT
		string accountName = Device.GetAccountName();
		// Linking needs a non-empty device account name.
		if (!string.IsNullOrEmpty(accountName))
		{
			LinkGoogleAccountLogic logic = new LinkGoogleAccountLogic(accountName);
			logic.Submit(null);
		}	
	}
}
