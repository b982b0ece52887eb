using UnityEngine;

public class StartSceneScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Only loads the main menu scene, so this scene acts as a pass-through at startup.
        MyLevelLoader.LoadLevel("MainMenuScene");
    }
}
