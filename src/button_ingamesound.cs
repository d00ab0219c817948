/*
 * A MonoBehaviour whose Awake, Start and Main bodies are all empty.
 */
using System;
using UnityEngine;

[Serializable]
public class button_ingamesound : MonoBehaviour
{
    public button_ingamesound()
    {
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Main()
    {
    }
}
