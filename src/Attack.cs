using UnityEngine;

/// <summary>
/// The animal's attack on the player, which the player answers with the attack button: the
/// animal stands at the player and the in-game UI turns to the attack.
/// </summary>
public class Attack : FSMState<Animal>
{
    public Attack(Animal animal)
    {
        Prop_0 = animal;
    }

    public override void Enter(int fromState)
    {
        Prop_0.PlayAnim(AnimationType.Attack, WrapMode.ClampForever, 0.2f);
        SingletonDontDestoryUnity<GameManger>.Prop_0.StartAttack(Prop_0);
    }

    /// <summary>
    /// The attack plays on at its own speed again.
    /// </summary>
    public void ReturnAnimaSpeed()
    {
        Prop_0.SetPlayAnimSpeed(1f);
    }
}
