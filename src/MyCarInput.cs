/*
 * Turns the saved control scheme into static steering x and throttle y, each in -1..1. Scheme 0
 * uses four on-screen buttons, scheme 1 a touch joystick through ETCInput, and scheme 2 gas and
 * brake buttons with tilt steering. Start caches the buttons and switches the menu layout. Any
 * other scheme value leaves x and y unchanged.
 */
using UnityEngine;
public class MyCarInput : MonoBehaviour
{
    int carController;
    public static float x;
    public static float y;
    RCCNGUIController w;
    RCCNGUIController s;
    RCCNGUIController a;
    RCCNGUIController d;
    void Start()
    {
        carController = MyGameSaver.CControls;

        if (carController == 0)
        {
            w = FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>();
            s = FindObjectOfType<RCCMobileButtons>().brakeButton.GetComponent<RCCNGUIController>();
            a = FindObjectOfType<RCCMobileButtons>().leftButton.GetComponent<RCCNGUIController>();
            d = FindObjectOfType<RCCMobileButtons>().rightButton.GetComponent<RCCNGUIController>();
            MyGameMenuBase.myGameMenu.BtnControllerGUI();
        }
        if (carController == 1)
        {
            MyGameMenuBase.myGameMenu.JoyControllerGUI();
        }
        if (carController == 2)
        {
            w = FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>();
            s = FindObjectOfType<RCCMobileButtons>().brakeButton.GetComponent<RCCNGUIController>();
            MyGameMenuBase.myGameMenu.AccControllerGUI();
        }
    }

    void Update()
    {
        if (carController == 0)
        {
            // Holding opposite buttons cancels out, so right 1 minus left 1 gives 0.
            x = Mathf.Clamp((d.input) - (a.input), -1, 1);
            y = Mathf.Clamp((w.input) - (s.input), -1, 1);
        }
        if (carController == 1)
        {
            x = Mathf.Clamp(ETCInput.GetAxis("Horizontal"), -1, 1);
            y = Mathf.Clamp(ETCInput.GetAxis("Vertical"), -1, 1);
        }
        if (carController == 2)
        {
            y = Mathf.Clamp(w.input - s.input,-1,1);
            // Tilt is doubled so that half tilt (0.5) already gives full steering, and the result
            // is clamped.
            x = Mathf.Clamp(Input.acceleration.x * 2, -1, 1);
        }
    }
}
