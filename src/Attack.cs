using UnityEngine;

/// <summary>
/// The animal's attack on the player, which the player answers with the attack button: the
/// animal stands at the player and the in-game UI turns to the attack.
/// </summary>
public class Attack : FSMState<Animal>
{
    public Attack(Animal animal)
    {
        Owner = animal;
    }

    public override void Enter(int fromState)
    {
        Owner.PlayAnim(AnimationType.Attack, WrapMode.ClampForever, 0.2f);
        SingletonDontDestoryUnity<GameManger>.Instance.StartAttack(Owner);
    }

    /// <summary>
    /// The attack plays on at its own speed again.
    /// </summary>
    public void ReturnAnimaSpeed()
    {
        Owner.SetPlayAnimSpeed(1f);
    }
}
