using UnityEngine;

public class RotationScript : MonoBehaviour {

	Transform gameobjectTransform;
	public int rSpeed = 100;

	// Use this for initialization
	void Start () {
		gameobjectTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins around Y at rSpeed degrees per second.
		gameobjectTransform.Rotate(0, rSpeed*Time.deltaTime, 0);
	}
}
