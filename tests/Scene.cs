/*
 * Base for the engine tests: it resets the shared engine, creates objects carrying one component,
 * advances time in fixed steps and compares vectors within a tolerance.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and builds its scene with these.</summary>
public abstract class Scene
{
    /// <summary>
    /// xUnit builds a new instance per test, so every test starts from a reset engine; parallel
    /// runs are disabled because that engine is shared.
    /// </summary>
    protected Scene() { EngineLoop.Reset(); }

    protected static T Add<T>(string name = "go", Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    protected static void Steps(int n, float dt = 0.1f) { for (int i = 0; i < n; i++) EngineLoop.Step(dt); }

    protected static Camera MainCamera(Vector3 position)
    {
        var cam = Add<Camera>("camera");
        cam.tag = "MainCamera";
        cam.transform.position = position;
        return cam;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
