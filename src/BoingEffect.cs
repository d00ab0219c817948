/*
 * Plays a squash-and-stretch wobble on a sprite: Boing starts it, and Update widens x and shrinks
 * y by the same sine offset each frame.
 */
using UnityEngine;

[System.Serializable]
public class BoingEffect : MonoBehaviour {

	private float Timer;
	public GameObject Sprite;
	public float Wychylenie;
	public float Zmiana = 1;
	public bool doTheBoing;
	private float StartWychylenie;

	// Use this for initialization
	public virtual void Start ()
	{
		StartWychylenie = Wychylenie;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		if (doTheBoing)
		{
			Timer += Time.deltaTime * Zmiana;
			
			float Scale;
			
			Scale = Mathf.Sin(Timer) * Wychylenie;
			
			// The amplitude drops by one per second, which also sets the duration; at zero it is
			// restored and the scale returns to 1 by 1.
			Wychylenie -= Time.deltaTime;
			
			if (Wychylenie <= 0)
			{
				Wychylenie = StartWychylenie;
				doTheBoing = false;
				
				Scale = 0;
			}
			Vector3 vec = Sprite.transform.localScale;
			vec.x = 1 + Scale;
			Sprite.transform.localScale = vec;
			
			vec = Sprite.transform.localScale;
			vec.y = 1 - Scale;
			Sprite.transform.localScale = vec;		
		}
	}

	public virtual void Boing ()
	{
		doTheBoing = true;
		Timer = 0;
	}
}
