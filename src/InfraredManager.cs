using UnityEngine;

/// <summary>
/// Sits on an object drawn in the infrared view and holds which shader set it uses.
/// </summary>
public class InfraredManager : MonoBehaviour
{
    public enum ViewMode
    {
        Default,
        Infrared,
    }

    public enum ShaderType
    {
        Environment,
    }

    public ShaderType mCurrentShader;
}
