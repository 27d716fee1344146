using UnityEngine;

/// <summary>
/// Weapon state. Working the bolt after a shot before the weapon is ready again. Reached from a
/// shot or a reload with its reason: 1 takes the player back into the sight.
/// </summary>
public class WeaponRechamber : FSMState<Weapon>
{
    private int mReason;

    public WeaponRechamber(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId)
    {
        mReason = 0;
        PullBolt();
    }

    public override void Enter(int stateId, params object[] args)
    {
        mReason = (int)args[0];
        PullBolt();
    }

    private void PullBolt()
    {
        float speed = Owner.GetRechamberSpeed();
        if (speed <= 0f)
        {
            speed = 1f;
        }
        Owner.PlayAnim(Weapon.WeaponAnimType.PullBolt);
        Owner.SetAnimSpeed(speed);
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(Owner.WeaponAudioData.rechamber);
    }

    public override void Update()
    {
        if (Owner.IsAnimDone())
        {
            SetState(Weapon.IDLE_STATE);
            if (mReason == 1)
            {
                Owner.Player.ReturnToSight();
            }
        }
    }
}
