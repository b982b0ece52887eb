using UnityEngine;

public class TruckWheel : MonoBehaviour {
	public Transform wTransform;
	private Transform myTransform;


	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
			// Copies only world rotation every frame; wTransform must be assigned beforehand.
			myTransform.rotation = wTransform.rotation;
	}
}
