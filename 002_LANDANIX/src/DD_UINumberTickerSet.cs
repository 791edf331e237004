/*
 * Reads a start and end number from the data dictionary, shows the start at once, and runs the
 * ticker from start to end when a listed animation event fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(DD_UpdateDictionaryOnEnable))]
public class DD_UINumberTickerSet : MonoBehaviour
{
    public List<string> m_eventIDs;
    private UILabelNumberTicker m_ticker;
    private int m_start;
    private int m_end;

    public string m_startNumber = string.Empty;
    public string m_endNumber = string.Empty;

    private void Awake()
    {
        m_ticker = gameObject.GetComponent<UILabelNumberTicker>();
    }

    void OnEnable()
    {
    }

    void OnDataDictionaryUpdated(UIDataDictionary dictionary)
    {
        m_start = (int)dictionary.Get(m_startNumber, 0);
        m_end = (int)dictionary.Get(m_endNumber, 0);
        // With start 100 and end 250 the label shows 100 on update, then Go(100, 250) on the
        // matching event.
        m_ticker.Set(m_start);
    }

    void OnAnimationEvent(string eventID)
    {
        if (m_eventIDs.Contains(eventID) == true)
        {
            m_ticker.Go(m_start, m_end);
        }
    }
}
