/*
 * Both Unity hooks here are empty, so the component does nothing.
 */
using UnityEngine;

public class TestAudio : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
