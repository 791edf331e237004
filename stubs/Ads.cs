// Stand-in for the offerwall ad services (Metaps, GetJar): not rebuilt. Open only records which
// offerwall was opened, and GetJar is not supported on this device.
using UnityEngine;

public static class Offerwall
{
    public enum eType { NONE, METAPS, GETJAR }

    public static eType m_lastOpened = eType.NONE;

    public static void Open(eType type)
    {
        m_lastOpened = type;
        Debug.Log("Offerwall opened: " + type);
    }
}

public class GetJar
{
    static GetJar g_instance;

    public static GetJar Instance()
    {
        if (g_instance == null) g_instance = new GetJar();
        return g_instance;
    }

    public bool IsSupported() => false;
}
