/*
 * Mirrors the button's press state into a public flag other scripts read.
 */
using UnityEngine;

public class BtnFire : MonoBehaviour {
	public		bool 		pressing;

	void 	OnPress(bool isPressed){
		if (isPressed) {
			pressing = true;
		} else {
			pressing = false;
		}
	}
}
