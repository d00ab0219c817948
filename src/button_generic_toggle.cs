/*
 * Implements a two-state sprite button that polls ButtonUtil.State each frame, previews the next
 * state's animation while held, and flips isToggled on release. Awake caches the PackedSprite, the
 * optional BoingEffect and the starting local position, so every other method depends on it having
 * run. A change from a tap or from ForceToggle is reported, with the new bool, to the callable set
 * through SetDelegate; SetDisabled clears the toggle without reporting it. Both Show and Update
 * respect isDisabled.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class button_generic_toggle : MonoBehaviour
	{
		public string ButtonUnToggledName;
		
		public string ButtonToggledName;
		
		public string ButtonDisabledName;
		
		/// <summary>
		/// When true, a toggled button ignores taps, so only ForceToggle or SetDisabled can turn it
		/// off.
		/// </summary>
		public bool NoUnToggle;
		
		private Boo.Lang.ICallable ButtonPressDelegate;
		
		private PackedSprite sprite;
		
		private BoingEffect boing;
		
		private bool isToggled;
		
		private bool isDisabled;
		
		/// <summary>
		/// Captured in Awake; Show restores x and z from it and leaves y as it is.
		/// </summary>
		private Vector3 origPos;
		
		public button_generic_toggle()
		{
			ButtonUnToggledName = "UnToggled";
			ButtonToggledName = "Toggled";
			ButtonDisabledName = "Disabled";
		}
		
		/// <summary>
		/// The argument goes through RuntimeServices.ToBool, so any Boo truthy value works.
		/// </summary>
		public virtual void Show(object show)
		{
			sprite.Hide(!RuntimeServices.ToBool(show));
			if (RuntimeServices.ToBool(show))
			{
				sprite.StopAnim();
				// Showing resets the look to Disabled or to the toggled state.
				if (isDisabled)
				{
					sprite.PlayAnim(ButtonDisabledName);
				}
				else
				{
					sprite.PlayAnim(GetAnimName(isToggled));
					if (boing != null)
					{
						boing.Boing();
					}
				}
				// x and z are written back in two separate read-modify-write steps, and y keeps
				// its current value.
				Vector3 localPosX = gameObject.transform.localPosition;
				localPosX.x = origPos.x;
				gameObject.transform.localPosition = localPosX;
				Vector3 localPosZ = gameObject.transform.localPosition;
				localPosZ.z = origPos.z;
				gameObject.transform.localPosition = localPosZ;
			}
			else
			{
				// Hiding changes the world x, not the local x; Show later restores the local x
				// from origPos.
				float hiddenX = 1024.0f;
				Vector3 position = gameObject.transform.position;
				position.x = hiddenX;
				gameObject.transform.position = position;
			}
		}
		
		public virtual void ForceToggle(bool toggled)
		{
			// Passing the current value does nothing, so the delegate fires only on an actual
			// change.
			if (toggled != isToggled)
			{
				isToggled = toggled;
				sprite.StopAnim();
				sprite.PlayAnim(GetAnimName(isToggled));
				if (ButtonPressDelegate != null)
				{
					ButtonPressDelegate.Call(new object[]{isToggled});
				}
			}
		}
		
		public virtual bool IsToggled()
		{
			return isToggled;
		}
		
		public virtual void SetDisabled(bool disabled)
		{
			if (disabled != isDisabled)
			{
				isDisabled = disabled;
				// Both enabling and disabling clear the toggle, so a re-enabled button always
				// starts untoggled; the delegate is not called.
				isToggled = false;
				sprite.StopAnim();
				if (disabled)
				{
					sprite.PlayAnim(ButtonDisabledName);
				}
				else
				{
					sprite.PlayAnim(ButtonUnToggledName);
					if (boing != null)
					{
						boing.Boing();
					}
				}
			}
		}
		
		public virtual bool IsDisabled()
		{
			return isDisabled;
		}
		
		public virtual void SetDelegate(Boo.Lang.ICallable @delegate)
		{
			ButtonPressDelegate = @delegate;
		}
		
		public virtual void Awake()
		{
			sprite = (PackedSprite)gameObject.GetComponent(typeof(PackedSprite));
			origPos = gameObject.transform.localPosition;
			boing = (BoingEffect)gameObject.GetComponent(typeof(BoingEffect));
		}
		
		public virtual void Update()
		{
			if (!sprite.IsHidden() && !isDisabled)
			{
				// Input is skipped only when toggled and NoUnToggle are both true; for example, an
				// untoggled button with NoUnToggle set still accepts the tap that toggles it.
				if (!isToggled || !NoUnToggle)
				{
					int buttonState = ButtonUtil.State(gameObject);
					if (buttonState == ButtonUtil.BUTTON_PRESSED)
					{
						sprite.StopAnim();
						// While the button is held, the animation previews the state a release
						// would produce; an abort reverts to the current state.
						sprite.PlayAnim(GetAnimName(!isToggled));
					}
					else if (buttonState == ButtonUtil.BUTTON_ABORTED)
					{
						sprite.StopAnim();
						sprite.PlayAnim(GetAnimName(isToggled));
					}
					else if (buttonState == ButtonUtil.BUTTON_RELEASED)
					{
						// Only the release changes state; the animation already shows the new
						// state from the press step.
						isToggled = !isToggled;
						if (ButtonPressDelegate != null)
						{
							ButtonPressDelegate.Call(new object[]{isToggled});
						}
					}
				}
			}
		}
		
		public virtual string GetAnimName(object toggled)
		{
			return RuntimeServices.ToBool(toggled)?ButtonToggledName:ButtonUnToggledName;
		}
		
		public virtual void Main()
		{
		}
	}
