using System;
using UnityEngine;

[Serializable]
public class button_send_tofu : MonoBehaviour
    {
        public button_send_tofu() //Class constructor.
        {
        }
        
        public virtual void Main() //Returns void.
        {
        }
    }
