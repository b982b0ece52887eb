// Shared set-up for the tests: a fresh engine, a PlayerPrefs folder of the tests' own, and the objects a scene
// would hold, built as the engine would load them (inactive, filled in, then activated).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase
{
    static TestBase()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "playerprefs-tests-" + Environment.ProcessId));
    }

    protected TestBase()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameLocalization.cgl = -1;
        DebugScript.enableTestBtn = false;
        AICControllerBase.cDef = 1;
        MyLevelLoader.s = null;
        MyLevelLoader.comixLevelGarage = false;
        MyLevelLoader.comixLevel = 0;
        UM_InAppPurchaseManager.Client.SetPaidForTest(false);
    }

    /// <summary>An inactive object, to be filled in and then activated.</summary>
    internal static GameObject Obj(string name, GameObject parent = null, bool active = false)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    internal static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    internal static UILabel Label(string name = "Label", GameObject parent = null) { return Add<UILabel>(name, parent); }

    internal static UIButton Button(string name, GameObject parent = null)
    {
        UIButton b = Add<UIButton>(name, parent);
        Label("Label", b.gameObject);
        return b;
    }

    internal static void Click(Component c) { c.gameObject.SendMessage("OnClick"); }
    internal static void Click(GameObject go) { go.SendMessage("OnClick"); }

    /// <summary>The loader every scene holds; it takes the time scale back to 1.</summary>
    internal static MyLevelLoader Loader()
    {
        GameObject go = Obj("LevelLoader");
        var loader = go.AddComponent<MyLevelLoader>();
        loader.loadingPanel = Obj("LoadingPanel");
        loader.loadingBar = Add<UIProgressBar>("LoadingBar");
        go.SetActive(true);
        return loader;
    }

    internal static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    /// <summary>Runs the loop until the scene has loaded.</summary>
    internal static void LoadsScene(string name)
    {
        Assert.True(Engine.RunUntil(() => Scene == name), "expected " + name + ", at " + Scene);
    }
}
