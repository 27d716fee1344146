/*
 * Disabling the component calls DestroyNow, whose body is empty, so disabling has no effect.
 */
using UnityEngine;

public class TestUnLoad : MonoBehaviour
{
    public void DestroyNow()
    {
    }

    private void OnDisable()
    {
        DestroyNow();
    }

    /// <returns>
    /// The unload.
    /// </returns>
    private System.Collections.IEnumerator unload()
    {
        yield return new WaitForEndOfFrame();
    }
}
