/*
 * Caches an amount read from the data dictionary under m_add and, whenever an animation event
 * listed in m_eventIDs arrives, adds it to this object's UILabelNumberTicker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(DD_UpdateDictionaryOnEnable))]
public class DD_UINumberTickerAdd : MonoBehaviour
{
    public List<string> m_eventIDs;
    private UILabelNumberTicker m_ticker;
    private int m_amount;

    public string m_add = string.Empty;

    private void Awake()
    {
        m_ticker = gameObject.GetComponent<UILabelNumberTicker>();
    }

    void OnDataDictionaryUpdated(UIDataDictionary dictionary)
    {
        // The stored value must be a boxed int for this cast; a missing key gives 0.
        m_amount = (int)dictionary.Get(m_add, 0);
    }

    void OnAnimationEvent(string eventID)
    {
        if (m_eventIDs.Contains(eventID) == true)
        {
            m_ticker.Add(m_amount);
        }
    }
}
