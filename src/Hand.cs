/*
 * Loads a hand model from a resource path unless one is already assigned, sets its InfraredManager
 * to the Environment shader, and binds its skinned mesh to a weapon's bones. Awake runs Init, so
 * handRenderer is set before AttachToWeapon or SetVisual run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hand : MonoBehaviour
{
	public GameObject mHand;

	private bool attached = true;

	private SkinnedMeshRenderer handRenderer;

	private string handPrefabPath = "NeedRecord/Weapon/juji_hand";

	public void AttachToWeapon(GameObject weapon)
	{
		if (weapon != null)
		{
			mHand.SetActiveRecursively(true);
			handRenderer.enabled = true;
			attached = true;
			RebuildWeaponBonesToRenderer(handRenderer, weapon);
		}
	}

	private void Awake()
	{
		Init(handPrefabPath);
	}

	public void Init(string path)
	{
		if (mHand == null)
		{
			mHand = Object.Instantiate(Resources.Load(path)) as GameObject;
		}
		InfraredManager infraredManager = mHand.GetComponent<InfraredManager>();
		if (infraredManager == null)
		{
			infraredManager = mHand.AddComponent<InfraredManager>();
		}
		infraredManager.mCurrentShader = InfraredManager.ShaderType.Environment;
		handRenderer = mHand.GetComponent<SkinnedMeshRenderer>();
		if (handRenderer == null)
		{
			handRenderer = mHand.GetComponentInChildren<SkinnedMeshRenderer>();
		}
	}

	/// <summary>
	/// Keeps the renderer's bone order, so each index still fits the mesh's bone weights; the bones
	/// are replaced only if every name is found in the weapon. Example: 19 of 20 found keeps the
	/// old bones and returns false.
	/// </summary>
	private bool RebuildWeaponBonesToRenderer(SkinnedMeshRenderer renderer, GameObject weapon)
	{
		bool result = false;
		List<Transform> list = new List<Transform>();
		Transform[] bones = renderer.bones;
		for (int i = 0; i < bones.Length; i++)
		{
			string name = bones[i].name;
			GameObject bone = TranformUtil.FindChildGameObject(weapon, name);
			if (bone != null)
			{
				list.Add(bone.transform);
			}
		}
		if (result = list.Count == bones.Length)
		{
			renderer.bones = list.ToArray();
		}
		return result;
	}

	public void SetVisual(bool visible)
	{
		handRenderer.enabled = visible;
	}
}
