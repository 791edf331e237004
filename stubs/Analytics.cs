// Stand-in for the R2 analytics service: not rebuilt. R2Analytics records each call, its name,
// arguments and a copy of its parameters, and logs it; R2Settings holds the app id.
using System.Collections.Generic;
using UnityEngine;

public class R2Analytics : MonoBehaviour
{
    public class Call
    {
        public string name;
        public object[] args;
        public Dictionary<string, string> parameters;
    }

    public List<Call> calls { get; } = new List<Call>();

    void Record(string name, Dictionary<string, string> parameters, params object[] args)
    {
        calls.Add(new Call { name = name, args = args, parameters = parameters == null ? null : new Dictionary<string, string>(parameters) });
        Debug.Log("R2Analytics." + name + "(" + string.Join(", ", args) + ")");
    }

    public void install(string action, int platformId, string deviceId, string referrer, Dictionary<string, string> parameters)
    {
        Record("install", parameters, action, platformId, deviceId, referrer);
    }

    public void session(string action, int platformId, string appUid, string appVersion, string deviceDesc, string extra, Dictionary<string, string> parameters)
    {
        Record("session", parameters, action, platformId, appUid, appVersion, deviceDesc, extra);
    }

    public void track(string eventName, Dictionary<string, string> parameters)
    {
        Record("track", parameters, eventName);
    }

    public void purchase(string action, string provider, string item, float amount, string currency, float cost, string source, Dictionary<string, string> parameters)
    {
        Record("purchase", parameters, action, provider, item, amount, currency, cost, source);
    }
}

public class R2Settings : MonoBehaviour
{
    static R2Settings g_instance;
    public string m_appUid = string.Empty;

    void Awake() => g_instance = this;
    public static R2Settings Instance() => g_instance;
    public string AppUid() => m_appUid;
}
