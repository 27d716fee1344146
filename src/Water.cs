/*
 * Component whose per-frame Update is empty, so it adds no behavior.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    private void Update()
    {
    }
}
