/*
 * Raises a rigidbody's angular drag once the body has moved slowly for long enough, so a
 * slow-rolling body stops spinning. FixedUpdate times how long speed stays at or below the
 * threshold. Reset puts back the drag read in Start when the body speeds up or on any collision.
 */
using UnityEngine;

[System.Serializable]
public class AngularVelocityDampener : MonoBehaviour {

	private float	MinLinearVelocity	= 8.0f;
	private float	MinTimeAtVelocity	= 2.0f;
	private float	MaxAngularDrag		= 16.0f;
	private bool	DisableDampening;

	private float	initialAngularDrag;
	private float	minVelocityTimer;
	private bool	angularDragIsOn;

	public virtual void Reset ()
	{
		if (angularDragIsOn)
		{
			rigidbody.angularDrag	= initialAngularDrag;
			angularDragIsOn	= false;
		}
	}

	
	public virtual void Start () 
	{
		initialAngularDrag	= rigidbody.angularDrag;
	}
	
	public virtual void FixedUpdate () 
	{
		if (!rigidbody.isKinematic)
		{
			float linearVelocity	= rigidbody.velocity.magnitude;
			if (linearVelocity > MinLinearVelocity)
			{
				Reset ();
				minVelocityTimer	= 0;
			}
			else
			{
				if (!angularDragIsOn)
				{
					minVelocityTimer	+= Time.deltaTime;
					if (minVelocityTimer > MinTimeAtVelocity)
						angularDragIsOn		= true;
				}
				// The added drag grows as speed falls, e.g. at speed 2 with threshold 8 it adds 16
				// × (1 − 0.25) = 12.
				if (angularDragIsOn)
					rigidbody.angularDrag	= initialAngularDrag + MaxAngularDrag * Mathf.Clamp01 (1.0f - linearVelocity / MinLinearVelocity);
			}
		}
	}

	public virtual void OnCollisionEnter ( Collision collision )
	{
		Reset();
	}
}
