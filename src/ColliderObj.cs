/*
 * Drives a floating pickup that bobs vertically around its start position. The first trigger entry
 * by anything other than its bubble's collider counts the pickup once, adds to the shared counters
 * and the scene multiplier, and queues the pop sound and animation for the next Update. Pickups
 * with a multiplier above one also show a boinging multiplier badge, and three of them in a row
 * complete an achievement.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ColliderObj : MonoBehaviour {
	
	public int ScoreMultiplier = 1;
	private GameObject[] tofus;
	
	private int allTofus;
	private float myYPosition;
	private float myXPosition;

	public float particleDuration = 2.0f;
	private bool counted;
	private float TofuTimer;
	
	public GameObject Bubble;
	public SphereCollider BubbleCollider;
	
	public AudioClip theClip;
	public AudioClip BonusSound;
	
	private  bool start;
	public float theVolume = 1;
	public PackedSprite Packed;
	public PackedSprite Xx;	

	private BoingEffect XxBoing;
	
	private  g_TargetNumber targetNumber;
	
	public virtual void Start()
	{		
		GameObject scriptHolder = GameObject.Find("g_TargetNumber");
		targetNumber	= scriptHolder.GetComponent<g_TargetNumber>();			
		
		if (Bubble != null) BubbleCollider = Bubble.GetComponent<SphereCollider>();
		
		if(Xx != null) XxBoing = Xx.GetComponent<BoingEffect>();
		
		start = false;
		counted = false;
		
		Vector3 angles = gameObject.transform.eulerAngles;
		angles.y = 0;
		gameObject.transform.eulerAngles = angles;
		
		if (ScoreMultiplier == 2) {
			Xx.gameObject.active = false;
		}
		
		myXPosition = transform.position.x;
    	myYPosition = transform.position.y;
		
		// Seeds the bob phase from the position, so neighbouring pickups do not bob in step.
		TofuTimer = transform.position.y + (transform.position.x * transform.position.y);
		Packed.StopAnim();
		Packed.PlayAnim("0");
	}	
	
	
	public virtual void FixedUpdate()
	{
	// Multiplier-2 pickups bob at half the rate of plain ones.
	if (ScoreMultiplier == 2)
		TofuTimer += Time.smoothDeltaTime * 2;
	else
		TofuTimer += Time.smoothDeltaTime * 4;

	Vector3 vec = transform.position;
	vec.x = myXPosition;
	transform.position = vec;
	
	vec = transform.position;
	vec.y = myYPosition + Mathf.Sin(TofuTimer) * 0.3f;
	transform.position = vec;	
	
	
	}
	public virtual void Update()
	{
		if (start)
		{
            // Only plain pickups get a random whole-degree z rotation from 0 up to 180 before the
            // pop animation.
            var rot = Quaternion.identity; 
            rot.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 180)); 
            if (ScoreMultiplier != 2) {
	            Vector3 angles = Packed.gameObject.transform.eulerAngles;
	            angles.z = rot.eulerAngles.z;
	            Packed.gameObject.transform.eulerAngles = angles;	
			} 
				
		SoundManager.PlayOnce(theClip, theVolume, SceneManager.instance.m_Pitch);
		Packed.StopAnim();
		Packed.PlayAnim("1");
		start = false;
		}
	}

	public virtual void OnTriggerEnter ( Collider other ) 
	{
		if(!counted)	
		{	
			if (Bubble == null || other != BubbleCollider) 
			{
				// The sound and animation wait for Update through the start flag, and counted
				// stops a second entry from scoring again.
				start = true;
				counted = true;
				
				
				targetNumber.LocalTofuCounter++;
				// Points use the multiplier from before this pickup applies its own: with a scene
				// multiplier of 2, a multiplier-2 pickup adds 4, then the multiplier becomes 4.
				targetNumber.MultiTofuCounter += ScoreMultiplier * SceneManager.instance.localMultiplier;
				SceneManager.instance.localMultiplier *= ScoreMultiplier;
				SceneManager.instance.Multi();
				
				if (ScoreMultiplier > 1) {
					targetNumber.LocalFatTofuCounter++;
					Xx.gameObject.active = true;
					Xx.StopAnim();
					Xx.PlayAnim("" + SceneManager.instance.localMultiplier);
					XxBoing.Boing();
				
					targetNumber.Fat3Counter++;
					if (targetNumber.Fat3Counter == 3) 
					{
						if (AchievementsManager.instance) 
							AchievementsManager.instance.SetAchievementCompleted(5);
					}
				} else {
					
					targetNumber.Fat3Counter = 0; //they must be consecutive
									
				}								
			}	
		}	
	}
	

}
