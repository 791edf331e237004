// Stand-in for NGUI (the UI plug-in): labels, sprites, sliders, panels and anchors as plain
// holders, button messages and event forwarding as NGUI sends them, and Localization read from
// the Localization text asset. Only the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIPanel : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;

    // Nothing to lay out without a renderer.
    public void ForceUpdate()
    {
    }
}

// Sends functionName, with this button's object, to target (or to this object) on its trigger.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName = "";
    public Trigger trigger = Trigger.OnClick;

    void OnClick() => Send(Trigger.OnClick);
    void OnDoubleClick() => Send(Trigger.OnDoubleClick);
    void OnPress(bool isPressed) => Send(isPressed ? Trigger.OnPress : Trigger.OnRelease);

    void Send(Trigger happened)
    {
        if (!enabled || happened != trigger || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onPress, onDrag, onClick, onDoubleClick;

    void OnPress(bool isPressed) { if (onPress && target != null) target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver); }
    void OnDrag(Vector2 delta) { if (onDrag && target != null) target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); }
    void OnClick() { if (onClick && target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
    void OnDoubleClick() { if (onDoubleClick && target != null) target.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver); }
}

// Values come from the Localization text asset, "key=value" a line; an unknown key is returned as is.
public static class Localization
{
    static Dictionary<string, string> s_values;

    public static string Get(string key, params string[] args)
    {
        if (s_values == null)
        {
            s_values = new Dictionary<string, string>();
            TextAsset asset = Resources.Load("Localization") as TextAsset;
            foreach (string line in asset == null ? new string[0] : asset.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0) s_values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
        string value;
        if (!s_values.TryGetValue(key, out value)) return key;
        return args.Length == 0 ? value : string.Format(value, args);
    }
}
