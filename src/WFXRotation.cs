/*
 * Spins this object about its local X axis, accelerating toward rSpeed degrees per second while
 * playing, then slowing at half that rate after StopWFX.
 */
using UnityEngine;

public class WFXRotation : MonoBehaviour {
	Transform myTransform;
	public float rSpeed=500;
	public float speedV=900;
	bool playing;
	float crSpeed;
	
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
	}

	public void PlayWFX() {
		playing = true;
	}
	
	public void StopWFX() {
		playing = false;
	}
		

	// Update is called once per frame
	void Update ()
	{
		if (playing) {
			// Speed can overshoot rSpeed by one frame's increment, for example 900 × 0.02 = 18.
			if (crSpeed<rSpeed){ 
				crSpeed+=Time.deltaTime*speedV;
			}
			
			myTransform.Rotate(crSpeed*Time.deltaTime,0,0);
		}else if (crSpeed>0){
			
			// At half-rate deceleration, slowing from 500 takes about 1.1 seconds (500 / 450).
			crSpeed-=Time.deltaTime*speedV/2;
			myTransform.Rotate(crSpeed*Time.deltaTime,0,0);
		}
		

	}
}
