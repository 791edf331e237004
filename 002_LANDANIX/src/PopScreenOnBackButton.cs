/*
 * Pops the current screen on a back-button message, unless this object has zero world scale.
 */
using UnityEngine;

public class PopScreenOnBackButton : MonoBehaviour
{
    void OnBackButton()
    {
        if (transform.lossyScale != Vector3.zero)
        {
            FEScreenManager.Instance().PopScreen(string.Empty);
        }
    }
}
