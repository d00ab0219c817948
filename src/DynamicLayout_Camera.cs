/*
 * Keeps an orthographic camera's vertical view size matched to the screen aspect ratio, relative
 * to a 3:2 design. It can also let the player drag the view up and down inside a box collider.
 * Awake records the starting size and height, and every later resize is computed from those
 * values. Update repeats the resize each frame when Dynamic is set or in the editor.
 * DynamicLayout_ScreenElement reads GetVertReposition to shift its elements by the same trim.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DynamicLayout_Camera : MonoBehaviour {
	public bool Dynamic = false;
	public bool TrimFromTopOffScreenOnly = false;
	/// <summary>
	/// The world-space vertical extent of this box limits drag scrolling; when it is null,
	/// scrolling is off.
	/// </summary>
	public BoxCollider ScrollBackgroundObject;

	/// <summary>
	/// These are static, so every instance shares the ratios; at a 3:2 aspect the original ortho
	/// size is kept unchanged.
	/// </summary>
	[NonSerializedAttribute()]
	public static float BaseAspectRatioNumerator = 3;
	[NonSerializedAttribute()]
	public static float BaseAspectRatioDenominator = 2;
	[NonSerializedAttribute()]
	public static float MaxAspectRatioNumerator = 4;
	[NonSerializedAttribute()]
	public static float MaxAspectRatioDenominator = 3;
	private float OriginalOrthoSize;
	private float OriginalYPosition;
	private float vertChange;
	private float trimAmount;
	private bool isScrolling = false;
	private float lastScrollY;
	
	//query vert distance by which the view was translated to fit the center
	public virtual float GetVertChange() { return vertChange;}
	//query vert distance by which the view was translated to repostion extra space from the top
	public virtual float GetVertReposition() { return trimAmount;}

	public virtual void Awake()
	{
		// These are stored before the first resize so that UpdateOrthoSize always scales from them
		// and repeated calls do not compound.
		OriginalOrthoSize = camera.orthographicSize;
		OriginalYPosition = camera.transform.position.y;
		
		if (!camera.orthographic) {
			Debug.LogError("Camera is not orhagonal, Dynamic Layout modifications will not work");
		} else {
			UpdateOrthoSize();
		}
	}
	
	public virtual void Update() 
	{
		if(Dynamic || Application.isEditor)
			UpdateOrthoSize();

		if(ScrollBackgroundObject != null)
		{
			if(ButtonUtil.State(ScrollBackgroundObject.gameObject) == ButtonUtil.BUTTON_PRESSED)
			{
				isScrolling = true;
				lastScrollY = camera.ScreenToWorldPoint(Input.mousePosition).y;
			}
			else if(ButtonUtil.State(ScrollBackgroundObject.gameObject) == ButtonUtil.BUTTON_RELEASED || ButtonUtil.State(ScrollBackgroundObject.gameObject) == ButtonUtil.BUTTON_ABORTED)
			{
				isScrolling = false;
			}
			else if(isScrolling)
			{
				float currentY = camera.ScreenToWorldPoint(Input.mousePosition).y;
				float scrollDelta =  currentY - lastScrollY;
				// The camera moves opposite to the pointer, so the content appears to follow the
				// drag.
				float desiredY = camera.transform.position.y - scrollDelta;

				camera.transform.position = new Vector3(camera.transform.position.x, desiredY, camera.transform.position.z);

				float topCameraLimit = ScrollBackgroundObject.gameObject.transform.position.y + ScrollBackgroundObject.center.y + ScrollBackgroundObject.size.y / 2f;
				float bottomCameraLimit = ScrollBackgroundObject.gameObject.transform.position.y + ScrollBackgroundObject.center.y - ScrollBackgroundObject.size.y / 2f;
				// The top clamp runs before the bottom one, so if the box is shorter than the
				// view, the bottom limit wins.
				if(camera.transform.position.y + camera.orthographicSize > topCameraLimit)
				{
					float nudge = topCameraLimit - camera.orthographicSize;
					camera.transform.position = new Vector3(camera.transform.position.x, nudge, camera.transform.position.z);
				}
				if(camera.transform.position.y - camera.orthographicSize < bottomCameraLimit)
				{
					float nudge = bottomCameraLimit + camera.orthographicSize;
					camera.transform.position = new Vector3(camera.transform.position.x, nudge, camera.transform.position.z);
				}

				// The pointer is sampled again after the move because the same screen point maps
				// to a new world y once the camera has shifted; if the pointer then stays still,
				// the next delta is zero.
				lastScrollY = camera.ScreenToWorldPoint(Input.mousePosition).y;
			}
		}
		
	}
	public virtual void UpdateOrthoSize()
	{
		// The new size is original × 1.5 / aspect. With an original of 10, a 3:2 screen keeps 10,
		// a 4:3 screen (1.333) gets 11.25 with vertChange 1.25, and a 16:9 screen gets about 8.44.
		camera.orthographicSize = OriginalOrthoSize * (1 / camera.aspect / (BaseAspectRatioDenominator/BaseAspectRatioNumerator));
		vertChange = camera.orthographicSize - OriginalOrthoSize;
		
		if (TrimFromTopOffScreenOnly) {
			// trimmedSize is the 4:3 size, 11.25 for an original of 10. Moving down by trimAmount
			// pins the view's bottom edge at OriginalYPosition − trimmedSize, so narrower screens
			// lose view only at the top; at 3:2, trimAmount is 1.25.
			float trimmedSize = OriginalOrthoSize * (MaxAspectRatioDenominator/MaxAspectRatioNumerator / (BaseAspectRatioDenominator/BaseAspectRatioNumerator));
			trimAmount = trimmedSize - camera.orthographicSize;
			float newY = OriginalYPosition - trimAmount;
			camera.gameObject.transform.position = new Vector3(camera.gameObject.transform.position.x, newY, camera.gameObject.transform.position.z);		
		}		
	}	
}
