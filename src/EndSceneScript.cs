/*
 * Wires the end screen's three buttons. One opens a store page chosen by platform, one starts a
 * new game and goes to the garage, and the third returns to the main menu.
 */
using UnityEngine;

public class EndSceneScript : MonoBehaviour
{
    public UIButton mgButton;
    public UIButton ngButton;
    public UIButton xButton;

    static EventDelegate.Callback fj;

    void Start()
    {
        mgButton.onClick.Add(new EventDelegate(BtnMoreGames));
        ngButton.onClick.Add(new EventDelegate(BtnNewGames));
        xButton.onClick.Add(new EventDelegate(() => MyLevelLoader.LoadLevel("MainMenuScene")));
    }


    public void BtnMoreGames()
    {
        // Android gets the Play store page; every other platform gets the iTunes page.
        Application.OpenURL(Application.platform == RuntimePlatform.Android ? "https://play.google.com/store/apps/developer?id=Example+Studio" : "https://itunes.apple.com/us/artist/example-studio/id000000000");
    }

    public void BtnNewGames()
    {
        // The saved game is reset before the garage scene starts loading.
        MyGameSaver.NewGame();
        MyLevelLoader.LoadLevel("GarageScene");
    }
}
