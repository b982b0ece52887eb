/*
 * Connects the player's car to the rest of the game. Awake publishes static references used
 * elsewhere and hands camera anchor transforms to the CameraManager. ShowPricep and HidePricep add
 * and remove the trailer and cargo, and switch the chase camera between its normal and cargo
 * settings. StopCar holds the body still, and FixedUpdate limits upward velocity on every physics
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCar : MonoBehaviour {

    public static PlayerCar playerCar;
    public static GameObject playerCarGo;
    public static RCC_CarControllerV3 rccCarController;
	public  GameObject pricep;
    public List<GameObject> cargoList;
    /// <summary>
    /// Cargo type passed to the last ShowPricep. HidePricep reads it to find what to hide, so
    /// HidePricep needs a ShowPricep before it.
    /// </summary>
    private int cPricep;
    private GameObject c3m;
    [Space(10)]

    public Transform rul;
    public Transform rulModel;
    public Transform rulCamPosition;
    [Space(10)]
    public Transform bumperCamera;
    [Space(10)]
    public GameObject manModel;



    [Header("Camera")]
    public float cameraDistance =8.17f;
    public float cameraHeight = 4.14f;
    public float cameraHeightOffset = 0.75f;
    /// <summary>
    /// Used while the trailer is shown; HidePricep brings back the plain values.
    /// </summary>
    public float cameraDistanceCargo = 8.17f;
    public float cameraHeightCargo = 4.14f;
    public float cameraHeightOffsetCargo = 0.75f;

   public float velocityYReduce = 0.5f;
   Rigidbody rigid;
   Vector3 rigidVelocity;

    // Use this for initialization
    void Awake() {
        playerCar = this;
        playerCarGo = gameObject;
        rccCarController = GetComponent<RCC_CarControllerV3>();
		rigid = GetComponent<Rigidbody> ();
        var cameraManager = FindObjectOfType<CameraManager>();
        cameraManager.rulCameraTransform = rulCamPosition;
        cameraManager.bumperCameraTransform = bumperCamera;
        cameraManager.manModel = manModel;
    }
    // Use this for initialization
    void Start () {
            RCCCarCamera.instance.distance = cameraDistance;
            RCCCarCamera.instance.height = cameraHeight;
            RCCCarCamera.instance.heightOffset = cameraHeightOffset;

            rccCarController.steeringWheelRotateAround = RCC_CarControllerV3.SteeringWheelRotateAround.YAxis;
        Invoke("SetRulModel",0.5f);
    }

    


    public void ShowPricep(int p)
    {

        cPricep = p;
        RCCCarCamera.instance.distance = cameraDistanceCargo;
        RCCCarCamera.instance.height = cameraHeightCargo;
        RCCCarCamera.instance.heightOffset = cameraHeightOffsetCargo;
        pricep.SetActive(true);
        // Types above 3 use the third cargoList slot, which holds a pooled "c3"+p model. Otherwise
        // p picks the slot directly, so p of 2 shows cargoList[1].
        if (p > 3)
        {
            c3m = QuickPool.PoolsManager.Spawn("c3" + p, transform.position, Quaternion.identity);
            var c = cargoList[2].transform;
            c3m.transform.parent = c;
            c3m.transform.localPosition = Vector3.zero;
            c3m.transform.localRotation = Quaternion.identity;
            cargoList[2].SetActive(true);
        }
        else
        {
            cargoList[p - 1].SetActive(true);
        }
    }

    public void HidePricep()
    {
        RCCCarCamera.instance.distance = cameraDistance;
        RCCCarCamera.instance.height = cameraHeight;
        RCCCarCamera.instance.heightOffset = cameraHeightOffset;
        if (cPricep > 3)
        {
            c3m.transform.parent = null;
            QuickPool.PoolsManager.Despawn(c3m);
            cargoList[2].SetActive(false);
        }
        else
        {
            cargoList[cPricep-1].SetActive(false);
        }
        pricep.SetActive(false);
    }

    public void StopCar()
    {
        StartCoroutine("StopPlayer");
    }

    IEnumerator StopPlayer()
    {
        var rigid = rccCarController.GetComponent<Rigidbody>();
        float t = 0;
        // Zeroes the velocity every frame for one second of unscaled time, so it keeps running at
        // any time scale.
        while (t < 1f)
        {
            rigid.velocity = Vector3.zero;
            t += Time.unscaledDeltaTime;
            yield return null;
        }
    }


    public void SetRulModel()
    {
        // Called through Invoke half a second after Start; it moves the wheel model under rul.
        rulModel.parent = rul;
    }

	void FixedUpdate(){
        rigidVelocity = rigid.velocity;
        // Example: with the default 0.5, an upward speed of 2 is replaced by -0.5. Upward speeds
        // at or below 0.5 are left alone.
        if (rigidVelocity.y > velocityYReduce)
        {
            Debug.Log(gameObject.name + rigidVelocity.x + " " + rigidVelocity.y + " " + rigidVelocity.z +" ");
            rigid.velocity = new Vector3(rigidVelocity.x, -velocityYReduce, rigidVelocity.z);

        }

    }

}
