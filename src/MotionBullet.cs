/*
 * Moves a pooled bullet in a fixed direction at a set speed and returns it to the pool when either
 * its lifetime or its travel distance runs out; Init resets both for each reuse.
 */
using UnityEngine;

public class MotionBullet : MonoBehaviour {
	public float speed = 10;
    public float lifeTime = 1.0f;
    public float dist = 10000.0f;

	private float deadTime;
    private Vector3 dir;

	 Vector3 fov = Vector3.zero;
	
	public void Init (Vector3 fa) {
		deadTime = Time.time + lifeTime;
        dist = fa.magnitude;
        dir = fa.normalized;

        fov = SingletonUnity<PlayerCamera>.Instance.Velocity;
        fov.y = 0; 
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        var trans = transform;
        trans.position +=  dir * speed * Time.deltaTime;
        
        dist -=  speed * Time.deltaTime;

        // Example: Init with a 20-unit vector at speed 10 needs 2 s of travel, so the 1 s lifetime
        // ends the bullet first.
        if (Time.time > deadTime|| dist < 0.0f) 
        {
            SingletonUnity<PoolManager>.Instance.DeactiveGameObject("WeaponFire/InstantBullet", gameObject);
        }
	}
}
