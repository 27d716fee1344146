/*
 * Animal state that holds the animal in a looping Stun animation, or Idle1 when it has none, for
 * about StunSeconds, then hands control back to the state it interrupted.
 */
using UnityEngine;

/// <summary>
/// Stun clears IsRunning while active and restores the saved value on Exit.
/// </summary>
public class Stun : FSMState<Animal>
{
	/// <summary>
	/// Interrupted state, used by Update to pick the state to return to.
	/// </summary>
	private Animal.AnimalState previousState;

	private bool savedIsRunning;

	private float elapsed;

	private float stunDuration;

	/// <summary>
	/// Enter sets it to 1, and Update counts time only in phase 1.
	/// </summary>
	private int phase = -1;

	public Stun(Animal animal)
	{
		Owner = animal;
	}

	public override void Enter(int state)
	{
		elapsed = 0f;
		previousState = (Animal.AnimalState)state;
		phase = 1;
		Owner.IsBraking = true;
		savedIsRunning = Owner.IsRunning;
		Owner.IsRunning = false;
		if (!Owner.HasAnim(AnimationType.Stun))
		{
			Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.33f);
		}
		else
		{
			Owner.PlayAnim(AnimationType.Stun, WrapMode.Loop, 0.33f);
		}
		// Only this overload randomises playback speed, to 0.85 to 1.15.
		Owner.SetPlayAnimSpeed(Random.Range(0.85f, 1.15f));
		// With StunSeconds 2 the stun lasts 1.8 to 2.4 seconds before further hits extend it.
		stunDuration = PlayerDataManager.StunSeconds * Random.Range(0.9f, 1.2f);
	}

	/// <summary>
	/// This overload sets IsMoveStopped instead of IsBraking.
	/// </summary>
	public override void Enter(int state, params object[] args)
	{
		Owner.IsMoveStopped = true;
		elapsed = 0f;
		phase = 1;
		savedIsRunning = Owner.IsRunning;
		Owner.IsRunning = false;
		previousState = (Animal.AnimalState)state;
		if (!Owner.HasAnim(AnimationType.Stun))
		{
			Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.33f);
		}
		else
		{
			Owner.PlayAnim(AnimationType.Stun, WrapMode.Loop, 0.33f);
		}
		stunDuration = PlayerDataManager.StunSeconds * Random.Range(0.9f, 1.2f);
	}

	public override void Exit(int state)
	{
		Owner.IsBraking = false;
		Owner.IsRunning = savedIsRunning;
	}

	public override void Notify(int message, params object[] args)
	{
		if (message == (int)Animal.MessageID.HitByWeapon)
		{
			// Each message 2 adds another 0.9x to 1.2x of StunSeconds, so repeated stuns stack.
			stunDuration += PlayerDataManager.StunSeconds * Random.Range(0.9f, 1.2f);
		}
	}

	public override void Update()
	{
		switch (phase)
		{
		case 0:
			if (Owner.IsAnimDone())
			{
				if (!Owner.HasAnim(AnimationType.Stun))
				{
					Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.33f);
				}
				else
				{
					Owner.PlayAnim(AnimationType.Stun, WrapMode.Loop, 0.33f);
				}
				phase = 1;
			}
			break;
		case 1:
			elapsed += Time.deltaTime;
			// The stun is held past its duration while the owner's isStartLastShow is set.
			if (!(elapsed >= stunDuration) || Owner.isStartLastShow)
			{
				break;
			}
			switch (previousState)
			{
			// Flee and AttackRun are re-entered with argument 1; any other interrupted state
			// returns to Alert.
			case Animal.AnimalState.Flee:
			{
				object[] fleeArgs = new object[1] { 1 };
				SetState((int)Animal.AnimalState.Flee, fleeArgs);
				break;
			}
			case Animal.AnimalState.AttackRun:
			{
				object[] attackArgs = new object[1] { 1 };
				SetState((int)Animal.AnimalState.AttackRun, attackArgs);
				break;
			}
			default:
				SetState((int)Animal.AnimalState.Alert);
				break;
			}
			break;
		}
	}
}
