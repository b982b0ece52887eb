using UnityEngine;

public class ShadowScripr : MonoBehaviour {

	Transform playerTransform, myTransform;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		playerTransform = FindObjectOfType <PlayerHealth> ().gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		myTransform.position = playerTransform.position;
		// Copies only the player's yaw, so the shadow stays flat when the vehicle pitches or
		// rolls.
		myTransform.rotation = Quaternion.Euler(0, playerTransform.rotation.eulerAngles.y, 0);
	}
}
