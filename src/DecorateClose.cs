/*
 * Hides this object and all its children once at start when the current level's animation type is
 * Sneak.
 */
using UnityEngine;

public class DecorateClose : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
		if(levelManager != null)
		{
			if(levelManager.CurrentLevelData.animType == LevelData.AnimType.Sneak)
			{
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
