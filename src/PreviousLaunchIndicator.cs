/*
 * Marks where the last launch happened on a level. Set records position and angle in static fields
 * that outlive this object, and Show later places the arrow from them and plays its boing effect.
 */
using UnityEngine;

[System.Serializable]
public class PreviousLaunchIndicator : MonoBehaviour {
	
	public PackedSprite ArrowSprite;
	
	private static float lastPosition = 0;
	private static float lastAngle = 0;
	/// <summary>
	/// Stays -1 until Set is called; HadPreviousLaunch compares it with the loaded level index.
	/// </summary>
	private static int lastLevel = -1;
	
	private BoingEffect arrowBoing;
	
	private bool isShowing;
	
	/// <summary>
	/// Starts as showing so that the Hide call in Start actually hides the arrow.
	/// </summary>
	public PreviousLaunchIndicator(){
		isShowing = true;
	}
	
	public static bool HadPreviousLaunch(){
		return lastLevel == Application.loadedLevel;
	}
	
	public void Show() {
		if(!isShowing) {
			Vector3 position = gameObject.transform.position;
			position.x = lastPosition;
			gameObject.transform.position = position;
			// lastAngle-270+360 equals lastAngle+90; for example, 30 becomes 120 degrees. The y
			// position is left to SetHeight.
			gameObject.transform.eulerAngles = new Vector3(0, 0, lastAngle-270+360);
			ArrowSprite.Hide(false);
			arrowBoing.Boing();
			isShowing = true;
		}
	}
	
	public void Hide() {
		if(isShowing) {
			ArrowSprite.Hide(true);
			isShowing = false;
		}
	}
	
	public void SetHeight(float height) {
		Vector3 position = gameObject.transform.position;
		position.y = height;
		gameObject.transform.position = position;
	}
	
	/// <summary>
	/// Only records the values; the arrow moves on the next Show while hidden.
	/// </summary>
	public void Set(float position, float angle) {
		lastPosition = position;
		lastAngle = angle;
		lastLevel = Application.loadedLevel;
	}
	
	public void Awake() {
		arrowBoing = ArrowSprite.gameObject.GetComponent<BoingEffect>();
	}
	
	// Use this for initialization
	public void Start () {
		Hide();
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
