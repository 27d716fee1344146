using System;
using UnityEngine;

public class Die : FSMState<Animal>
{
    private bool mRecyleLeft = false;

    public Die(Animal machine)
    {
        this.fsm = machine;
    }

	public override void Enter(int param)
    {
        mRecyleLeft = false;
        fsm.IsDie = true;

        // param is the state the animal was in when it died, and it chooses the animation family
        // below.
        Animal.AnimalState state = (Animal.AnimalState)param;
        switch(state)
        {
            case Animal.AnimalState.Idle:
            case Animal.AnimalState.Walk:
            case Animal.AnimalState.Hit:
            case Animal.AnimalState.Stun:
            {
                // Hit type 0 means a head or neck shot, which always plays a sideways death; a
                // body shot can still play the frontal one.
                if (GetHitType() == 0)
                {
                    if (isFront())
                    {
                        // DeathLeft is optional per animal, so DeathFront is the fallback; every
                        // branch ends in an animation present on all animals.
                        if (fsm.HasAnim(AnimationType.DeathLeft))
                        {
                            fsm.PlayAnim(AnimationType.DeathLeft, 0.2f);
                        }
                        else
                        {
                            fsm.PlayAnim(AnimationType.DeathFront, 0.2f);
                        }
                    }
                    else
                    {
                        if (fsm.HasAnim(AnimationType.DeathRight))
                        {
                            fsm.PlayAnim(AnimationType.DeathRight, 0.2f);
                        }
                        else
                        {
                            fsm.PlayAnim(AnimationType.DeathFront, 0.2f);
                        }
                    }
                }
                else
                {
                    // When the camera is roughly in front of the animal, a frontal death is played
                    // whatever side it is on.
                    if (isMiddle())
                    {
                        fsm.PlayAnim(AnimationType.DeathFront, 0.2f);
                    }
                    else
                    {
                        if (isFront())
                        {
                            if (fsm.HasAnim(AnimationType.DeathLeft))
                            {
                                fsm.PlayAnim(AnimationType.DeathLeft, 0.2f);
                            }
                            else
                            {
                                fsm.PlayAnim(AnimationType.DeathFront, 0.2f);
                            }
                        }
                        else
                        {
                            if (fsm.HasAnim(AnimationType.DeathRight))
                            {
                                fsm.PlayAnim(AnimationType.DeathRight, 0.2f);
                            }
                            else
                            {
                                fsm.PlayAnim(AnimationType.DeathFront, 0.2f);
                            }
                        }
                    }
                }
                break;
            }
            case Animal.AnimalState.Alert:
            {
                // VigilanceToDeath is optional; RunDeath stands in for it.
                if (fsm.HasAnim(AnimationType.VigilanceToDeath))
                {
                    fsm.PlayAnim(AnimationType.VigilanceToDeath, 0.2f);
                }
                else
                {
                    fsm.PlayAnim(AnimationType.RunDeath, 0.2f);
                }

                break;
            }
            case Animal.AnimalState.Flee:
            case Animal.AnimalState.AttackRun:
            {
                // Only head or neck shots pick a sideways run death; body shots always use
                // RunDeath.
                if (GetHitType() == 0)
                {
                    if(isFront())
                    {
                        if (fsm.HasAnim(AnimationType.RunDeathHeadLeft))
                        {
                            fsm.PlayAnim(AnimationType.RunDeathHeadLeft, 0.2f);
                        }
                        else
                        {
                            fsm.PlayAnim(AnimationType.RunDeath, 0.2f);
                        }
                    }
                    else
                    {
                        if(fsm.HasAnim(AnimationType.RunDeathHeadRight))
                        {
                            fsm.PlayAnim(AnimationType.RunDeathHeadRight, 0.2f);
                        }
                        else
                        {
                            fsm.PlayAnim(AnimationType.RunDeath, 0.2f);
                        }
                    }
                   
                }
                else
                {
                    fsm.PlayAnim(AnimationType.RunDeath, 0.2f);
                }
                 
                break;
            }
            case Animal.AnimalState.Attack:
            {
                // An animal killed mid-attack is recycled once the animation ends; see Update.
                mRecyleLeft = true;
                fsm.PlayAnim(AnimationType.AttackDie, 0.2f);
                break;
            }
        }
    }

    private int GetHitType()
    {
        Animal.ShotInfo LastShotInfo = fsm.GetLastShotInfo(false);
        // The body part names are compared exactly, with case counted; any other part counts as a
        // body shot.
        if (LastShotInfo.bodyData.BodyName.CompareTo("Head") == 0 || LastShotInfo.bodyData.BodyName.CompareTo("Neck") == 0)
        {
            return 0;
        }

        return 1;
    }

    private bool isFront()
    {
        Vector3 cpos = PlayerCamera.Instance.transform.position;
        Vector3 ray = (fsm.MiddlePoint - cpos);
        Vector3 right = fsm.transform.right;
        // A negative dot with the animal's right axis means the camera lies to the animal's right,
        // and isFront then returns true.
        if(Vector3.Dot(ray, right) < 0f)
        {
            return true;
        }

        return false;
    }

    private bool isMiddle()
    {
        Vector3 ray = (PlayerCamera.Instance.transform.position - fsm.MiddlePoint);
        ray.Normalize();

        Vector3 forward = fsm.transform.forward;
        // 0.7 is about cos 45°, so the camera must sit within about 45° of the animal's forward
        // axis.
        if(Vector3.Dot(ray, forward) > 0.7f)
        {
            return true;
        }

        return false;
    }

    public override void Update()
    {
        // Runs on every frame after the animation ends, so RemoveDieShadow has to tolerate being
        // called again.
        if (fsm.IsAnimDone())
        {
            ViewManager.Instance.RemoveDieShadow(fsm);
            if (mRecyleLeft)
            {
                // Cleared first so the recycle is requested only once.
                mRecyleLeft = false;
                fsm.RecyleNearKillAnimal(1.5f);
            }
        }
    }

    
}
