/*
 * Clamps the main camera's height between static min and max limits and follows the target's
 * height, but only while a throw is under way with no finger or smoothing active. TrimMinMaxCam
 * narrows both limits by the vertical change from the DynamicLayout_Camera component, so that
 * component must be on the main camera. Start fades the screen in, using RefadeIn when the
 * MoveCamera pref is nonzero.
 */
using UnityEngine;

[System.Serializable]
public class AwakeCamera : MonoBehaviour {

	public GameObject mrU;
	
	private bool isTimerEnd = false;
	private float elapsedTime = 0;

	private static float orig_Min_Cam = 21;
	private static float orig_Max_Cam = 59;
	
	public static float min_Cam = orig_Min_Cam;
	public static float max_Cam = orig_Max_Cam;
	
	/// <summary>
	/// Recomputes from the original 21 and 59 each time, so repeated calls do not compound; a
	/// change of 3 gives limits 24 and 56.
	/// </summary>
	public static void TrimMinMaxCam(){
		
		DynamicLayout_Camera cam;
		cam = Camera.main.gameObject.GetComponent <DynamicLayout_Camera> ();

		min_Cam = orig_Min_Cam + cam.GetVertChange();
		max_Cam = orig_Max_Cam - cam.GetVertChange();
	
		return;

	}
	
	private Transform target;
	private float camPosX;
	private float camPosY;
	
	public virtual void Awake()
	{ 
		target = mrU.transform;
    }	
    
    public virtual void  Start(){
		
		if(PlayerPrefs.GetInt("MoveCamera") == 0){
            GameObject FadeGraph = GameObject.Find("Fade_Graphics");
            FadeInOut FadeGraphic;
            FadeGraphic = FadeGraph.GetComponent<FadeInOut>();
            FadeGraphic.fadeIn();

        }else{
			GameObject FadeGraph = GameObject.Find("Fade_Graphics");
			FadeInOut FadeGraphic;
			FadeGraphic = FadeGraph.GetComponent<FadeInOut>();
			FadeGraphic.RefadeIn();
		}
    }
    // Update is called once per frame
    public virtual void  Update()
	{ 
		if (SceneManager.instance.isThrow && !SceneManager.instance.isFinger && !SceneManager.instance.isSmooth) {
			if (Camera.main.transform.position.y > max_Cam)
			{
				Vector3 vec = Camera.main.transform.position;
				vec.y = max_Cam;
				Camera.main.transform.position = vec;			
			}
			
			if (Camera.main.transform.position.y < min_Cam)
			{
				
				Vector3 vec = Camera.main.transform.position;
				vec.y = min_Cam;
				Camera.main.transform.position = vec	;				
											
			}
			
			//For other followings
			if (Camera.main.transform.position.y < target.position.y) {
				// After the clamps run, the camera moves up onto the target's y but no higher than
				// max_Cam; the mirror case below is floored at min_Cam.
				Vector3 vec = Camera.main.transform.position;
				vec.y = Mathf.Min(target.position.y, max_Cam);
				Camera.main.transform.position = vec;
			}
			
			if (Camera.main.transform.position.y > target.position.y) {
				Vector3 vec = Camera.main.transform.position;
				vec.y = Mathf.Max(target.position.y, min_Cam);
				Camera.main.transform.position = vec	;
			}
		}		
    }
}
