/*
 * The UI tree is built inactive and switched on only once every screen and component is in place.
 * Each Step then advances one 0.1 s frame and prints the current screen's name. The map part
 * serialises a Data message with protobuf-net's Serializer and prints what comes back from the
 * same file.
 */
using System;
using System.IO;
using ProtoBuf;
using UnityEngine;
using vector_data;

// Does Unity's part for a small front-end scene, clicks through it, then writes a map vector
// file to the path given on the command line and reads it back.
public static class Program
{
    public static void Main(string[] args)
    {
        GameObject ui = new GameObject("UI");
        // Keeping the root inactive defers every component's Awake until the whole tree is
        // switched on below.
        ui.SetActive(false);
        ui.AddComponent<FEScreenManager>();
        ui.AddComponent<FEScreenManagerInput>();
        GameObject main = MakeScreen(ui, "MainMenu");
        MakeChild(main, "OptionsButton").AddComponent<PushScreenOnClick>().m_screenName = "Options";
        GameObject options = MakeScreen(ui, "Options");
        options.AddComponent<PopScreenOnBackButton>();
        Animation slide = options.AddComponent<Animation>();
        // Gives the TransitionIn clip 0.3 s, the same length as the Engine.Frame(0.3f) calls that
        // follow.
        slide["TransitionIn"].length = 0.3f;
        options.AddComponent<FEScreenTransition>();
        MakeChild(options, "CreditsButton").AddComponent<PushScreenOnClick>().m_screenName = "Credits";
        GameObject credits = MakeScreen(ui, "Credits");
        MakeChild(credits, "HomeButton").AddComponent<ReturnToScreenOnClick>().m_screenName = "MainMenu";
        ui.SetActive(true);

        FEScreenManager.Instance().PushScreen("MainMenu");
        Step("start");
        Click(main, "OptionsButton");
        // This click comes only one 0.1 s frame after Options was entered, well inside its 0.3 s
        // TransitionIn clip.
        Click(options, "CreditsButton");
        Step("a click while Options slides in");
        // Lets the transition run out before the same button is clicked again.
        Engine.Frame(0.3f);
        Click(options, "CreditsButton");
        Click(credits, "HomeButton");
        Click(main, "OptionsButton");
        Engine.Frame(0.3f);
        // Of the three screens, only Options carries PopScreenOnBackButton.
        Input.PressKey(KeyCode.Escape);
        Step("Escape");

        // With no argument, the file goes to map.vectors in the working directory.
        string path = args.Length > 0 ? args[0] : "map.vectors";
        WriteMap(path);
        ReadMap(path);
    }

    static GameObject MakeChild(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static GameObject MakeScreen(GameObject ui, string name)
    {
        GameObject screen = MakeChild(ui, name);
        screen.AddComponent<FEScreen>();
        // Each screen is created inactive, so none shows until something activates it.
        screen.SetActive(false);
        return screen;
    }

    static void Click(GameObject screen, string button)
    {
        // FindChild looks only at direct children and throws on a missing name.
        // DontRequireReceiver keeps a button without an OnClick handler from logging an error.
        screen.transform.FindChild(button).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Step("click on " + button);
    }

    static void Step(string what)
    {
        Engine.Frame(0.1f);
        // GetCurrentScreen must not return null here, because its name is read without a check.
        Console.WriteLine(what + ": at " + FEScreenManager.Instance().GetCurrentScreen().name);
    }

    static void WriteMap(string path)
    {
        // Both nodes lie inside this bounding box of 0.02 degrees each way, and way 7 joins node 1
        // to node 2.
        Data data = new Data { header = new Header { minlat = 51.50, minlon = -0.13, maxlat = 51.52, maxlon = -0.11, biggest_network_id = 1 } };
        data.node_data.Add(new NodeData { m_NetworkID = 1, node_id = 1, loc_lat = 51.505, loc_lon = -0.125 });
        data.node_data.Add(new NodeData { m_NetworkID = 1, node_id = 2, loc_lat = 51.515, loc_lon = -0.115 });
        WayData way = new WayData { way_id = 7 };
        way.interconnected_node_ids.AddRange(new[] { 1, 2 });
        way.tags.Add(new TagData { name = "High Street" });
        data.way_data.Add(way);
        using (FileStream file = File.Create(path))
        {
            Serializer.Serialize(file, data);
        }
        // The size is read after the using block has closed the file, so every written byte is
        // counted.
        Console.WriteLine("wrote " + path + " (" + new FileInfo(path).Length + " bytes)");
    }

    static void ReadMap(string path)
    {
        Data data;
        using (FileStream file = File.OpenRead(path))
        {
            data = Serializer.Deserialize<Data>(file);
        }
        Header h = data.header;
        Console.WriteLine("read bounds " + h.minlat + "," + h.minlon + " to " + h.maxlat + "," + h.maxlon + ", " + data.node_data.Count + " nodes, " + data.way_data.Count + " ways");
        foreach (WayData way in data.way_data)
        {
            // tags[0] throws for a way without tags; the way written above has one.
            Console.WriteLine("way " + way.way_id + " '" + way.tags[0].name + "' valid " + way.validity + ", nodes " + string.Join(" ", way.interconnected_node_ids));
        }
    }
}
