/*
 * Shows an on-screen marker for a world location. SetMarker parents this object to the location.
 * StartMarker spawns a copy of gt once the player exists. Update then moves that copy each frame
 * to the location's clamped viewport position and labels it with the distance. The copy is
 * destroyed when this component is disabled.
 */
using UnityEngine;

public class ScreanMarker : MonoBehaviour {
	public	GameObject gt; /*target sign*/
	private	GameObject scrGameObject;
	private	Transform scrTransform;
	private	Transform thisLocation;
	private	float minMV;
	private int d;
	private	float maxMV;
	private	Vector3 ScreenPosition;
	private	float rx;
	private	float ry;
	private	Transform playerTransform;
	private	GUIText dLabel;
	private	Camera thisCamera;
	private	Transform camTransform;
	private	float w;
	private	int h;
	private bool signShown;
	private bool started;
	
	public void SetMarker(Transform location) { 
	
		 if(!gt) return;
		 thisLocation = transform;
		 thisLocation.parent = location;			
		 thisLocation.localPosition = Vector3.zero;
		 // StartMarker keeps rescheduling itself every 0.5 s until PlayerHealth.instance exists.
		 Invoke("StartMarker",0.5f);
	}
	public void StartMarker() { 
		
		var player= PlayerHealth.instance;
		if(!player) {Invoke("StartMarker",0.5f); return;}
		var ar = Screen.width/ (float)Screen.height;
		scrGameObject = Instantiate(gt);
		scrTransform = scrGameObject.transform;
		// Widening x by the aspect ratio keeps the sign proportional; at 16:9, 0.05625 × 1.778 ≈
		// 0.1.
		scrTransform.localScale = new Vector3(0.05625f *ar, 0.1125f, 0.075f);
		thisCamera = Camera.main;
		camTransform = thisCamera.transform;
		dLabel = scrTransform.gameObject.GetComponent<GUIText>();
		
		playerTransform = player.transform;
		minMV = MyGameManager.instance.minMV;
		maxMV=  MyGameManager.instance.maxMV;
		w = thisCamera.pixelWidth;
		h = thisCamera.pixelHeight;	
		rx= thisCamera.pixelRect.x*2;
		ry= thisCamera.pixelRect.y*2;
		ShowSign(true);
		started=true;	
	}
	
	/// <summary>
	/// started is set only at the end of StartMarker, so nothing runs before the fields are assigned.
	/// </summary>
	void Update () { if(!started) return;
		d = (int)Vector3.Distance(playerTransform.position, thisLocation.position);
		
		// Between minMV and maxMV the sign keeps its previous visibility.
		if(d < minMV ) {ShowSign(false);return;}  
		else if( d > maxMV)  ShowSign(true);
		
		ScreenPosition = thisCamera.WorldToScreenPoint(thisLocation.position);
		ScreenPosition.x = ScreenPosition.x / w -rx;
		ScreenPosition.y= ScreenPosition.y / h -ry;
		ScreenPosition.z = scrTransform.position.z;
		ScreenPosition.x = Mathf.Clamp(ScreenPosition.x, 0.1f, 0.9f);
		// The y range becomes 0.225–0.925 after the offset.
		ScreenPosition.y = Mathf.Clamp(ScreenPosition.y, 0.15f, 0.85f)+ 0.075f;
		// A positive dot means the location is behind the camera, so both axes are flipped.
		if (Vector3.Dot(camTransform.forward, camTransform.position - thisLocation.position) > 0) {
			ScreenPosition.x = 1f - ScreenPosition.x;
			ScreenPosition.y = 1f - ScreenPosition.y;
		}		
		scrTransform.position = ScreenPosition;		
	 	dLabel.text= d +" m";			
 
	}
	void OnDisable() { if(scrGameObject) Destroy(scrGameObject); }
	
	void ShowSign(bool show) {
		// Skips redundant SetActive calls.
		if(show==signShown) return;
		scrGameObject.SetActive(show);
		signShown=show; 
	}
}
