/*
 * Finds the closest UIDataDictionary up the hierarchy in Start and pushes it to this object's
 * OnDataDictionaryUpdated receivers, again on every later re-enable.
 */
using UnityEngine;

public class DD_UpdateDictionaryOnEnable : MonoBehaviour
{
    UIDataDictionary m_dictionary;

    void Start()
    {
        m_dictionary = GameObjectUtils.FindComponentInParents(transform, typeof(UIDataDictionary)) as UIDataDictionary;
        gameObject.SendMessage("OnDataDictionaryUpdated", m_dictionary);
    }

    void OnEnable()
    {
        // The first OnEnable runs before Start, while nothing is cached yet, so Start sends that
        // first update itself.
        if (m_dictionary != null)
        {
            gameObject.SendMessage("OnDataDictionaryUpdated", m_dictionary);
        }
    }
}
