// Does the engine's part for the start: builds the start scene, runs the loop until MainMenuScene has loaded
// and prints the log.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static MyLevelLoader Loader()
    {
        var go = new GameObject("LevelLoader");
        go.SetActive(false);
        var loader = go.AddComponent<MyLevelLoader>();
        loader.loadingPanel = new GameObject("LoadingPanel");
        loader.loadingPanel.SetActive(false);
        loader.loadingBar = new GameObject("LoadingBar").AddComponent<UIProgressBar>();
        go.SetActive(true);
        return loader;
    }

    static void Main()
    {
        Engine.echo = true;
        Engine.sceneBuilder = scene => Loader();
        Loader();
        new GameObject("StartScene").AddComponent<StartSceneScript>();
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenuScene");
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
    }
}
