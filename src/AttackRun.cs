using UnityEngine;

/// <summary>
/// The animal charges the player's camera and attacks once it is close.
/// </summary>
public class AttackRun : FSMState<Animal>
{
    public AttackRun(Animal animal)
    {
        Owner = animal;
    }

    public override void Enter(int fromState)
    {
        Owner.SettingMovePar(0, new TargetNavigation(Owner));
        Owner.SetAdjustor(null);
        Owner.IsRunning = true;
        Owner.PlayAnim(AnimationType.Run, WrapMode.Loop, 0.3f);
    }

    /// <summary>
    /// After a stun (args[0] is 1) the charge goes on toward the camera.
    /// </summary>
    public override void Enter(int fromState, params object[] args)
    {
        Owner.SettingMovePar(0);
        Owner.PlayAnim(AnimationType.Run, WrapMode.Loop, 0.3f);
    }

    public override void Exit(int toState)
    {
        Owner.IsMoveStopped = true;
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
        VectorXZ toCamera = SingletonUnity<PlayerCamera>.Instance.transform.position - Owner.Position;
        if (toCamera.magnitude <= Owner.Size * 2f)
        {
            SetState((int)Animal.AnimalState.Attack);
        }
    }
}
