/*
 * Wraps Unity input so callers can treat a touch on iPhone or Android and the left mouse button
 * elsewhere the same way. Awake sets a static instance. Callers check hasTouchEvent before the
 * touch queries, which read only the first touch. Mouse movement is found by comparing the current
 * position with the one stored in LateUpdate on the previous frame.
 */
using UnityEngine;

[System.Serializable]
public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    
    /// <summary>
    /// While true, isTouchDevice reports false on every platform, so the mouse paths are used.
    /// </summary>
    bool _forceMouse = false;
    private Vector3 _touch_MouseLastPosition;
    private float _tp_lastUpdateTime;

    public virtual void Awake()
    {
        instance = (InputManager) FindObjectOfType(typeof(InputManager));
    }

    public virtual bool isPressed()
    {
        // Counts touches only, so it stays false for a mouse; mousePosition then returns the zero
        // vector.
        return Input.touchCount > 0;
    }
    
    public virtual Vector3 mousePosition()
    {
        if(isPressed())
        {
            var touchPos = Input.touches[0].position;
            return new Vector3(touchPos.x, touchPos.y, 0);
        }

        return new Vector3();
    }
    
    public static bool isBackButtonPressed()
    {
        return (Application.platform==RuntimePlatform.Android || Application.isEditor) && Input.GetKeyDown(KeyCode.Escape);
    }
    
    public static bool isExitButtonPressed()
    {
        return Input.GetKeyDown(KeyCode.Menu);
    }

    public virtual bool isTouchDevice()
    {
        return !_forceMouse && 
                (Application.platform == RuntimePlatform.IPhonePlayer 
                || Application.platform == RuntimePlatform.Android
                );
    }

    public virtual bool hasTouchEvent()
    {
        // All input is ignored while the debug menu is open.
        if(GameDebugMenu.IsDebugMenuActive())
        {
            return false;
        }
        else if(isTouchDevice())
        {
            return Input.touchCount > 0;
        }
        else
        {
            return  Input.GetMouseButton(0)
                    || Input.GetMouseButtonDown(0)
                    || Input.GetMouseButtonUp(0)
                    || 
                    (
                        Input.GetMouseButton(0) &&
                        Input.mousePosition != _touch_MouseLastPosition
                    );
        }
    }

    public virtual bool touchBegan()
    {
        AssertHasTouches();

        return isTouchDevice()
            ? Input.GetTouch(0).phase == TouchPhase.Began
            : Input.GetMouseButtonDown(0);
    }


    public virtual bool touchMoved()
    {
        AssertHasTouches();

        return isTouchDevice()
            ? Input.GetTouch(0).phase == TouchPhase.Moved
            : (
                Input.GetMouseButton(0) &&
                Input.mousePosition != _touch_MouseLastPosition
            );
    }


    public virtual bool touchEnded()
    {
        AssertHasTouches();

        return isTouchDevice()
            ? Input.GetTouch(0).phase == TouchPhase.Ended
            : Input.GetMouseButtonUp(0);
    }

    public virtual Vector3 touchPosition()
    {
        AssertHasTouches();

        if(isTouchDevice())
        {
            var touchPos = Input.GetTouch(0).position;
            return new Vector3(touchPos.x, touchPos.y,0);
        }
        else
        {
            return Input.mousePosition;
        }
    }

    public virtual void LateUpdate()
    {
        if(!isTouchDevice())
        {
            // Stored after all Update calls have run, so touchMoved compares the current mouse
            // position with last frame's.
            _touch_MouseLastPosition = Input.mousePosition;
        }
    }

    public virtual void AssertHasTouches()
    {
        // Only logs, and only in debug builds; the caller's GetTouch(0) still runs afterwards.
        if(Debug.isDebugBuild && isTouchDevice() && Input.touchCount == 0)
        {
            GameDebugText.LogError("InputManager: Touch count == 0!");
        }
    }

}
