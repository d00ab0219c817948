using System;
using UnityEngine;

[Serializable]
public class button_ingamesound : MonoBehaviour
{
    public button_ingamesound()  //Class constructor.
    {
    }

    public virtual void Awake()  //Returns void.
    {
    }

    public virtual void Start()  //Returns void.
    {
    }

    public virtual void Main()  //Returns void.
    {
    }
}
