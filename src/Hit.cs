/*
 * Animal state entered after a hit. If the animal attacks the player, it turns toward the player
 * camera over a time scaled by the turn angle. It then idles for most of one TurnToIdle clip and
 * moves to AttackRun once no listed animal is attacking. Otherwise it plays a hit reaction and
 * moves to Flee once that clip is 80 percent through.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hit : FSMState<Animal>
{
    /// <summary>
    /// Chosen in Enter and fixed for the rest of the state; selects which branch of Update runs.
    /// </summary>
    private bool turnToHunter;
    public Hit(Animal animal)
    {
        Owner = animal;
    }
    public override void Enter(int fromState)
    {
        _index = 0;
        if (Owner.AttackPlayer)
        {
            turnToHunter = true;
            _currentQuaternion = Owner.transform.rotation;
            // Direction from the animal to the player camera. The animal's own Position is the
            // origin of this vector.
            Vector3 forward = SingletonUnity<PlayerCamera>.Instance.transform.position - Owner.Position;
            _targetQuaternion = Quaternion.LookRotation(forward, Vector3.up);
            // Turn angle as a fraction of a half turn, never under 0.5: 90 degrees gives 0.5, 180
            // gives 1, and 30 degrees gives 0.17, raised to 0.5. The same value serves as the turn
            // duration in seconds.
            float angle = Mathf.Max(Quaternion.Angle(_currentQuaternion, _targetQuaternion) / 180f, 0.5f);
            if (Vector3.Cross(Owner.transform.forward, forward).y >= 0)
            {
                Owner.PlayAnim(AnimationType.HitTurn, WrapMode.ClampForever, 0.2f);
            }
            else
            {
                Owner.PlayAnim(AnimationType.HitTurn, WrapMode.ClampForever, 0.2f);
            }
            // Dividing the clip length by the duration makes the clip end as the turn ends: a 1.5
            // second clip over 0.5 seconds plays at speed 3.
            float speed = Owner.GetAnimLength() / angle;
            Owner.SetPlayAnimSpeed(speed);

            _currentTime = 0f;
            _turnToTime = angle;
        }
        else
        {
            if (Owner.IsWounded)
            {
                Owner.PlayAnim(AnimationType.HitToWound);
            }
            else
            {
                Owner.PlayAnim(AnimationType.HitToRun, WrapMode.Once);
            }
            turnToHunter = false;
        }
    }

    private Quaternion _targetQuaternion = Quaternion.identity;
    private Quaternion _currentQuaternion = Quaternion.identity;
    private float _currentTime = 0;
    private float _turnToTime = 0;

    private float _idleWaitTime = 0;
    /// <summary>
    /// Phase of the attacking branch: 0 while turning, 1 while idling before the attack.
    /// </summary>
    private int _index = 0;

    /// <summary>
    /// True only when no animal in the shared list has IsAttacking set. An empty list also gives
    /// true.
    /// </summary>
    public bool IsStartAttacking()
    {
        List<Animal> animals = ListedUnity<Animal>.List;
        for (int i = 0; i < animals.Count; i++)
        {
            if (animals[i].IsAttacking)
            {
                return false;
            }
        }
        return true;
    }

    public override void Notify(int code, params object[] param)
    {
        switch (code)
        {
            case (int)Animal.MessageID.BeAttack:
                this.SetState((int)Animal.AnimalState.Hit);
                break;
        }
    }

    public override void Update()
    {
        if (turnToHunter)
        {
            if (_index == 0)
            {
                _currentTime += Time.deltaTime;
                if (_currentTime >= _turnToTime)
                {
                    Owner.PlayAnim(AnimationType.TurnToIdle, WrapMode.Loop);
                    _idleWaitTime = Owner.GetAnimLength() * 0.8f;
                    _index = 1;
                }
            }
            else if (_index == 1)
            {
                _idleWaitTime -= Time.deltaTime;
                if (_idleWaitTime <= 0f)
                {
                    if (IsStartAttacking())
                    {
                        SetState((int)Animal.AnimalState.AttackRun);
                    }
                    else
                    {
                        // Another animal is attacking, so wait a random 0.5 to 1 seconds and test
                        // again.
                        _idleWaitTime = UnityEngine.Random.Range(0.5f, 1f);
                    }
                }
            }
            // _currentTime stops growing after phase 0, so the clamped fraction stays at 1 and the
            // rotation holds the target on every frame of phase 1.
            Owner.transform.rotation = Quaternion.Slerp(_currentQuaternion, _targetQuaternion, MathUtil.SmoothLerp(0, 1, Mathf.Clamp01(_currentTime / _turnToTime)));
            Owner.UpdateGround();
        }
        else
        {
            if (Owner.AnimState.normalizedTime > 0.8f)
            {
                this.SetState((int)Animal.AnimalState.Flee);
            }
        }

    }
}
