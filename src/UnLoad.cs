/*
 * Component whose OnDestroy hook is empty, so it adds no behavior.
 */
using UnityEngine;

public class UnLoad : MonoBehaviour
{
    private void OnDestroy()
    {
    }
}
