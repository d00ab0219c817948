/*
 * Each frame writes the same fixed offsets: 20 into the sprite's static frame top-left x, and
 * (100, 0) into the material's main texture offset.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTextureUV : MonoBehaviour {

	public int uvAnimationTileX = 20;
	public PackedSprite sprite;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10.0f;

	// Update is called once per frame
	public virtual void Update () {

		sprite.staticFrameInfo.topLeftOffset.x = 20;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (100, 0));

	}
}
