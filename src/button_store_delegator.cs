/*
 * Forwards toggle changes from the sibling button_generic_toggle to StoreItemDelegate as a
 * one-element object array holding the bool; ForceStoreItemDisplay sends a value through the same
 * callable without a tap.
 */
using System;
using UnityEngine;

[Serializable]
public class button_store_delegator : MonoBehaviour
    {
        private Boo.Lang.ICallable StoreItemDelegate;
        
        public button_store_delegator()
        {
        }
        
        public virtual void ForceStoreItemDisplay(bool display)
        {
            StoreItemDelegate.Call(new object[]{display});
        }
        
        public virtual void Start()
        {
            // Registered in Start, which runs after every Awake, so the toggle's own Awake setup
            // has already run.
            button_generic_toggle button = (button_generic_toggle)gameObject.GetComponent(typeof(button_generic_toggle));
            button.SetDelegate(new CallableAction<bool>(ToggleDelegate));
        }
        
        public virtual void ToggleDelegate(bool toggled)
        {
            StoreItemDelegate.Call(new object[]{toggled});
        }
        
        public virtual void Main()
        {
        }
    }
