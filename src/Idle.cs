/*
 * Idle behaviour of an animal. Enter plays an idle clip at a random speed from 0.9 to 1.1. Each
 * Update first sends the animal to Walk if it stands too close to another. Otherwise it waits for
 * the current clip to finish, then plays a random extra idle, returns to Idle1, or walks off when
 * allowed. Notify maps hit and flee messages to the Hit, Alert and AttackRun states.
 */
using UnityEngine;
using System;

public class Idle : FSMState<Animal>
{
    private bool _skipPlay;
    private float _stateTime;

    public Idle(Animal animal)
    {
        Owner = animal;
    }
    public override void Enter(int fromState)
    {
        Owner.PlayAnim(AnimationType.Idle1,
            WrapMode.ClampForever).speed = UnityEngine.Random.Range(0.9f, 1.1f);
        _stateTime = Time.time;
        Owner.IsBraking = false;
        _skipPlay = false;
        // Reseeds Unity's shared random generator from the current tick count. The long is cast to
        // int unchecked, so only its low 32 bits are kept. Only this Enter overload reseeds.
        UnityEngine.Random.seed = (int)DateTime.UtcNow.Ticks;
    }
    public override void Enter(int fromState, params object[] param)
    {
        // param[0] is unboxed as an int and cast to AnimationType; an empty param array throws.
        Owner.PlayAnim((AnimationType)(int)param[0],
            WrapMode.ClampForever).speed = UnityEngine.Random.Range(0.9f, 1.1f);
        _stateTime = Time.time;
        Owner.IsBraking = false;
        _skipPlay = false;
    }
    public override void Exit(int toState)
    {

    }


    bool isNearWithOther()
    {
        int animIndex = 0;
        // Checks only animals in the owner's CurrentNode when it has one, otherwise every listed
        // animal.
        System.Collections.Generic.List<Animal> list = Owner.CurrentNode == null ? ListedUnity<Animal>.List : Owner.CurrentNode.Animals;
        for (animIndex = 0; animIndex < list.Count; ++animIndex)
        {
            if (list[animIndex] != Owner)
            {
                Vector3 dirVec = list[animIndex].Position - Owner.Position;
                float sqrMag = dirVec.sqrMagnitude;
                // Two animals count as too close when their distance is under 75 percent of the
                // sum of their Size values. Squared values are compared to avoid a square
                // root; for sizes 2 and 2 the limit is 3, so 9 is compared with sqrMag.
                float allow = (list[animIndex].Size + Owner.Size) * 0.75f;
                if (sqrMag < allow * allow)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override void Notify(int code, params object[] param)
    {
        switch (code)
        {
            case (int)Animal.MessageID.BeAttack:
                this.SetState((int)Animal.AnimalState.Hit);
                break;
            case (int)Animal.MessageID.EventID_Flee:
                this.SetState((int)Animal.AnimalState.Alert);
                break;
            case (int)Animal.MessageID.Flee:
                this.SetState((int)Animal.AnimalState.AttackRun);
                break;
        }
    }
    /// <summary>
    /// Unlike Enter, this leaves _skipPlay alone; callers set it themselves.
    /// </summary>
    private void PlayAnim(AnimationType type)
    {
        Owner.PlayAnim(type, WrapMode.ClampForever).speed = UnityEngine.Random.Range(0.9f, 1.1f);
        _stateTime = Time.time;
        Owner.IsBraking = false;
    }
    public override void Update()
    {
        // Checked every frame before any idle choice, so crowding interrupts the idle cycle at
        // once.
        if (isNearWithOther())
        {
            this.SetState((int)Animal.AnimalState.Walk, new WalkNavigation(Owner));
        }
        else
        {
            // A fourth choice, walking away, is possible only when HasWalked is false and the
            // animal is not the showcase animal. Otherwise the animal only cycles through idles.
            int count = 3;
            if (Owner.HasWalked == false && Owner.isShowCaseAnimal == false)
            {
                count = 4;
            }
            // After an extra idle (Idle2 to Idle4), the next finished clip always leads back to
            // Idle1, so two extra idles never play in a row.
            if (_skipPlay)
            {
                if (Owner.IsAnimDone())
                {
                    PlayAnim(AnimationType.Idle1);
                    _skipPlay = false;
                }
            }
            else
            {
                // A new number is drawn every frame, but each case waits for IsAnimDone, so the
                // draw made on the first frame the clip is done decides. The upper bound of Range
                // is exclusive: with count 3 the values are 0 to 2.
                switch (UnityEngine.Random.Range(0, count))
                {
                    case 0:
                        if (Owner.IsAnimDone())
                        {
                            PlayAnim(AnimationType.Idle2);
                            _skipPlay = true;
                        }
                        break;
                    case 1:
                        if (Owner.IsAnimDone())
                        {
                            PlayAnim(AnimationType.Idle3);
                            _skipPlay = true;
                        }
                        break;
                    case 2:
                        if (Owner.IsAnimDone())
                        {
                            PlayAnim(AnimationType.Idle4);
                            _skipPlay = true;
                        }
                        break;
                    case 3:
                        if (Owner.IsAnimDone())
                        {
                            this.SetState((int)Animal.AnimalState.Walk, new WalkNavigation(Owner));
                        }
                        break;
                }
            }
        }
    }
}
