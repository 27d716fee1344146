using System.Collections.Generic;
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

    private Dictionary<Material, Shader> mDefaultShaders = new Dictionary<Material, Shader>();

    private void OnEnable()
    {
        Messager.ViewModeSet += SetViewMode;
    }

    private void OnDisable()
    {
        Messager.ViewModeSet -= SetViewMode;
    }

    /// <summary>
    /// The view mode's change (ViewManager through Messager.SetViewMode): infrared draws every
    /// renderer under this object with the thermal shader of its set, the default view gives each
    /// its own shader back.
    /// </summary>
    public void SetViewMode(bool infrared)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].material;
            Shader shader;
            if (infrared)
            {
                if (!mDefaultShaders.ContainsKey(material))
                {
                    mDefaultShaders.Add(material, material.shader);
                }
                material.shader = Shader.Find("Custom/Thermal" + mCurrentShader);
            }
            else if (mDefaultShaders.TryGetValue(material, out shader))
            {
                material.shader = shader;
            }
        }
    }
}
