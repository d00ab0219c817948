// All screen elements that needs dynamic layout should have this component attached
// it will automatically determine how to drift from rendering cmaera

using System;
using UnityEngine;

[System.Serializable]
public class DynamicLayout_ScreenElement : MonoBehaviour
{
	public float DriftScalarX = 1;
	public float DriftScalarY = 1;
	public Camera RenderCamera; // if not set we'll use Camera.main
	
	// if true the element will not be sclaled
	public bool Disable = false;
	
	// internal state
	private bool mIsInitialized = false;
	private float mLastAspect;
	private float mLastOrthoSize;
	private Vector3 mOriginalLocalPos;
	private float mOriginalDistFromEdge; // we'll keep element's distance from closest edge of the screen
	private DynamicLayout_Camera dynCam ;

	// Update is called once per frame
	public virtual void Update () 
	{
		if (!mIsInitialized) 
		{	
			// When no camera is assigned, the camera is taken from a child PackedSprite if there
			// is one, and otherwise from Camera.main. If neither is found, initialization is
			// retried every frame.
			if(!RenderCamera)
			{
				// try to set from render setup
				PackedSprite sprite = GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;
				if(sprite != null && sprite.renderCamera != null)
				{
					RenderCamera = sprite.renderCamera;
				}
				else
				{
					RenderCamera = Camera.main;
				}					
			}
			
			// we need Ortho size to be dynamic
			if(RenderCamera)
			{
				mOriginalLocalPos = gameObject.transform.position - RenderCamera.transform.position;

				float vscale = RenderCamera.orthographicSize;
				
				float sign_y = (mOriginalLocalPos.y >= 0) ? 1 : -1;
				// The distance is measured to the edge on the element's own side of the camera
				// centre. An element exactly at the centre is treated as being in the top half.
				mOriginalDistFromEdge = vscale - sign_y * mOriginalLocalPos.y;
				
				dynCam = (RenderCamera.gameObject.GetComponent<DynamicLayout_Camera>());

				mIsInitialized = true;
			}
			else
			{
				Debug.LogError("Failed to iniitialize screen element dynamic layout!");				
			}
		}
		
		if(!Disable && mIsInitialized)
		{
			 // The position is recomputed only when the aspect or size changes. The first pass
			 // always runs, because the cached values start at 0.
			 if (RenderCamera.aspect != mLastAspect ||
				 RenderCamera.orthographicSize != mLastOrthoSize)
			{			
				float vscale = RenderCamera.orthographicSize;
				
				float sign_y = (mOriginalLocalPos.y >= 0) ? 1 : -1;
				float newY = RenderCamera.transform.position.y
							+ sign_y * (vscale - mOriginalDistFromEdge) - (dynCam ? dynCam.GetVertReposition() : 0);
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, newY, gameObject.transform.position.z);
				
				mLastAspect = RenderCamera.aspect;
				mLastOrthoSize = RenderCamera.orthographicSize;
			}
		}
	}
}
