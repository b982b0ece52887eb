using UnityEngine;

public class ShadowScripr : MonoBehaviour {

	Transform pTranfsorm, myTranfsorm;
	// Use this for initialization
	void Start () {
		myTranfsorm = transform;
		pTranfsorm = FindObjectOfType <PlayerHealth> ().gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		myTranfsorm.position = pTranfsorm.position;
		// Copies only the player's yaw, so the shadow stays flat when the vehicle pitches or
		// rolls.
		myTranfsorm.rotation = Quaternion.Euler(0, pTranfsorm.rotation.eulerAngles.y, 0);
	}
}
