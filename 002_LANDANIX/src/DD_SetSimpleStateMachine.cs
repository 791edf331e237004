/*
 * On each data dictionary update, switches this object's SimpleStateMachine to the state named by
 * the string under m_dataID, or the empty name if missing.
 */
using UnityEngine;

[RequireComponent(typeof(DD_UpdateDictionaryOnEnable))]
public class DD_SetSimpleStateMachine : MonoBehaviour
{
    public string m_dataID = string.Empty;

    private void Awake()
    {
    }

    void OnDataDictionaryUpdated(UIDataDictionary dictionary)
    {
        SimpleStateMachine stateMachine = gameObject.GetComponent<SimpleStateMachine>();
        stateMachine.SetState((string)dictionary.Get(m_dataID, string.Empty));
    }
}
