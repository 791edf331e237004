/*
 * Drives a Google Play sign-in toggle: a click signs out when the player is signed in and
 * otherwise starts sign-in, and a successful sign-in triggers a cloud save sync. After the sync
 * the player may be asked to relink when the cloud save carries a different db id; the widget then
 * shows a synced message and links the device account. An optional SimpleStateMachine among the
 * children mirrors the controller's state by its enum name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class GooglePlaySignInWidget : MonoBehaviour 
{
	private SimpleStateMachine m_state;
    
    
	/// <summary>
	/// Makes sure a GooglePlayOnlyWidget sits on the same object before the state machine is looked
	/// up.
	/// </summary>
	private void Awake() 
	{
		// require the GooglePlayOnlyWidget
		if (gameObject.GetComponent<GooglePlayOnlyWidget>() == null) 
		{
			gameObject.AddComponent<GooglePlayOnlyWidget>();
		}

		// find the state machine
		m_state = gameObject.GetComponentInChildren<SimpleStateMachine>();
	}
	
	/// <summary>
	/// Resyncs the shown state each time the widget is enabled; this is skipped when either the
	/// state machine or the controller is absent.
	/// </summary>
	private void OnEnable() 
	{
		if (m_state != null && GooglePlayServicesController.Instance() != null) 
		{
			m_state.SetState(GooglePlayServicesController.Instance().GetState().ToString());
		}
	}
	
	// Handling GooglePlay button clicks
	private void OnClick() 
	{
		if (!GameTweaks.Instance().GooglePlayServicesEnabled())
		{
			return;
		}

 		// Verbose logging adds the current state and a SIGN_IN widget tag to the shared analytics
 		// fields.
 		if (GameTweaks.Instance().m_verboseBiLogs) 
		{		
			Dictionary<string,string> eventParams = AnalyticsTracker.Instance().GetParamsDictionary(); 
			eventParams["current_state"] = GooglePlayServicesController.Instance().GetState().ToString();
			eventParams["widget"] = "SIGN_IN";
			AnalyticsTracker.Instance().LogEvent( "google_play_button_pressed", eventParams); 
		}

		if (GooglePlayServicesController.Instance().GetState() == GooglePlayServicesController.eState.SIGNED_IN) 
		{
			GooglePlayServicesController.Instance().SignOut();
			if (m_state != null) 
			{
				// The state is set directly here, not read back from the controller after signing
				// out.
				m_state.SetState("SIGNED_OUT");
			}
		}
		else 
		{
			GooglePlayServicesController.Instance().SignIn(OnGooglePlusSignedIn);
		}
	}
	
	private void OnGooglePlusSignedIn(bool success, Hashtable data)
	{
		if (m_state != null) 
		{	
			m_state.SetState(GooglePlayServicesController.Instance().GetState().ToString());
		}
		
		if (success)
		{
			// Passes false as the first argument; the relink path below passes true.
			GooglePlayServicesController.Instance().SyncSavedGameWithCloud(false, OnSyncWithGoogleCloudComplete);
		}
		else
		{
			MessageDialog.Show(Localization.Get ("TEXT_GooglePlay_SignIn_Failed"));
		}
	}

	
	private void OnSyncWithGoogleCloudComplete( bool success, Hashtable data  )
	{
		// A successful sync without both dbid and hash (no cloud save yet) goes straight on to the
		// synced message and account link. A failed sync shows neither.
		if ( success && data.ContainsKey( "dbid" ) && data.ContainsKey( "hash" ) )
		{
			string gcsDbId = data[ "dbid" ] as string;

			// A cloud save tied to another db id needs the player's confirmation. If the player
			// accepts, the sync runs again with true and no callback, and then the success message
			// shows.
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
		else if ( success )
		{
			OnGoogleSyncSuccess();
		}
	}
	
	private void OnGoogleSyncSuccess()
	{
		MessageDialog.Show(Localization.Get("TEXT_GooglePlay_Synced"));
		
		// LINK GOOGLE ACCOUNT
		string accountName = Device.GetAccountName();
		// Account linking is skipped when there is no device account name; Submit is given a null
		// argument.
		if (!string.IsNullOrEmpty(accountName))
		{
			LinkGoogleAccountLogic logic = new LinkGoogleAccountLogic(accountName);
			logic.Submit(null);
		}	
	}
}
