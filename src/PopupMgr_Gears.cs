/*
 * Spins three gear sprites while the process popup is shown, and hides or shows them together with
 * SelrivoSpr, which does not rotate.
 */
using UnityEngine;

[System.Serializable]
public class PopupMgr_Gears : MonoBehaviour {

	public PackedSprite SmallGear;
	public PackedSprite MiddleGear;
	public PackedSprite LargeGear;
	
	public PackedSprite SelrivoSpr;
	
	public float SmallGearSpeed = 100;
	public float MiddleGearSpeed = 100;
	public float LargeGearSpeed = 100;
	
	/// <summary>
	/// Starts true, so the gears turn until the first Show(false).
	/// </summary>
	private bool isShowing = true;
	
	public void Show(bool show) {
		SmallGear.Hide(!show);
		MiddleGear.Hide(!show);
		LargeGear.Hide(!show);
		SelrivoSpr.Hide(!show);
		
		isShowing = show;
	}
	
	// Update is called once per frame
	public void Update () {
		if(isShowing) {
			// The angle comes from level time rather than being added each frame; at speed 100 and
			// 2.5 s it is 250 degrees.
			SmallGear.gameObject.transform.rotation = Quaternion.Euler(0,0,Time.timeSinceLevelLoad*SmallGearSpeed);
			MiddleGear.gameObject.transform.rotation = Quaternion.Euler(0,0,Time.timeSinceLevelLoad*MiddleGearSpeed);
			LargeGear.gameObject.transform.rotation = Quaternion.Euler(0,0,Time.timeSinceLevelLoad*LargeGearSpeed);
		}
	}
}
