/// <summary>
/// Weapon state. Taking the weapon back up after it was put away. A prop hands on args[0], 1 when
/// the player was in the sight before, and the night vision its fade time in args[1]: the player
/// then goes back into the sight, over that time.
/// </summary>
public class WeaponIn : FSMState<Weapon>
{
    private int mSighted;
    private float mSightTime;

    public WeaponIn(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId)
    {
        mSighted = 0;
        Owner.PlayAnim(Weapon.WeaponAnimType.TakeOut);
    }

    public override void Enter(int stateId, params object[] args)
    {
        mSighted = (int)args[0];
        mSightTime = args.Length > 1 ? (float)args[1] : -1f;
        Owner.PlayAnim(Weapon.WeaponAnimType.TakeOut);
    }

    public override void Update()
    {
        if (Owner.IsAnimDone())
        {
            SetState(Weapon.IDLE_STATE);
            if (mSighted == 1)
            {
                Owner.Player.ReturnToSight(mSightTime);
            }
        }
    }
}
