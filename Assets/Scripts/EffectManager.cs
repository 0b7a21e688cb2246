using UnityEngine;

public static class EffectManager
{
	public static void PlayUnparentedEffect(GameObject effect, Vector3 position)
	{
		Object.Instantiate(effect, position, Quaternion.identity);
	}

	/// <summary>
	/// A copy of the effect on the parent, destroyed after lifeTime seconds when that is above 0, and
	/// left in the world without the parent when detach.
	/// </summary>
	public static void PlayEffect(GameObject effect, GameObject parent, float lifeTime, bool detach)
	{
		GameObject copy = (GameObject)Object.Instantiate(effect, parent.transform.position, parent.transform.rotation);
		if (!detach)
		{
			copy.transform.parent = parent.transform;
		}
		if (lifeTime > 0)
		{
			Object.Destroy(copy, lifeTime);
		}
	}

	/// <summary>
	/// Whether the parent holds a copy of the effect that still has its particles.
	/// </summary>
	public static bool IsEffectPlaying(GameObject effect, GameObject parent)
	{
		foreach (Transform child in parent.transform)
		{
			if (child.name == effect.name + "(Clone)" && child.GetComponent<ParticleSystem>() != null)
			{
				return true;
			}
		}
		return false;
	}
}
