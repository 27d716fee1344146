using System;

/// <summary>
/// The animal's attack on the player, which the player answers with the attack button.
/// </summary>
public class Attack : FSMState<Animal>
{
    public void ReturnAnimaSpeed()
    {
        throw new NotImplementedException();
    }
}
