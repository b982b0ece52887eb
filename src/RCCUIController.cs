/*
 * Produces the same ramped 0..1 button value, but from EventSystem pointer down and up events.
 * Input rises while the pointer is held and falls after release, at sensitivity per second,
 * clamped to 0..1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RCCUIController : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	public float input;

	public bool pressing;

	public float sensitivity = 5f;

	public void OnPointerDown (PointerEventData eventData) {
		pressing = true;
	}

	public void OnPointerUp (PointerEventData eventData) {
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
