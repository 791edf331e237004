/*
 * Stores loosely typed values by string key for the widgets beneath this object, and broadcasts
 * OnDataDictionaryUpdated so they can pull what they need. Values are cleared when the screen
 * leaves the screen stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDataDictionary : MonoBehaviour
{
    private Dictionary<string, object> m_dictionary = new Dictionary<string, object>();

    void OnRemoveFromScreenStack()
    {
       m_dictionary.Clear();
    }

    public void Set(string id, object obj)
    {
        // Overwrites any value already stored under the same key.
        m_dictionary[id] = obj;
    }

    public object Get(string id, object defaultVal)
    {
        object retVal;

        if (m_dictionary.TryGetValue(id, out retVal) == false)
        {
            return defaultVal;
        }

        return retVal;
    }

    public void UpdateWidgets()
    {
        // Reaches this object and all of its children, and skips any that have no receiver instead
        // of logging an error.
        BroadcastMessage("OnDataDictionaryUpdated", this, SendMessageOptions.DontRequireReceiver);
    }
}
