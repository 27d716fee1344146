/*
 * Picks a renderer's shader in Awake from two inputs: how NeedLevel compares with the current
 * performance level, and whether the object is Ground or Animal. In play mode, a NeedLevel above
 * the current level destroys Animal objects and gives other objects MyDiffuse. Otherwise Ground
 * gets MyMask and Animal gets ThermalOrgan. Outside play mode, on iPhone or Android players, the
 * shared material gets MobileOrganLow for Animal and MyDiffuse for everything else.
 */
using UnityEngine;

public class ChangeShader : MonoBehaviour
{
	public enum ChangeType
	{
		Ground = 0,
		Animal = 1
	}
    public ChangeShader.ChangeType TheChangeType = ChangeShader.ChangeType.Ground;
    private Material material;
    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Low;
    public ChangeShader()
    {
    }

    void Awake()
    {
        if (Application.isPlaying)
        {
            // The levels compare by enum order, so only a NeedLevel ranked above the current level
            // enters this branch.
            if (NeedLevel>PerformanceManager.Instance.GetCurrentPerFormanceLevel())
            {
                if(TheChangeType == ChangeType.Animal)
                {
                    // Destroy takes effect at the end of the frame, so the object is deactivated
                    // at once. The return skips all shader work.
                    this.gameObject.active = false;
                    Destroy(this.gameObject);
                    return;
                }
                // This edits sharedMaterial, so every renderer using that material gets MyDiffuse.
                material = this.renderer.sharedMaterial;
                if(!material.shader.name.Contains("MyDiffuse"))
                {
                    material.shader = Shader.Find("Mobile/MyDiffuse");
                }
            }
            else
            {
                if(TheChangeType == ChangeType.Ground)
                {
                    if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
                    {
				        this.material = this.renderer.sharedMaterial;
                    }
                    else
                    {
                        // On iPhone and Android, renderer.material gives this renderer its own
                        // material instance, so the swap stays local. On other platforms the
                        // shared material is changed.
                        this.material = this.renderer.material;
                    }
			        // A shader whose name already contains MyMask is kept. The Animal branch below
			        // swaps its shader without this check.
			        if(!this.material.shader.name.Contains("MyMask"))
			        {
				        this.material.shader = Shader.Find("Custom/MyMask");
			        }

                }
                else if (TheChangeType == ChangeType.Animal)
                {
                    if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
                    {
                        this.material = this.renderer.sharedMaterial;
                    }
                    else
                    {
                        this.material = this.renderer.material;
                    }
					this.material.shader = Shader.Find("Custom/ThermalOrgan");
                }
            }
        }
		if (! Application.isPlaying)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				Debug.LogWarning("shader has change may be galaxy y some problem");
				if (TheChangeType == ChangeType.Animal)
				{
					material = renderer.sharedMaterial;
					if (! material.shader.name.Contains("MobileOrganLow"))
					{
						material.shader = Shader.Find("Custom/MobileOrganLow");
					}
				}
				else
				{
					material = renderer.sharedMaterial;
					if (! material.shader.name.Contains("MyDiffuse"))
					{
						material.shader = Shader.Find("Mobile/MyDiffuse");
					}
				}
			}
		}
    }
}
