using UnityEngine;

/// <summary>
/// Logs this transform's local-to-world matrix once.
/// </summary>
public class TestMatrix : MonoBehaviour
{
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        Debug.Log(transform.localToWorldMatrix);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
    }
}
