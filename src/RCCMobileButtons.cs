/*
 * Holds the on-screen driving controls; MyCarInput reads the gas, brake, left and right buttons
 * from it.
 */
using UnityEngine;
public class RCCMobileButtons : MonoBehaviour {

    public GameObject gasButton;
    public GameObject brakeButton;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject steeringWheel;
    public GameObject handbrakeButton;
    public GameObject boostButton;
}
