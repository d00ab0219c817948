/*
 * Turns mouse-button input into per-button states by raycasting from the main camera and tracking
 * the collider hit when the button went down. The shared tracking state updates at most once per
 * timeSinceLevelLoad value, so many buttons can query it in one frame. Each caller then gets
 * PRESSED, RELEASED, ABORTED or UNTOUCHED for its own object.
 */
using UnityEngine;

[System.Serializable]
public class ButtonUtil : MonoBehaviour {

	public static int BUTTON_UNTOUCHED	= 0;
	public static int BUTTON_PRESSED	= 1;
	public static int BUTTON_ABORTED	= 2;
	public static int BUTTON_RELEASED	= 3;
	
	private static int trackedObjInstanceID = INVALID_INSTANCE_ID;
	private const int INVALID_INSTANCE_ID = -1;
	private static bool trackedObjIsHit = false;
	private static bool trackedObjWasHit = false;
	private static float lastTime = 0;

	public static int State(GameObject buttonColliderObj)
	{
		if(Time.timeSinceLevelLoad != lastTime){
			if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) {
				trackedObjInstanceID = INVALID_INSTANCE_ID;
				trackedObjIsHit = false;
				trackedObjWasHit = false;
			} else {
				int hitInstanceID = INVALID_INSTANCE_ID;
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){	
					hitInstanceID = hit.collider.gameObject.GetInstanceID();
				}
				// Keeping the previous hit flag lets a drag off the button read as ABORTED and a
				// drag back on read as PRESSED.
				trackedObjWasHit = trackedObjIsHit;
				if (Input.GetMouseButtonDown(0)) {
					trackedObjInstanceID = hitInstanceID;
					trackedObjIsHit = true;
				} else {
					trackedObjIsHit = (hitInstanceID == trackedObjInstanceID);
				}					
			}		
			lastTime = Time.timeSinceLevelLoad;
		}
		
		int retVal = ButtonUtil.BUTTON_UNTOUCHED;
		// While the debug menu is active, every button reads as untouched, but tracking still
		// updates.
		if (!GameDebugMenu.IsDebugMenuActive())
		{
			int thisInstanceID = buttonColliderObj.GetInstanceID();
			if (Input.GetMouseButtonDown(0)) {
				if (thisInstanceID == trackedObjInstanceID) {
					retVal = ButtonUtil.BUTTON_PRESSED;
				}
			} else if (Input.GetMouseButtonUp(0)) {
				if (thisInstanceID == trackedObjInstanceID) {
					if (trackedObjIsHit) {
						retVal = ButtonUtil.BUTTON_RELEASED;
					} else if (trackedObjWasHit) {
						retVal = ButtonUtil.BUTTON_ABORTED;
					}
				}
			} else if (Input.GetMouseButton(0)) {
				if ((thisInstanceID == trackedObjInstanceID)&&(trackedObjIsHit != trackedObjWasHit)) {
					if (trackedObjIsHit) {
						retVal = ButtonUtil.BUTTON_PRESSED;
					} else {
						retVal = ButtonUtil.BUTTON_ABORTED;
					}
				}
			} 
		}
		return retVal;
	}	
}
