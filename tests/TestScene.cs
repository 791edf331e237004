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

    public static void Run(int frames, float deltaTime = 0.1f)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(deltaTime);
        }
    }
}
