using System;
using UnityEngine;

/// <summary>
/// Runs the player's answer to an attacking animal: the attack button's tap, success and failure.
/// </summary>
public class GameInAttackControl : MonoBehaviour
{
    public void AttackFailure()
    {
        throw new NotImplementedException();
    }

    public void AttackSucceed()
    {
        throw new NotImplementedException();
    }

    public void ButtonClick()
    {
        throw new NotImplementedException();
    }
}
