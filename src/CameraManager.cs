/*
 * Each call to ChangeState cycles the car camera through four modes: the RCC follow camera, an
 * orbit camera with a touch joystick, and two fixed views on rulCameraTransform and
 * bumperCameraTransform. Every mode sets the follow camera, the orbit and the touch pad on or off,
 * and also sets the visibility of manModel. The two fixed views parent the main camera to their
 * anchor. Nothing here assigns the three hidden public fields, so they must be set before
 * ChangeState is called.
 */
using UnityEngine;
public class CameraManager : MonoBehaviour
{
    RCCCarCamera rccCarCamera;
    Transform mainCameraTransform;
    RCCCameraOrbit rccCameraOrbit;
    GameObject myTouchPad;
    //External Cameras
    [HideInInspector]
    public Transform rulCameraTransform;
    [HideInInspector]
    public Transform bumperCameraTransform;
    [HideInInspector]
    public GameObject manModel;

    int cState;
    void Start()
    {
        rccCarCamera = FindObjectOfType<RCCCarCamera>();
        mainCameraTransform = rccCarCamera.transform;
        rccCameraOrbit = rccCarCamera.GetComponent<RCCCameraOrbit>();
        // The joystick is picked by its position as child 3 of the canvas, so reordering the
        // canvas children changes which object is toggled.
        myTouchPad = GameObject.Find("EasyTouchControlsCanvas").transform.GetChild(3).gameObject;//DynamicJoystick
    }

    public void ChangeState()
    {
        cState++;
        // The state wraps after 3, so from the start value of 0 the sequence is 1, 2, 3, 0, and
        // then it repeats.
        if (cState > 3)
            cState = 0;

        if (cState == 0)//второе лицо
        {
            rccCameraOrbit.enabled = false;
            // Unparenting is needed when returning from mode 2 or 3, since those modes attach the
            // camera to an anchor on the car.
            mainCameraTransform.parent = null;
            myTouchPad.SetActive(false);
            manModel.SetActive(true);
            rccCarCamera.enabled = true;
        }
        if (cState == 1)//первое лицо
        {
            rccCarCamera.enabled = false;
            mainCameraTransform.parent = null;
            manModel.SetActive(true);
            myTouchPad.SetActive(true);
            rccCameraOrbit.enabled = true;
        }
        if (cState == 2)//внешка крановая
        {
            rccCarCamera.enabled = false;
            rccCameraOrbit.enabled = false;
            myTouchPad.SetActive(false);
            mainCameraTransform.parent = rulCameraTransform;
            // Zeroing the local pose snaps the camera exactly onto the anchor.
            mainCameraTransform.localPosition = Vector3.zero;
            mainCameraTransform.localRotation = Quaternion.identity;
            manModel.SetActive(false);
        }
        if (cState == 3)//внешка бампера
        {
            rccCarCamera.enabled = false;
            rccCameraOrbit.enabled = false;
            myTouchPad.SetActive(false);
            mainCameraTransform.parent = bumperCameraTransform;
            mainCameraTransform.localPosition = Vector3.zero;
            mainCameraTransform.localRotation = Quaternion.identity;
            manModel.SetActive(false);
        }
    }
}
