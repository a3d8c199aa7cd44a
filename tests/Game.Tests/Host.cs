using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part in tests: builds objects as a scene would hold them and plays input.</summary>
public static class Host
{
    public const float Dt = 1 / 60f;

    /// <summary>A new object, inactive when it has no parent so its fields can be set before it wakes.</summary>
    public static GameObject New(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) {tag = tag};
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    public static Text NewText(string name, GameObject parent = null)
    {
        return New(name, parent).With<Text>();
    }

    public static GameObject[] NewObjects(string name, int count, GameObject parent)
    {
        var objects = new GameObject[count];
        for (var i = 0; i < count; i++)
        {
            objects[i] = New(name + i, parent);
            objects[i].SetActive(false);
        }
        return objects;
    }

    /// <summary>The main camera, orthographic, 5 units half-height, looking at the origin.</summary>
    public static Camera NewMainCamera()
    {
        var go = New("Main Camera", null, "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        var camera = go.With<Camera>();
        go.SetActive(true);
        return camera;
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++) EngineLoop.Frame(Dt);
    }

    /// <summary>A finger down at a screen point for one frame, then lifted.</summary>
    public static void Tap(Vector2 screenPoint)
    {
        Input.SetTouch(screenPoint, TouchPhase.Began);
        EngineLoop.Frame(Dt);
        Input.SetTouch(screenPoint, TouchPhase.Ended);
        EngineLoop.Frame(Dt);
        Input.SetTouches();
    }

    /// <summary>Sends what physics would: the ball entering a trigger.</summary>
    public static void Enter(Component trigger, GameObject other)
    {
        trigger.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }
}
