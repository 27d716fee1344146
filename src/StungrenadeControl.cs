/*
 * Grenade body that explodes when its fuse runs out or when it touches a collider on one of the
 * listed layers. The explosion removes its rigidbody and collider, places a pooled explosion with
 * sound and passes its own GameObject to PoolManager.Destory.
 */
using UnityEngine;

public class StungrenadeControl : MonoBehaviour
{
	private const string BodyPoolPath = "WeaponBullets/stungrenade_body";

	private const string ExplosionPoolPath = "WeaponFire/Stungrenade_Explosion";

	private bool isArmed;

	private float fuseTime;

	private float timer;

	/// <summary>
	/// The timer starts at 0.5, so a fuse of 3 explodes after 2.5 seconds; OnEnable disarms, so
	/// Init must follow activation.
	/// </summary>
	public void Init(float fuse)
	{
		isArmed = true;
		fuseTime = fuse;
		timer = 0.5f;
	}

	private void OnEnable()
	{
		isArmed = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		switch (other.gameObject.layer)
		{
		case 9:
		case 10:
		case 11:
		case 21:
			StartExplosion();
			break;
		}
	}

	private void Start()
	{
	}

	private void StartExplosion()
	{
		SingletonUnity<PoolManager>.Instance.Destory(base.gameObject, BodyPoolPath, -1f);
		Object.Destroy(base.rigidbody);
		Object.Destroy(base.collider);
		GameObject explosion = SingletonUnity<PoolManager>.Instance.ActiveGameObject(ExplosionPoolPath);
		if (explosion != null)
		{
			explosion.transform.position = base.gameObject.transform.position;
			explosion.SetActiveRecursively(true);
			SingletonUnity<PoolManager>.Instance.Destory(explosion, ExplosionPoolPath, 2f);
			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_STUNGRENADE_EXPLOSION);
		}
		SingletonUnity<PoolManager>.Instance.Destory(base.gameObject, BodyPoolPath, -1f);
		// Disarmed so Update cannot trigger a second explosion.
		isArmed = false;
	}

	private void Update()
	{
		if (isArmed)
		{
			timer += Time.deltaTime;
			if (timer >= fuseTime)
			{
				StartExplosion();
			}
		}
	}
}
