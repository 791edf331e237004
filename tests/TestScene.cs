using System;
using UnityEngine;

namespace Tests;

// Does Unity's part for the tests: a fresh scene, objects as a scene holds them, and frames.
public static class TestScene
{
    public static void Reset()
    {
        Engine.Reset();
    }

    // Components are added in order; under an inactive parent their Awake waits for activation.
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    public static FEScreenManager FrontEnd(params string[] screens) => FrontEnd(null, screens);

    // A front end as a scene holds it: FEScreenManager and FEScreenManagerInput over inactive screens,
    // which setup may fill before the manager wakes.
    public static FEScreenManager FrontEnd(Action<Transform> setup, params string[] screens)
    {
        GameObject ui = new GameObject("UI");
        ui.SetActive(false);
        FEScreenManager manager = ui.AddComponent<FEScreenManager>();
        ui.AddComponent<FEScreenManagerInput>();
        foreach (string name in screens)
        {
            Make(name, ui.transform, typeof(FEScreen)).SetActive(false);
        }
        setup?.Invoke(ui.transform);
        ui.SetActive(true);
        return manager;
    }

    public static GameObject Child(FEScreenManager manager, string screen, string name, params Type[] components)
    {
        return Make(name, manager.FindScreen(screen).transform, components);
    }

    public static void Run(int frames, float deltaTime = 0.1f)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(deltaTime);
        }
    }
}
