/*
 * Empty Start and Update hooks; the component has no run-time effect.
 */
using UnityEngine;

public class TestPath1 : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
