/*
 * Empty component with no members; it adds no behaviour by itself.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DontDestroy : MonoBehaviour {}
