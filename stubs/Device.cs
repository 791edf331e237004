// Stand-in for the device plug-ins: not rebuilt. RAM, account name and currency come from this
// machine; the copy cannot be verified here, so AntiPiracy reports a pirate copy; there is no
// sound device, so AudioManager2D only logs and hands out source ids.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Device
{
    public static int GetTotalRAM()
    {
        foreach (string line in File.Exists("/proc/meminfo") ? File.ReadAllLines("/proc/meminfo") : new string[0])
        {
            if (line.StartsWith("MemTotal:")) return (int)(long.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
        }
        return 0;
    }

    public static string GetAccountName() => Environment.UserName;
}

public static class Locale
{
    public static string GetCurrency() => RegionInfo.CurrentRegion.ISOCurrencySymbol;
}

public static class AntiPiracy
{
    public static bool IsPirateCopy() => true;
}

public class AudioManager2D
{
    static AudioManager2D g_instance;
    int m_lastSource;

    public static AudioManager2D Instance()
    {
        if (g_instance == null) g_instance = new AudioManager2D();
        return g_instance;
    }

    public int CreateSource(string trackID, Transform parent = null, bool loop = false)
    {
        Debug.Log("No sound device: " + trackID + " not played");
        return ++m_lastSource;
    }

    public bool IsSourcePlaying(int source) => false;
}
