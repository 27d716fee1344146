/*
 * Death state for an Animal in its state machine. On entry it marks the animal dead and picks a
 * death animation from the state it left, the body part the last shot struck, and where the player
 * camera is relative to the animal. Each update it waits for that animation to end, then removes
 * the animal's death shadow and, for an attack death only, calls RecyleNearKillAnimal.
 */
using System;
using UnityEngine;

public class Die : FSMState<Animal>
{
    /// <summary>
    /// Set only by an Attack death, so RecyleNearKillAnimal runs just for that case; Enter clears
    /// it on each entry.
    /// </summary>
    private bool mRecyleLeft = false;

    public Die(Animal animal)
    {
        this.Owner = animal;
    }

	public override void Enter(int fromState)
    {
        mRecyleLeft = false;
        Owner.IsDie = true;

        // fromState is the state the animal was in when it died, and it chooses the animation family
        // below.
        Animal.AnimalState state = (Animal.AnimalState)fromState;
        // Any state not listed below plays no death animation, though IsDie is still set.
        switch(state)
        {
            case Animal.AnimalState.Idle:
            case Animal.AnimalState.Walk:
            case Animal.AnimalState.Hit:
            case Animal.AnimalState.Stun:
            {
                // Head or neck hits pick a side from the camera position alone; body hits first
                // check whether the camera is roughly ahead of the animal, which plays DeathFront.
                if (GetHitType() == 0)
                {
                    if (isFront())
                    {
                        // DeathLeft and DeathRight are optional clips; DeathFront is played
                        // whenever the side clip is missing.
                        if (Owner.HasAnim(AnimationType.DeathLeft))
                        {
                            Owner.PlayAnim(AnimationType.DeathLeft, 0.2f);
                        }
                        else
                        {
                            Owner.PlayAnim(AnimationType.DeathFront, 0.2f);
                        }
                    }
                    else
                    {
                        if (Owner.HasAnim(AnimationType.DeathRight))
                        {
                            Owner.PlayAnim(AnimationType.DeathRight, 0.2f);
                        }
                        else
                        {
                            Owner.PlayAnim(AnimationType.DeathFront, 0.2f);
                        }
                    }
                }
                else
                {
                    if (isMiddle())
                    {
                        Owner.PlayAnim(AnimationType.DeathFront, 0.2f);
                    }
                    else
                    {
                        if (isFront())
                        {
                            if (Owner.HasAnim(AnimationType.DeathLeft))
                            {
                                Owner.PlayAnim(AnimationType.DeathLeft, 0.2f);
                            }
                            else
                            {
                                Owner.PlayAnim(AnimationType.DeathFront, 0.2f);
                            }
                        }
                        else
                        {
                            if (Owner.HasAnim(AnimationType.DeathRight))
                            {
                                Owner.PlayAnim(AnimationType.DeathRight, 0.2f);
                            }
                            else
                            {
                                Owner.PlayAnim(AnimationType.DeathFront, 0.2f);
                            }
                        }
                    }
                }
                break;
            }
            case Animal.AnimalState.Alert:
            {
                if (Owner.HasAnim(AnimationType.VigilanceToDeath))
                {
                    Owner.PlayAnim(AnimationType.VigilanceToDeath, 0.2f);
                }
                else
                {
                    Owner.PlayAnim(AnimationType.RunDeath, 0.2f);
                }

                break;
            }
            case Animal.AnimalState.Flee:
            case Animal.AnimalState.AttackRun:
            {
                // Running animals get a head-side variant only on head or neck hits; any other hit
                // plays RunDeath.
                if (GetHitType() == 0)
                {
                    if(isFront())
                    {
                        if (Owner.HasAnim(AnimationType.RunDeathHeadLeft))
                        {
                            Owner.PlayAnim(AnimationType.RunDeathHeadLeft, 0.2f);
                        }
                        else
                        {
                            Owner.PlayAnim(AnimationType.RunDeath, 0.2f);
                        }
                    }
                    else
                    {
                        if(Owner.HasAnim(AnimationType.RunDeathHeadRight))
                        {
                            Owner.PlayAnim(AnimationType.RunDeathHeadRight, 0.2f);
                        }
                        else
                        {
                            Owner.PlayAnim(AnimationType.RunDeath, 0.2f);
                        }
                    }
                   
                }
                else
                {
                    Owner.PlayAnim(AnimationType.RunDeath, 0.2f);
                }
                 
                break;
            }
            case Animal.AnimalState.Attack:
            {
                // Marks this death for the delayed RecyleNearKillAnimal call in Update.
                mRecyleLeft = true;
                Owner.PlayAnim(AnimationType.AttackDie, 0.2f);
                break;
            }
        }
    }

    /// <summary>
    /// Returns 0 when the last shot's body part is named Head or Neck and 1 for any other part.
    /// </summary>
    private int GetHitType()
    {
        Animal.ShotInfo LastShotInfo = Owner.GetLastShotInfo(false);
        if (LastShotInfo.bodyData.BodyName.CompareTo("Head") == 0 || LastShotInfo.bodyData.BodyName.CompareTo("Neck") == 0)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// True when the camera lies on the animal's right side: with the camera at MiddlePoint plus 2
    /// units along transform.right, the ray is -2 times right, its dot is -2 and the result is
    /// true. A camera exactly in line gives 0 and false.
    /// </summary>
    private bool isFront()
    {
        Vector3 cpos = PlayerCamera.Instance.transform.position;
        Vector3 ray = (Owner.MiddlePoint - cpos);
        Vector3 right = Owner.transform.right;
        if(Vector3.Dot(ray, right) < 0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the direction from the animal to the camera is within about 45 degrees of its
    /// forward axis, since 0.7 is close to cos 45; a camera straight ahead gives 1, one directly to
    /// the side gives 0.
    /// </summary>
    private bool isMiddle()
    {
        Vector3 ray = (PlayerCamera.Instance.transform.position - Owner.MiddlePoint);
        ray.Normalize();

        Vector3 forward = Owner.transform.forward;
        if(Vector3.Dot(ray, forward) > 0.7f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The recycle call is guarded by mRecyleLeft, which is cleared before the call, so it fires
    /// once per death.
    /// </summary>
    public override void Update()
    {
        if (Owner.IsAnimDone())
        {
            ViewManager.Instance.RemoveDieShadow(Owner);
            if (mRecyleLeft)
            {
                mRecyleLeft = false;
                Owner.RecyleNearKillAnimal(1.5f);
            }
        }
    }

    
}
