/*
 * Turns a held NGUI button into a smooth 0..1 value. OnPress sets pressing, and Update ramps input
 * by sensitivity per second, so at 5 it takes 0.2 s to reach full.
 */
using UnityEngine;
public class RCCNGUIController : MonoBehaviour {

	public float input = 0f;
    [HideInInspector]
	public bool pressing = false;
	public float sensitivity = 5f;

	void Start () {
	
	}

	void OnPress (bool isPressed) {
		
		if (isPressed)
			pressing = true;
		else
			pressing = false;
			
	}
	
	void Update () {
	
		if (pressing)
			input += Time.deltaTime * sensitivity;
		else
			input -= Time.deltaTime * sensitivity;

		if (input < 0f)
			input = 0f;
		if (input > 1f)
			input = 1f;
	
	}

}
