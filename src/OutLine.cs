/*
 * Drives a pulsing rim light on the weapon shown in the menu, and holds lazily built materials for
 * an outline blur. On enable, InitOtherLight gathers the weapon's shared materials whose shader
 * name contains Diffuse and switches them to a rim shader. Each Update then fades the _RimColor
 * alpha along myCurve, and on disable Reset puts those materials back on Mobile/Diffuse. Because
 * the materials are shared, the shader swap reaches every renderer that uses them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OutLine : MonoBehaviour
{
	public Camera outterLineCamera;

	public Shader compositeShader;

	public Shader blurShader;

	public Shader cutoffShader;

	public int Iterations = 3;

	public float Spread = 0.7f;

	public Color outterColor = new Color(0.133f, 1f, 0f, 1f);

	public AnimationCurve myCurve;

	/// <summary>
	/// Curve time. Update advances it 0.4 per second and wraps it to 0 once it passes 1, so one
	/// cycle takes about 2.5 seconds.
	/// </summary>
	private float t;

    private Material compositeMaterial;
	/// <summary>
	/// Built from compositeShader on first read and hidden from the hierarchy and from scene
	/// saving; the blur and cutoff materials follow the same pattern, and OnDestroy destroys them.
	/// </summary>
	protected Material CompositeMaterial
	{
		get
		{
			if (this.compositeMaterial == null)
			{
                this.compositeMaterial = new Material(this.compositeShader);
                this.compositeMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
            return this.compositeMaterial;
		}
	}

    private Material blurMaterial;
	protected Material BlurMaterial
	{
		get
		{
			if (this.blurMaterial == null)
			{
				this.blurMaterial = new Material(this.blurShader);
                this.blurMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return this.blurMaterial;
		}
	}

    private Material cutoffMaterial;
	protected Material CutoffMaterial
	{
		get
		{
			if (this.cutoffMaterial == null)
			{
				this.cutoffMaterial = new Material(this.cutoffShader);
				this.cutoffMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return this.cutoffMaterial;
		}
	}

	private RenderTexture renderTexture;

	private Material addMaterial;
	public Material AddMaterial
	{
		get
		{
			if (this.addMaterial == null)
			{
				// Built from the inline shader source below, which draws the texture multiplied by
				// _Color with alpha blending and no depth test or culling.
				this.addMaterial = new Material(OutLine.addShaderSource);
				this.addMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
				this.addMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return this.addMaterial;
		}
	}

    private Color rimColor = new Color(80f / 255f, 160f / 255f, 1f, 1f);

	private List<Material> rimMaterials = new List<Material>();

	/// <summary>
	/// Starts at -1 and currentWeaponName starts at null, so the first InitOtherLight call with a
	/// named weapon always rebuilds the material list.
	/// </summary>
	private long currentWeaponState = -1L;

    private string currentWeaponName;

    private static string addShaderSource = "Shader \"Hidden/OutterLineAdd\" {\nProperties {\n\t_MainTex (\"\", 2D) = \"white\" {}\n\t_Color(\"MainColor\",Color)=(1,1,1,1)\n}\nCategory {\n\tZTest Always Cull Off ZWrite Off Fog { Mode Off }\n\tBlend SrcAlpha OneMinusSrcAlpha\n\tSubShader {\n\t\tPass {\n\t\t\tSetTexture [_MainTex] {constantColor [_Color] combine constant * texture}\n\t\t}\n\t}\n}\nFallback off\n}";

    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
	{
		// Taps spread outward with the pass number: iteration 2 with Spread 0.7 gives an offset of
		// 1.9 on each diagonal.
		float offset = 0.5f + (float)iteration * Spread;
		Vector2[] offsets = new Vector2[]
		{
			new Vector2(offset, offset),
			new Vector2(-offset, offset),
			new Vector2(offset, -offset),
			new Vector2(-offset, -offset)
		};

        Graphics.BlitMultiTap(source, dest, BlurMaterial, offsets);
	}

	public void InitOtherLight()
	{
		long weaponState = PlayerDataManager.GetWeaponState(SingletonUnity<MenuUIManager>.Instance.CurrentWeaponTableName);
		bool stateChanged = SingletonUnity<MenuUIManager>.Instance.CurrentWeaponTableName == this.currentWeaponName && this.currentWeaponState != weaponState;
		if (SingletonUnity<MenuUIManager>.Instance.CurrentWeaponTableName != this.currentWeaponName || stateChanged)
		{
			this.currentWeaponName = SingletonUnity<MenuUIManager>.Instance.CurrentWeaponTableName;
			this.currentWeaponState = PlayerDataManager.GetWeaponState(this.currentWeaponName);
			// The list is rebuilt from the current weapon object, including inactive children, and
			// keeps only materials whose shader name contains Diffuse.
			this.rimMaterials.Clear();
			Renderer[] componentsInChildren = SingletonUnity<MenuUIManager>.Instance.WeaponObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Material sharedMaterial = componentsInChildren[i].sharedMaterial;
				if (sharedMaterial.shader.name.Contains("Diffuse"))
				{
					this.rimMaterials.Add(sharedMaterial);
				}
			}
		}
		// Runs on every call, not only after a rebuild, so re-enabling reapplies the rim shader to
		// the materials that Reset switched back.
		Shader shader = Shader.Find("Custom/LightShader1");
		for (int j = 0; j < this.rimMaterials.Count; j++)
		{
			this.rimMaterials[j].shader = shader;
		}
	}

	private void OnDestroy()
    {
		if (this.renderTexture != null)
        {
			UnityEngine.Object.DestroyImmediate(this.renderTexture);
			this.renderTexture = null;
		}
        if (this.compositeMaterial != null)
        {
			UnityEngine.Object.DestroyImmediate(this.compositeMaterial);
		}
        if (this.blurMaterial != null)
        {
			UnityEngine.Object.DestroyImmediate(this.blurMaterial);
		}
        if (this.cutoffMaterial != null)
        {
			UnityEngine.Object.DestroyImmediate(this.cutoffMaterial);
		}
        if (this.AddMaterial != null)
        {
			UnityEngine.Object.DestroyImmediate(this.AddMaterial);
		}
	}

	private void OnDisable()
	{
		this.Reset();
	}

	private void OnEnable()
	{
		this.InitOtherLight();
	}

	public void Reset()
	{
		Shader shader = Shader.Find("Mobile/Diffuse");
		for (int i = 0; i < this.rimMaterials.Count; i++)
		{
			this.rimMaterials[i].shader = shader;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.t += Time.deltaTime * 0.4f;
        this.myCurve.Evaluate(this.t);
		if (this.t > 1f)
		{
			this.t = 0f;
		}
        // Only alpha follows the curve, so the rim keeps its blue tint while it fades, and every
        // collected material gets the same colour each frame.
        this.rimColor.a = this.myCurve.Evaluate(this.t);
		for (int i = 0; i < this.rimMaterials.Count; i++)
		{
            this.rimMaterials[i].SetColor("_RimColor", this.rimColor);
		}
	}
}
