using UnityEngine;

/// <summary>
/// Destroys its GameObject TimeBeforeDestroy seconds after it starts.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
	/// <summary>
	/// Set right after AddComponent; read in Start.
	/// </summary>
	public float TimeBeforeDestroy;

	void Start()
	{
		Destroy(gameObject, TimeBeforeDestroy);
	}
}
