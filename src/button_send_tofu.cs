/*
 * A MonoBehaviour with an empty constructor and an empty Main method.
 */
using System;
using UnityEngine;

[Serializable]
public class button_send_tofu : MonoBehaviour
    {
        public button_send_tofu()
        {
        }
        
        public virtual void Main()
        {
        }
    }
