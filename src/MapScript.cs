/*
 * Opens and closes the level map. ShowMap activates LevelMap's first child (cached with its y
 * angle) and this object's first child, then turns every MapSpriteFix to that angle. BtnX hides
 * both, hides PanelMap and unpauses the game.
 */
using UnityEngine;

public class MapScript : MonoBehaviour
{
    GameObject mapCamera;

    public void ShowMap()
    {
        if (!mapCamera)
        {
            mapCamera = GameObject.Find("LevelMap").transform.GetChild(0).gameObject;
            // The map camera's y angle is captured only once, when the camera is first cached.
            r = mapCamera.transform.eulerAngles.y;
        }
        mapCamera.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);

        MapSpriteFix[] mpf = FindObjectsOfType<MapSpriteFix>();
        foreach (MapSpriteFix m in mpf)
        {
            m.FixMapSprite(r);
        }
    }

    float r;
    public void BtnX()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        // Looks up LevelMap again by name rather than using the cached mapCamera.
        GameObject.Find("LevelMap").transform.GetChild(0).gameObject.SetActive(false);
        MyGameMenuBase.HidePanel("PanelMap");
        MyGameMenuBase.PauseGame(false);
    }
}
