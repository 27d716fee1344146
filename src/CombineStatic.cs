using UnityEngine;

/// <summary>
/// static object combine
/// </summary>
public class CombineStatic : MonoBehaviour
{
	/// <summary>
	/// Batches this object and its children when the scene loads; they must not move afterwards.
	/// </summary>
	void Awake ()
	{
        StaticBatchingUtility.Combine(gameObject);
	}
}
