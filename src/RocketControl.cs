/*
 * Flies a pooled rocket in a straight line from a start point toward a target, taking the distance
 * divided by the weapon's velocity, and adds the camera's horizontal velocity each frame. When the
 * flight time runs out it explodes at the target. If a linecast from the launch point to its
 * current position first hits layers 9, 11 or 21, it explodes there instead. Either way it then
 * returns itself to the pool under the rocket path.
 */
using UnityEngine;


public class RocketControl : MonoBehaviour
{
    Vector3 origin = Vector3.zero;
    Vector3 target = Vector3.zero;
    Vector3 targetHeight = Vector3.zero;

    Vector3 selfVec3Position = Vector3.zero;

    Vector3 curve = Vector3.zero;

    Transform thisTransform;
    Vector3 originPos;
    float moveTime;
    float time;
    float speed;

    Weapon weapon;

    bool isBoom;

    public void Init(Weapon weaponData, Vector3 from, Vector3 to)
    {
        selfVec3Position = SingletonUnity<PlayerCamera>.Instance.Velocity;
        selfVec3Position.y = 0;

        thisTransform = transform;
        thisTransform.parent = null;

        origin = from;
        target = to;

        speed = weaponData.WeaponData.velocity;

        // For example, a target 30 units away at velocity 15 gives a flight time of 2 seconds.
        moveTime = Vector3.Distance(to, from) / speed;

        Vector3 normalPath = (target - origin);

        targetHeight = normalPath.normalized;

        float getTra = (moveTime * moveTime);

        curve = 2 * ((target - origin) - selfVec3Position * moveTime) / getTra;

        originPos = from;

        isBoom = false;

        weapon = weaponData;

        time = 0;

        Debug.Log(moveTime);
    }

    private void Start()
    {
    }

    void Update()
    {
        time += Time.deltaTime;

        if (time > moveTime)
        {
            // isBoom keeps later frames past the flight time from exploding again.
            if (isBoom == false)
            {
                Messager.OnExplosion(target, "WeaponFire/Explosion");
                SingletonUnity<PoolManager>.Instance.DeactiveGameObject("WeaponBullets/rocket", this.gameObject);
                isBoom = true;
            }
        }
        else
        {
            thisTransform.position += (targetHeight * Time.deltaTime * speed) + (selfVec3Position * Time.deltaTime);

            if (Physics.Linecast(originPos, thisTransform.position, 1 << 9 | 1 << 11 | 1 << 21))
            {
                target = thisTransform.transform.position;

                Messager.OnExplosion(target, "WeaponFire/Explosion");

                SingletonUnity<PoolManager>.Instance.DeactiveGameObject("WeaponBullets/rocket", this.gameObject);

                isBoom = true;
            }
        }
    }
}
