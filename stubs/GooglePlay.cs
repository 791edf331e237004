// Stand-in for the Google Play Games sign-in service: not rebuilt. Sign-in always succeeds, one
// cloud save (db id and hash) is kept in memory, and the achievements and quests UIs only record
// that they were opened.
using System;
using System.Collections;

public class GooglePlayServicesController : UnityEngine.MonoBehaviour
{
    public enum eState { SIGNED_OUT, SIGNED_IN }

    static GooglePlayServicesController g_instance;
    eState m_state = eState.SIGNED_OUT;
    string m_cloudDbId;
    string m_cloudHash;
    public string m_uiShown;

    void Awake() => g_instance = this;
    public static GooglePlayServicesController Instance() => g_instance;
    public eState GetState() => m_state;
    public void SignOut() => m_state = eState.SIGNED_OUT;
    public void ShowAchievementsUI() => m_uiShown = "ACHIEVEMENTS";
    public void ShowQuestsUI() => m_uiShown = "QUESTS";

    public void SignIn(Action<bool, Hashtable> callback)
    {
        m_state = eState.SIGNED_IN;
        callback(true, new Hashtable());
    }

    // With force the player's save replaces the cloud save; the answer holds the cloud save, if any.
    public void SyncSavedGameWithCloud(bool force, Action<bool, Hashtable> callback)
    {
        if (force)
        {
            m_cloudDbId = PlayerData.GetDbID();
            m_cloudHash = m_cloudDbId.GetHashCode().ToString("x");
        }
        Hashtable data = new Hashtable();
        if (m_cloudDbId != null)
        {
            data["dbid"] = m_cloudDbId;
            data["hash"] = m_cloudHash;
        }
        if (callback != null) callback(true, data);
    }
}
