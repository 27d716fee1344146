/*
 * Runs a weapon's grenade-throw state. While the throw animation plays, pooled body and ring
 * objects are attached to the weapon's grenade mount points, and after a fixed delay the body is
 * detached and launched by physics along the player camera's view. Both Enter overloads reset the
 * timer and the body so each entry attaches again; Update attaches on the first frame that has no
 * body, then counts time until release. When the animation reports done, control moves to state 6
 * with the stored index.
 */
using UnityEngine;

public class ThrowGrenade : FSMState<Weapon> {

	private const string BODY = "WeaponBullets/stungrenade_body";
	private const string RING = "WeaponBullets/stungrenade_ring";
	private const float ATTACH_TIME = 0.56f;
	
	/// <summary>
	/// Seconds since the body was attached, or -1 once it has been released; any non-negative value
	/// means the grenade is still held, which Exit checks.
	/// </summary>
	private float mAttachFrameTime;
	private int index;
	
	private GameObject mBody = null;
	
	public ThrowGrenade(Weapon weapon) {
		Owner = weapon;
	}
	
	void AttachGrenade() {
		GameObject grenaBody = SingletonUnity<PoolManager>.Instance.ActiveGameObject(BODY);
		if (grenaBody != null) {
			grenaBody.SetActiveRecursively(true);
			mBody = grenaBody;
			grenaBody.transform.parent = Owner.StungrenadeBodyTransform;
			grenaBody.transform.localPosition = Vector3.zero;
			grenaBody.transform.localEulerAngles = Vector3.zero;
		}

		GameObject grenaRing = SingletonUnity<PoolManager>.Instance.ActiveGameObject(RING);
		if (grenaRing != null) {
			grenaRing.transform.parent = Owner.StungrenadeRingTransform;
			grenaRing.transform.localPosition = Vector3.zero;
			grenaRing.transform.localEulerAngles = Vector3.zero;
			grenaRing.SetActiveRecursively(true);
			// The ring is returned to the pool on a 1 second delay here, so unlike the body it is
			// not kept in a field.
			SingletonUnity<PoolManager>.Instance.Destory(grenaRing, RING, 1f);
		}
	}
	
	public override void Enter(int stateId) {
		Owner.PlayAnim(Weapon.WeaponAnimType.Stungrenade, 0f);
		mAttachFrameTime = 0;
		mBody = null;
	}

    public override void Enter(int stateId, params object[] args)
    {
        index = (int)args[0];
        Owner.PlayAnim(Weapon.WeaponAnimType.Stungrenade, 0f);
        mAttachFrameTime = 0;
        mBody = null;
    }
	
	public override void Exit(int stateId) {
		// On leaving for state 8 before release, a grenade still held has the added physics parts
		// removed and is pooled again.
		if (stateId == 8 && mAttachFrameTime != -1 && mBody != null) {
			Rigidbody bodyRd = mBody.GetComponent<Rigidbody>();
			Collider bodyCollider = mBody.GetComponent<BoxCollider>();
			GameObject.Destroy(bodyRd);
			GameObject.Destroy(bodyCollider);
			SingletonUnity<PoolManager>.Instance.Destory(mBody, BODY, -1);
		}
	}

	public override void Update() {
		if (Owner.IsAnimDone()) {
			object[] objArgs = { index };
            SetState(6, objArgs);
		}
		
		// If the pool yields no body, mBody stays null and attachment, including a fresh ring, is
		// attempted again next frame.
		if (mBody == null) {
			AttachGrenade();
			return;
		}
		
		if (mAttachFrameTime >= 0) {
			mAttachFrameTime += Time.deltaTime;
			
			if (mAttachFrameTime >= ATTACH_TIME) {
				mBody.transform.parent = null;
				Rigidbody bodyRd = mBody.AddComponent<Rigidbody>();
				Collider bodyCollider = mBody.AddComponent<BoxCollider>();
				bodyCollider.isTrigger = true;
				
				Transform trans = SingletonUnity<PlayerCamera>.Instance.transform;
				// With camera forward f and up u, the impulse is (2f + 0.6u)·5 = 10f + 3u; the
				// torque uses the same direction scaled by 100 in the body's local space.
				bodyRd.AddForce((trans.forward * 2 + trans.up * 0.6f) * 5f, ForceMode.Impulse);
				bodyRd.AddRelativeTorque((trans.forward * 2 + trans.up * 0.6f) * 100f, ForceMode.Impulse);
				
				// Setting -1 stops further timing and tells Exit the grenade has left the hand.
				mAttachFrameTime = -1;
			}
		}
	}
}
