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
        Prop_0 = weapon;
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
        float speed = Prop_0.GetRechamberSpeed();
        if (speed <= 0f)
        {
            speed = 1f;
        }
        Prop_0.PlayAnim(Weapon.WeaponAnimType.PullBolt);
        Prop_0.SetAnimSpeed(speed);
        SingletonDontDestoryUnity<AudioManager>.Prop_0.PlaySound(Prop_0.WeaponAudioData.rechamber);
    }

    public override void Update()
    {
        if (Prop_0.IsAnimDone())
        {
            SetState(Weapon.IDLE_STATE);
            if (mReason == 1)
            {
                Prop_0.Player_0.ReturnToSight();
            }
        }
    }
}
