/*
 * Drives walking as steps: 0 plays IdleToWalk, 1 loops Walk and decides when to stop, and 2 plays
 * WalkToIdle and hands over to Idle. Enter sets up movement with the passed Navigation and
 * adjustors, including one that calls CollisionEvent on contact with other animals. Exit stops
 * movement and releases the brake.
 */
using System;
using UnityEngine;

/// <summary>
/// Walk state. Optional IdleToWalk, then looping Walk until the target is passed or a 3–5 s timer
/// ends. The current walk cycle is finished first, then WalkToIdle leads back to Idle.
/// </summary>
public class Walk : FSMState<Animal>
{
    private bool isStopping;
    private float stopLoopStart;
    private float walkTimer;
    private int step;
    private VectorXZ startDirection;

    public Walk(Animal animal)
    {
        base.Owner = animal;
    }

    /// <summary>
    /// A qualifying collision jumps straight to step 2 and brakes, so the switch to Idle follows
    /// when WalkToIdle ends.
    /// </summary>
    private void CollisionEvent(Animal self, Animal other, VectorXZ direction)
    {
        // The stop is triggered only when the other animal's Heading has a positive dot with
        // the collision direction.
        if (VectorXZ.Dot(other.Heading, direction) > 0f)
        {
            base.Owner.PlayAnim(AnimationType.WalkToIdle);
            base.Owner.IsBraking = true;
            this.step = 2;
        }
    }

    public override void Enter(int previousState, params object[] args)
    {
        this.isStopping = false;
        base.Owner.HasWalked = true;
        // args[0] must be a Navigation; a missing or wrong argument throws here.
        Navigation navigation = (Navigation) args[0];
        base.Owner.SettingMovePar(1, navigation);
        // Slot 0 is always null, and slot 2 stays null when CurrentNode is null. SetAdjustor gets all
        // three slots either way.
        Adjustor[] adjustors = new Adjustor[3];
        adjustors[0] = null;
        // Built with twice this animal's radius and the shared animal list.
        ObjectAdjustor adjustor = new ObjectAdjustor(base.Owner.Radius * 2f, ListedUnity<Animal>.List);
        adjustor.SetOnCollision(new Action<Animal, Animal, VectorXZ>(this.CollisionEvent));
        adjustors[1] = adjustor;
        if (base.Owner.CurrentNode != null)
        {
            adjustors[2] = new NodeEdgeReturn(base.Owner.CurrentNode, 0.2f);
        }
        base.Owner.SetAdjustor(adjustors);
        base.Owner.IsRunning = false;
        if (base.Owner.HasAnim(AnimationType.IdleToWalk))
        {
            base.Owner.PlayAnim(AnimationType.IdleToWalk, WrapMode.ClampForever, 0.2f);
            this.step = 0;
        }
        else
        {
            base.Owner.PlayAnim(AnimationType.Walk, WrapMode.Loop, 0.333f);
            this.step = 1;
        }
        this.stopLoopStart = 0f;
        // The initial direction to the target; step 1 compares against it to detect passing the
        // target.
        this.startDirection = (VectorXZ) (base.Owner.Navigation.TargetPosition - base.Owner.Position);
        // Fallback stop time: walking ends after 3–5 s even if the target is not reached.
        this.walkTimer = UnityEngine.Random.Range(3f, 5f);
    }

    public override void Exit(int nextState)
    {
        // Exit always stops movement and clears braking, so a switch triggered by Notify also
        // halts the animal.
        base.Owner.IsMoveStopped = true;
        base.Owner.IsBraking = false;
    }

    public override void Notify(int message, params object[] args)
    {
        switch (message)
        {
            // EventID_Flee leads to Alert, not directly to a flee state.
            case (int)Animal.MessageID.EventID_Flee:
                base.SetState((int)Animal.AnimalState.Alert, new object[0]);
                break;

            case (int)Animal.MessageID.BeAttack:
                base.SetState((int)Animal.AnimalState.Hit, new object[0]);
                break;

            case (int)Animal.MessageID.HitByWeapon:
                base.SetState((int)Animal.AnimalState.Stun, new object[0]);
                break;
        }
    }

    public void PlayWalkSound()
    {
    }

    public override void Update()
    {
        switch (this.step)
        {
            case 0:
                if (base.Owner.IsAnimDone())
                {
                    base.Owner.PlayAnim(AnimationType.Walk, WrapMode.Loop);
                    this.step = 1;
                }
                break;

            case 1:
            {
                this.walkTimer -= Time.deltaTime;
                VectorXZ rhs = (VectorXZ) (Owner.Navigation.TargetPosition - Owner.Position);
                // A dot of 0 or less means the target now lies behind the start direction. A start
                // of (4,0) and a current offset of (-0.1,0) give -0.4, so stopping begins.
                if (!this.isStopping && ((VectorXZ.Dot(this.startDirection, rhs) <= 0f) || (this.walkTimer <= 0f)))
                {
                    this.isStopping = true;
                    // The floor of normalizedTime marks the current cycle: at 2.4 it stores 2, and
                    // the stop waits until time reaches 3.0, the end of that cycle.
                    this.stopLoopStart = Mathf.FloorToInt(base.Owner.AnimState.normalizedTime);
                }
                if (this.isStopping && ((base.Owner.AnimState.normalizedTime - this.stopLoopStart) >= 1f))
                {
                    if (base.Owner.HasAnim(AnimationType.WalkToIdle))
                    {
                        base.Owner.PlayAnim(AnimationType.WalkToIdle);
                        this.step = 2;
                        base.Owner.IsBraking = true;
                    }
                    else
                    {
                        // Without WalkToIdle, the state goes straight to Idle.
                        base.SetState((int)Animal.AnimalState.Idle, new object[0]);
                        base.Owner.IsMoveStopped = true;
                    }
                }
                break;
            }
            case 2:
                if (base.Owner.IsAnimDone())
                {
                    base.SetState((int)Animal.AnimalState.Idle, new object[0]);
                    base.Owner.IsMoveStopped = true;
                }
                break;
        }
    }
}
