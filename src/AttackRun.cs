using UnityEngine;

/// <summary>
/// The animal charges the player's camera and attacks once it is close.
/// </summary>
public class AttackRun : FSMState<Animal>
{
    public AttackRun(Animal animal)
    {
        Prop_0 = animal;
    }

    public override void Enter(int fromState)
    {
        Prop_0.SettingMovePar(0, new TargetNavigation(Prop_0));
        Prop_0.SetAdjustor(null);
        Prop_0.Boolean_1 = true;
        Prop_0.PlayAnim(AnimationType.Run, WrapMode.Loop, 0.3f);
    }

    /// <summary>
    /// After a stun (args[0] is 1) the charge goes on toward the camera.
    /// </summary>
    public override void Enter(int fromState, params object[] args)
    {
        Prop_0.SettingMovePar(0);
        Prop_0.PlayAnim(AnimationType.Run, WrapMode.Loop, 0.3f);
    }

    public override void Exit(int toState)
    {
        Prop_0.Boolean_7 = true;
    }

    public override void Notify(int message, params object[] args)
    {
        if (message == (int)Animal.MessageID.HitByWeapon)
        {
            SetState((int)Animal.AnimalState.Stun);
        }
    }

    /// <summary>
    /// The attack starts two sizes from the camera on the ground.
    /// </summary>
    public override void Update()
    {
        VectorXZ toCamera = SingletonUnity<PlayerCamera>.Prop_0.transform.position - Prop_0.Position;
        if (toCamera.magnitude <= Prop_0.Single_8 * 2f)
        {
            SetState((int)Animal.AnimalState.Attack);
        }
    }
}
