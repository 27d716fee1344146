/*
 * A MonoBehaviour that hooks Unity's OnRenderImage with an empty body.
 */
using UnityEngine;

public class hha : MonoBehaviour
{
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {

    }
}
