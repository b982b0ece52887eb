/*
 * Keeps a single persistent menu-music player. The first instance renames itself "mainMusic1",
 * survives scene loads and subscribes to sceneLoaded; any later copy finds that name and destroys
 * itself. A scene whose name contains "Level_" unsubscribes and destroys the player. Any other
 * scene restarts the menu clip if it has stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMusicScript : MonoBehaviour
{
    public AudioClip mainMenuAudioClip;
    // Use this for initialization
    void Start()
    {
        if (!GameObject.Find("mainMusic1"))
        {
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            // Volume is 0.1 × CMusic, so a CMusic of 5 gives 0.5.
            GetComponent<AudioSource>().volume = 0.1f * MyGameSaver.CMusic;
            GetComponent<AudioSource>().clip = mainMenuAudioClip;
            GetComponent<AudioSource>().Play();
            gameObject.name = "mainMusic1";
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        string sceneName = scene.name;
        if (sceneName.Contains("Level_"))
        {
            // Unsubscribes before destroying, so the static event no longer calls into the
            // destroyed object.
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            Destroy(gameObject);
        }
        else
        {
            AudioSource asource = GetComponent<AudioSource>();
            asource.clip = mainMenuAudioClip;
            if (!asource.isPlaying)
            {
                asource.Play();
            }
        }

    }

    public void RefreshVolume()
    {
        GetComponent<AudioSource>().volume = 0.1f * MyGameSaver.CMusic;
    }
}
