/*
 * When the nearest UIDataDictionary reports an update, copies the string stored under m_dataID
 * into this object's UILabel, or empties it when the key is missing.
 */
using UnityEngine;

[RequireComponent(typeof(DD_UpdateDictionaryOnEnable))]
public class DD_SetLabel : MonoBehaviour
{
    public string m_dataID = string.Empty;

    private void Awake()
    {
    }

    void OnDataDictionaryUpdated(UIDataDictionary dictionary)
    {
        UILabel label = gameObject.GetComponent<UILabel>();
        label.text = (string)dictionary.Get(m_dataID, string.Empty);
    }
}
