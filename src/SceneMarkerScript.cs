using UnityEngine;
using UnityEngine.Events;

public class SceneMarkerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The first child spins endlessly, one turn per second.
        LeanTween.rotateY(transform.GetChild(0).gameObject, 359, 1f).loopType = LeanTweenType.clamp;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
