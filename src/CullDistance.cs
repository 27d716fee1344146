/*
 * Holds a 32-entry distance array, all zero by default; Awake is empty.
 */
using UnityEngine;

public class CullDistance : MonoBehaviour
{
    public float[] distances = new float[32]; 

    void Awake() { 
    } 
}
