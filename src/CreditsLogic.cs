/*
 * Runs the credits screen. Two text blocks scroll up at 4 units per second from fixed start
 * heights, while three pictures fade in and out in turn on a sine of a timer. The first block
 * passing y 100 completes an achievement. The eye button is read only while the first picture
 * shows, and releasing it hides the eye graphic and completes another achievement; the eye is
 * switched off at start when a stored flag equals 1.
 */
using UnityEngine;

[System.Serializable]
public class CreditsLogic : MonoBehaviour {

	public PackedSprite graph1;	
	public PackedSprite graph2;	
	public PackedSprite graph3;	
	public PackedSprite graphEye;	
	public GameObject credits;
	public GameObject credits_website;
	public GameObject eye;	
	private float Timer;
	private int Index = 1;
	private float Alpha;
	
	private bool CreditsDone = false;
	private bool CreditsWebDone = false;
	
	private RaycastHit hit = new RaycastHit();

	public  GameObject hitObject = null;

    // Use this for initialization
	public virtual void Start ()
	{
		
		if(PlayerPrefs.GetString("Total_Credits_Level") == "menu_menu")
		{
		}
	
		Vector3 pos = credits.transform.position;
		pos.y = -133.0718f;
		credits.transform.position = pos;
		pos = credits_website.transform.position;
		pos.y = -193.6295f;
		credits_website.transform.position = pos;
		
		graph1.SetColor(new Color(0, 0, 0, 0));
		graph2.SetColor(new Color(0, 0, 0, 0));
		graph3.SetColor(new Color(0, 0, 0, 0));
		graphEye.SetColor(new Color(0, 0, 0, 0));

		if(PlayerPrefs.GetInt("lobejrzane2") == 1) {
			eye.active = false;
		}
		
	}

    // Update is called once per frame
	public virtual void Update ()
	{
	  Timer += Time.deltaTime;
	  
	  Alpha = Mathf.Sin(Timer);
	  
	  // At 3.14, about pi, each picture has had one sine half-wave, with alpha rising from 0 to 1
	  // and back; the index then moves on, wrapping from 3 to 1.
	  if (Timer >= 3.14f)
		{ 
		 Index = Index + 1;
		 if(Index > 3)  Index = 1;
		 Timer = 0; 
		}
	  
	  if (Index == 1)
	  	{
			// Each phase zeroes the previous picture, so only one of the three is visible at a
			// time.
			graph3.SetColor(new Color(1, 1, 1, 0));
	  		graph1.SetColor(new Color(1, 1, 1, Alpha));
			graphEye.SetColor(new Color(1, 1, 1, Alpha));
	  	}
	  if (Index == 2)
	  	{
	  		graph1.SetColor(new Color(1, 1, 1, 0));
			graphEye.SetColor(new Color(1, 1, 1, 0));
	  		graph2.SetColor(new Color(1, 1, 1, Alpha));
	  	}
	  if (Index == 3)
	  	{
	  		graph2.SetColor(new Color(1, 1, 1, 0));
	  		graph3.SetColor(new Color(1, 1, 1, Alpha));
	  	}
	  
		
	  
	  	float Speed = 4 * Time.deltaTime;
	  	
	  	if (CreditsDone == false)
		{
			Vector3 pos = credits.transform.position;
			pos.y = credits.transform.position.y + Speed;
			credits.transform.position = pos;
	  		
	  		// The achievement is set once, since CreditsDone stops further movement and checks.
	  		if (credits.transform.position.y > 100)
		  		{
		  		CreditsDone = true;
		  		
		  		if(AchievementsManager.instance != null) {
						AchievementsManager.instance.SetAchievementCompleted(32);
					}
		  		}}
		
	  	if (CreditsWebDone == false)
		{
			Vector3 pos = credits_website.transform.position;
			pos.y = credits_website.transform.position.y + Speed;
			credits_website.transform.position = pos;
	  		
	  		if (credits_website.transform.position.y > 25) CreditsWebDone = true;
		}

		
		if (Index == 1)
		{
			int state = ButtonUtil.State(eye);
			if (state == ButtonUtil.BUTTON_RELEASED) 
			{ 
				graphEye.Hide(true);
				
				if(AchievementsManager.instance != null) {
							AchievementsManager.instance.SetAchievementCompleted(8);
				}
			}
		}
	}	
}
