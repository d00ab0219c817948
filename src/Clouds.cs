/*
 * Scrolls a sprite's lower-left pixel left by scroll_speed per second, tracking the float position
 * in _real from the sprite's start value.
 */
using UnityEngine;

[System.Serializable]
public class Clouds : MonoBehaviour {

	public Sprite sprite;

	public Vector2 _real = new Vector2(0, 0);
	public int scroll_speed = 1;

	public virtual void Start () {
		_real = this.sprite.lowerLeftPixel;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		_real.x = _real.x - Time.deltaTime * scroll_speed;
		
		this.sprite.SetLowerLeftPixel(new Vector2(_real.x, _real.y));
		
	}
}
