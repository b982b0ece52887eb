/*
 * Sets this object's world rotation to yaw a with zero pitch and roll; MapScript passes in the map
 * camera's y angle.
 */
using UnityEngine;

public class MapSpriteFix : MonoBehaviour
{
    public void FixMapSprite(float a)
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, a, 0));
    }
}
