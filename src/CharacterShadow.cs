/*
 * Builds one hidden object carrying an orthographic camera and a projector: the camera draws
 * registered caster renderers into a small render texture, and the projector multiplies that
 * texture onto receiver layers. InitShadow does the setup and sets isUASelfSMap only when
 * performance level, target and caster layers allow it. That flag gates LateUpdate, both
 * RegisterShadow overloads and the parameterless RemoveShadow. RegisterShadow adds renderers and
 * switches both components on, and each LateUpdate fits them to the list's combined bounds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色阴影
/// </summary>
public class CharacterShadow : SingletonUnity<CharacterShadow>
{
	public bool isUseNewShadow = false;
	public Transform needTarget;
	public Texture falloffTexture;
	public PerformanceManager.PerformanceLevel minPerformanceLevel = PerformanceManager.PerformanceLevel.Medium;
	public float projectorDepth = 10f;
	public int shadowMapSize = 512;
    public LayerMask shadowLayers = 0;
    public LayerMask receiverLayers = -1;

    private List<Renderer> renderList;
    /// <summary>
    /// Replacement shader source for the shadow camera: draws every caster unculled, without depth
    /// writes, in the flat global _ShadowLightness colour, giving grey silhouettes on the white
    /// clear colour.
    /// </summary>
    private static string shadowMatShader = "Shader \"Hidden/ShadowMat\" {\r\n\tProperties {\r\n\t\t_ShadowLightness (\"_ShadowLightness\", Color) = (0,0,0,0)\r\n\t}\r\n\tSubShader {\r\n\t\tPass {\r\n\t\t\tCull Off ZWrite Off\r\n\t\t\tColor [_ShadowLightness]\r\n\r\n\t\t}\r\n\t}\r\n\tFallback off\r\n   }";

    /// <summary>
    /// Blend DstColor Zero multiplies the screen by the shadow map, so white texels leave receivers
    /// unchanged; this variant adds a stage that fades the result toward constant white by the
    /// falloff texture's alpha, projected with _ProjectorClip.
    /// </summary>
    private static string projectorFalloffShader = "\tShader \"Hidden/ShadowProjectorMultiply\" { \r\n\tProperties {\r\n\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\r\n\t}\r\n\tSubshader {\r\n\t\tPass {\r\n\t\t\tZWrite off\r\n\t\t\tOffset -1, -1\r\n\t\t\tFog { Color (1, 1, 1) }\r\n\t\t\tColorMask RGB\r\n\t\t\tBlend DstColor Zero\r\n\t\t\tSetTexture [_ShadowTex] {\r\n\t\t\t\tcombine texture, ONE - texture\r\n\t\t\t\tMatrix [_Projector]\r\n\t\t\t}\r\n\t\t\tSetTexture [_FalloffTex] {\r\n\t\t\t\tconstantColor (1,1,1,0)\r\n\t\t\t\tcombine previous lerp (texture) constant\r\n\t\t\t\tMatrix [_ProjectorClip]\r\n\t\t\t}\r\n\t\t}\r\n\t}\r\n}";

    /// <summary>
    /// Same projector pass without the falloff stage, chosen when no falloffTexture is assigned.
    /// </summary>
    private static string projectorShader = "\tShader \"Hidden/ShadowProjectorMultiply\" { \r\n\tProperties {\r\n\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\r\n\t}\r\n\tSubshader {\r\n\t\tPass {\r\n\t\t\tZWrite off\r\n\t\t\tOffset -1, -1\r\n\t\t\tFog { Color (1, 1, 1) }\r\n\t\t\tColorMask RGB\r\n\t\t\tBlend DstColor Zero\r\n\t\t\tSetTexture [_ShadowTex] {\r\n\t\t\t\tcombine texture, ONE - texture\r\n\t\t\t\tMatrix [_Projector]\r\n\t\t\t}\r\n\t\t}\r\n\t}\r\n}";

    private Material shadowMaterial;

    private Material projectorFalloffMaterial;

    private Material projectorMaterial;

    private Transform cachedTransform;

    /// <summary>
    /// True only while camera, projector and shadow map exist; InitShadow sets it false on each
    /// early exit.
    /// </summary>
    private bool isUASelfSMap = true;

    private RenderTexture shadowMap;

    private Shader replacementShader;

    private RenderTexture spareTexture;

    private Transform mainCameraTransform;

    private Transform projectorTransform;

    private Camera shadowCamera;

    private Projector shadowProjector;

    /// <summary>
    /// Written into the global _ShadowLightness colour on the replacement path, so receivers under
    /// a caster are multiplied by roughly 0.6.
    /// </summary>
    private float shadowLightness = 0.6f;

    protected override void Awake()
	{
		base.Awake();
		renderList = new List<Renderer>();
		cachedTransform = base.transform;
		mainCameraTransform = UnityEngine.Camera.mainCamera.transform;
		isUASelfSMap = true;
        InitShadow();
    }

	/// <summary>
	/// Destroying the projector object removes its camera and projector components too, and the map
	/// is freed at once; cached materials survive. Since OnDisable runs this, shadows stay off
	/// until InitShadow is called again.
	/// </summary>
	public void DestroyShadow()
	{
		base.transform.DetachChildren();
		renderList.Clear();
		if (projectorTransform != null) {
			projectorTransform.parent = null;
			DestroyImmediate(projectorTransform.gameObject);
		}
		projectorTransform = null;
		shadowCamera = null;
		shadowProjector = null;
		if (shadowMap != null) {
			DestroyImmediate(shadowMap);
		}
		shadowMap = null;
		isUASelfSMap = false;
	}

	/// <summary>
	/// Unions the world bounds of every non-null listed renderer and returns false if there were
	/// none, in which case the outputs come from the ±MaxValue seeds and must be ignored. extend is
	/// 0.6 times the full span, a 20% margin over the half-size: x from -1 to 1 gives center.x 0
	/// and extend.x 1.2.
	/// </summary>
	private bool GetAllRendereBounds(out Vector3 center, out Vector3 extend)
	{
        int count = renderList.Count;
		bool result = false;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(-float.MaxValue, -float.MaxValue, -float.MaxValue);
		for (int i = 0; i < count; i++) {
            Renderer renderer = renderList[i];
			if (renderer != null) {
				Bounds bounds = renderer.bounds;
				Vector3 rendererCenter = bounds.center;
				Vector3 extents = bounds.extents;
				float minX = rendererCenter.x - extents.x;
				if (minX < min.x) {
					min.x = minX;
				}
				float maxX = rendererCenter.x + extents.x;
				if (maxX > max.x) {
					max.x = maxX;
				}
				float minY = rendererCenter.y - extents.y;
				if (minY < min.y) {
					min.y = minY;
				}
				float maxY = rendererCenter.y + extents.y;
				if (maxY > max.y) {
					max.y = maxY;
				}
				float maxZ = rendererCenter.z + extents.z;
				if (maxZ > max.z) {
					max.z = maxZ;
				}
				float minZ = rendererCenter.z - extents.z;
				if (minZ < min.z) {
					min.z = minZ;
				}
				result = true;
			}
		}
		center.x = 0.5f * (max.x + min.x);
		center.y = 0.5f * (max.y + min.y);
		center.z = 0.5f * (max.z + min.z);
		extend.x = 0.6f * (max.x - min.x);
		extend.y = 0.6f * (max.y - min.y);
		extend.z = 0.6f * (max.z - min.z);
		return result;
	}

	public void InitShadow()
	{
        // Each early return happens before anything is created, leaving the component inert.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < minPerformanceLevel)
        {
            isUASelfSMap = false;
            return;
        }
		if (needTarget == null) {
			isUASelfSMap = false;
			return;
		}
		if (shadowLayers.value == 0) {
			isUASelfSMap = false;
			return;
		}
		// Strips caster layers from the receivers so casters never receive their own projected
		// shadow; receivers -1 with casters on layer 8 leaves every layer except 8.
		receiverLayers = receiverLayers.value & ~shadowLayers.value;
		// Square map with no depth buffer; 16-bit ARGB1555 is used when supported, otherwise the
		// default format stays.
		shadowMap = new RenderTexture(shadowMapSize, shadowMapSize, 0);
		if (UnityEngine.SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555)) {
			shadowMap.format = RenderTextureFormat.ARGB1555;
		}
		shadowMap.hideFlags = HideFlags.HideAndDontSave;
		shadowMap.name = " Shadowmap";
		shadowMap.useMipMap = false;
		GameObject gameObject = new GameObject("ShadowProjector");
		gameObject.hideFlags = HideFlags.HideAndDontSave;
		projectorTransform = gameObject.transform;
		// Points forward straight down; LateUpdate replaces this with needTarget's rotation while
		// a target is set.
		projectorTransform.localRotation = Quaternion.AngleAxis(90f, Vector3.right);
		replacementShader = ShadowMaterial.shader;
		shadowCamera = gameObject.AddComponent<Camera>();
		// White clear plus the shadowLayers-only mask means anything that is not a caster leaves
		// receivers unchanged.
		shadowCamera.clearFlags = CameraClearFlags.SolidColor;
		shadowCamera.backgroundColor = Color.white;
		shadowCamera.cullingMask = shadowLayers;
		shadowCamera.orthographic = true;
		shadowCamera.aspect = 1f;
        shadowCamera.targetTexture = shadowMap;

		// The BlurShadow path skips both the replacement shader and the global lightness colour
		// below.
		if (isUseNewShadow) {
			shadowCamera.gameObject.AddComponent<BlurShadow>();
		} else {
			shadowCamera.SetReplacementShader(replacementShader, null);
		}
		Material material = (!(falloffTexture != null)) ? ProjectorMaterial : ProjectorFalloffMaterial;
		material.shader.hideFlags = HideFlags.HideAndDontSave;
		material.hideFlags = HideFlags.HideAndDontSave;
		material.SetTexture("_ShadowTex", shadowMap);
		if (falloffTexture != null) {
			material.SetTexture("_FalloffTex", falloffTexture);
		}
		shadowProjector = gameObject.AddComponent<Projector>();
		shadowProjector.orthographic = true;
		// Every layer outside receiverLayers is ignored, so only receivers are darkened.
		shadowProjector.ignoreLayers = ~receiverLayers.value;
		shadowProjector.material = material;
		if (!isUseNewShadow) {
			Shader.SetGlobalColor("_ShadowLightness", new Color(shadowLightness, shadowLightness, shadowLightness, 0f));
		}
		shadowProjector.enabled = false;
		shadowCamera.enabled = false;
		isUASelfSMap = true;
	}

	private void LateUpdate()
	{
		Vector3 center;
		Vector3 extend;
		if (isUASelfSMap) { 
			if (GetAllRendereBounds(out center, out extend)) { 
				// The largest padded extent becomes the half-size of both square views and their
				// depth ranges.
				float size = extend.x;
				if (extend.y > size) {
					size = extend.y;
				}
				if (extend.z > size) {
					size = extend.z;
				}
				projectorTransform.position = center;
				if (needTarget != null)
				{
					projectorTransform.rotation = needTarget.rotation;
				}
				shadowCamera.orthographicSize = size;
				shadowCamera.nearClipPlane = -size;
				shadowCamera.farClipPlane = size;
				shadowProjector.orthographicSize = size;
				// The projector starts slightly behind the centre and reaches projectorDepth past
				// that: size 1.2 with the default depth 10 gives near -0.216 and far 9.784.
				shadowProjector.nearClipPlane = -size * 0.18f;
				shadowProjector.farClipPlane = shadowProjector.nearClipPlane + projectorDepth;
            }
		}
	}

	private void OnDisable()
	{
		DestroyShadow();
	}

	public void RegisterShadow()
	{
        if (isUASelfSMap)
        {
            if( !shadowProjector.enabled)
                shadowProjector.enabled = true;
            if( !shadowCamera.enabled)
                shadowCamera.enabled = true;
        }
	}

	/// <summary>
	/// Keeps renderers whose layer bit is set in shadowLayers, skipping nulls and ones already
	/// listed; layer 8 tests bit 256. The array itself must be non-null once setup succeeded.
	/// </summary>
	public void RegisterShadow(Renderer[] renderers, bool clearExisting)
	{
        if (isUASelfSMap)
        {
            if (clearExisting)
            {
                renderList.Clear();
            }
            RegisterShadow();
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null && (1 << renderers[i].gameObject.layer & shadowLayers.value) != 0 && !renderList.Contains(renderers[i]))
                {
                    renderList.Add(renderers[i]);
                }
            }
        }
	}

	/// <summary>
	/// Switches both components off and empties the list; the objects stay alive for a later
	/// RegisterShadow.
	/// </summary>
	public void RemoveShadow()
	{
        if (isUASelfSMap)
        {
            shadowProjector.enabled = false;
            shadowCamera.enabled = false;
            base.transform.DetachChildren();
            renderList.Clear();
        }
	}

	/// <summary>
	/// Not gated by the flag, since renderList exists from Awake; renderers not in the list are
	/// ignored.
	/// </summary>
	public void RemoveShadow(Renderer[] renderers)
	{
        if (renderers == null) return;

        int i = renderers.Length;
        for (int j = 0; j < i; j++)
        {
            if (renderList.Contains(renderers[j]))
            {
                renderList.Remove(renderers[j]);
            }
        }
	}

	/// <summary>
	/// Compiles the material from shader source on first use and caches it; HideAndDontSave keeps
	/// it out of the hierarchy and scene saves.
	/// </summary>
	private Material ShadowMaterial
	{
		get
		{
			if (shadowMaterial == null)
			{
				shadowMaterial = new Material(shadowMatShader);
				shadowMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
				shadowMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return shadowMaterial;
		}
	}

	private Material ProjectorFalloffMaterial
	{
		get
		{
			if (projectorFalloffMaterial == null)
			{
				projectorFalloffMaterial = new Material(projectorFalloffShader);
				projectorFalloffMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
				projectorFalloffMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return projectorFalloffMaterial;
		}
	}

	private Material ProjectorMaterial
	{
		get
		{
			if (projectorMaterial == null)
			{
				projectorMaterial = new Material(projectorShader);
				projectorMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
				projectorMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return projectorMaterial;
		}
	}
}
