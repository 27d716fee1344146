using UnityEngine;

/// <summary>
/// Stun clears Boolean_1 while active and restores the saved value on Exit.
/// </summary>
public class Stun : FSMState<Animal>
{
	private Animal.AnimalState previousState;

	private bool savedBoolean1;

	private float elapsed;

	private float stunDuration;

	private int phase = -1;

	public Stun(Animal animal)
	{
		Owner = animal;
	}

	public override void Enter(int state)
	{
		elapsed = 0f;
		previousState = (Animal.AnimalState)state;
		// Phase 1 starts timing at once, with no wait for the previous animation to end.
		phase = 1;
		Owner.Boolean_10 = true;
		savedBoolean1 = Owner.Boolean_1;
		Owner.Boolean_1 = false;
		if (!Owner.HasAnim(AnimationType.Stun))
		{
			Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.33f);
		}
		else
		{
			Owner.PlayAnim(AnimationType.Stun, WrapMode.Loop, 0.33f);
		}
		// A random speed keeps stunned animals out of sync with each other.
		Owner.SetPlayAnimSpeed(Random.Range(0.85f, 1.15f));
		stunDuration = PlayerDataManager.StunSeconds * Random.Range(0.9f, 1.2f);
	}

	/// <summary>
	/// This overload sets Boolean_7 instead of Boolean_10.
	/// </summary>
	public override void Enter(int state, params object[] args)
	{
		Owner.Boolean_7 = true;
		elapsed = 0f;
		phase = 1;
		savedBoolean1 = Owner.Boolean_1;
		Owner.Boolean_1 = false;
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
		Owner.Boolean_10 = false;
		Owner.Boolean_1 = savedBoolean1;
	}

	public override void Notify(int message, params object[] args)
	{
		if (message == 2)
		{
			// Each message 2 adds another 0.9x to 1.2x of StunSeconds, so repeated stuns stack.
			stunDuration += PlayerDataManager.StunSeconds * Random.Range(0.9f, 1.2f);
		}
	}

	public override void Update()
	{
		switch (phase)
		{
		// Phase 0 waits for the current animation to finish before looping the stun animation.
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
			// During the last show, the animal stays stunned past its duration.
			if (!(elapsed >= stunDuration) || Owner.isStartLastShow)
			{
				break;
			}
			// Flee and AttackRun resume with argument 1, and every other state goes to state 2.
			switch (previousState)
			{
			case Animal.AnimalState.Flee:
			{
				object[] fleeArgs = new object[1] { 1 };
				SetState(3, fleeArgs);
				break;
			}
			case Animal.AnimalState.AttackRun:
			{
				object[] attackArgs = new object[1] { 1 };
				SetState(6, attackArgs);
				break;
			}
			default:
				SetState(2);
				break;
			}
			break;
		}
	}
}
