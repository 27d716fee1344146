/*
 * Runs as a numbered step machine in Update: 0 waits, 1 holds a nearly frozen pose, 2 waits for it
 * to end, 3 flees, 4 and 5 slerp toward the camera, and 6 polls for an attack. Random choices pick
 * one of three time ranges from paired arrays. Hits and weapon hits override any step through
 * Notify, and arriving from Stun jumps straight to the pose.
 */
using System;
using UnityEngine;

/// <summary>
/// Alert state. Idles for a random time, then holds the Vigilance pose and lets it finish.
/// Non-attackers then go to Flee. Attackers turn toward the camera and poll for an attack.
/// </summary>
public class Vigilance : FSMState<Animal>
{
    /// <summary>
    /// Counts down the step 0 idle time, then the step 1 pose hold, then the step 6 delay before
    /// polling.
    /// </summary>
    private float waitTimer;
    /// <summary>
    /// Interval between attack polls in step 6. Zero lets the first poll happen as soon as the wait
    /// ends.
    /// </summary>
    private float attackCheckTimer;
    private float extraTimer;
    private float turnElapsed;
    private float turnDuration;
    private float[] waitRanges;
    private float[] pauseRanges;
    private int step;
    private Quaternion startRotation;
    private Quaternion targetRotation;

    public Vigilance(Animal animal)
    {
        // Read as pairs: even index 0, 2 or 4 selects [0.8,1.2], [1.5,2] or [2.5,3.2] seconds.
        this.waitRanges = new float[] { 0.8f, 1.2f, 1.5f, 2f, 2.5f, 3.2f };
        // The pose hold uses the same pairing: [0.01,0.3], [0.5,0.8] or [1,1.3] seconds.
        this.pauseRanges = new float[] { 0.01f, 0.3f, 0.5f, 0.8f, 1f, 1.3f };
        this.startRotation = Quaternion.identity;
        this.targetRotation = Quaternion.identity;
        base.Owner = animal;
    }

    public override void Enter(int previousState)
    {
        this.attackCheckTimer = 0f;
        if (base.Owner.AnimState != null)
        {
            base.Owner.AnimState.wrapMode = WrapMode.Once;
        }
        // Random.Range with ints excludes the max, so this is 0, 2 or 4, always a valid pair
        // start.
        int index = UnityEngine.Random.Range(0, 3) * 2;
        this.waitTimer = UnityEngine.Random.Range(this.waitRanges[index], this.waitRanges[index + 1]);
        this.step = 0;
        // Coming from Stun, the pose starts at once. With waitTimer at 0, the step 1 countdown
        // expires on the next update.
        if (((Animal.AnimalState) previousState) == Animal.AnimalState.Stun)
        {
            this.waitTimer = 0f;
            base.Owner.PlayAnim(AnimationType.Vigilance, WrapMode.ClampForever);
            this.step = 1;
        }
    }

    public override void Notify(int message, params object[] args)
    {
        switch (message)
        {
            case (int)Animal.MessageID.BeAttack:
                base.SetState((int)Animal.AnimalState.Hit, new object[0]);
                break;

            case (int)Animal.MessageID.HitByWeapon:
                base.SetState((int)Animal.AnimalState.Stun, new object[0]);
                break;
        }
    }

    public override void Update()
    {
        switch (this.step)
        {
            case 0:
                this.waitTimer -= Time.deltaTime;
                // If the current clip is still running when time runs out, Vigilance cross-fades
                // in over 0.33 s; otherwise it starts without a fade. A speed of 0.01 nearly
                // freezes it.
                if (!base.Owner.IsAnimDone())
                {
                    if (this.waitTimer <= 0f)
                    {
                        base.Owner.PlayAnim(AnimationType.Vigilance, WrapMode.ClampForever, 0.33f);
                        base.Owner.SetPlayAnimSpeed(0.01f);
                        this.step = 1;
                        Owner.SetPlayAnimSpeed(0.01f);
                        int index = UnityEngine.Random.Range(0, 3) * 2;
                        this.waitTimer = UnityEngine.Random.Range(this.pauseRanges[index], this.pauseRanges[index + 1]);
                    }
                    break;
                }
                if (this.waitTimer <= 0f)
                {
                    base.Owner.PlayAnim(AnimationType.Vigilance, WrapMode.ClampForever);
                    base.Owner.SetPlayAnimSpeed(0.01f);
                    this.step = 1;
                    int i = UnityEngine.Random.Range(0, 3) * 2;
                    this.waitTimer = UnityEngine.Random.Range(this.pauseRanges[i], this.pauseRanges[i + 1]);
                    break;
                }
                // Until the timer runs out, Idle1 keeps looping.
                base.Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.2f);
                break;

            case 1:
                this.waitTimer -= Time.deltaTime;
                if (this.waitTimer <= 0f)
                {
                    // The pose then resumes at a random 0.7–1.8 speed, and step 2 waits for it to
                    // end.
                    base.Owner.SetPlayAnimSpeed(UnityEngine.Random.Range(0.7f, 1.8f));
                    this.step = 2;
                }
                break;

            case 2:
                if (base.Owner.IsAnimDone())
                {
                    // Non-attackers leave through Flee on the next update. Attackers begin the
                    // turn at step 4.
                    if (!base.Owner.AttackPlayer)
                    {
                        this.step = 3;
                    }
                    else
                    {
                        base.Owner.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.2f);
                        this.step = 4;
                    }
                }
                break;

            case 3:
                base.SetState((int)Animal.AnimalState.Flee, new object[0]);
                break;

            case 4:
            {
                this.startRotation = base.Owner.transform.rotation;
                Vector3 rhs = SingletonUnity<PlayerCamera>.Instance.transform.position - base.Owner.Position;
                this.targetRotation = Quaternion.LookRotation(rhs, Vector3.up);
                float angle = Quaternion.Angle(this.startRotation, this.targetRotation);
                float duration = 0f;
                if (angle > 20f)
                {
                    // Quaternion.Angle is at most 180, so angle/90 is at most 2 and the turn
                    // always lasts 2 s; for example, 135° gives 1.5, which is clamped to 2.
                    duration = Mathf.Clamp(angle / 90f, 2f, 3f);
                    // A non-negative y of forward × toCamera picks TurnRight; a negative one picks
                    // TurnLeft.
                    if (Vector3.Cross(base.Owner.transform.forward, rhs).y >= 0f)
                    {
                        base.Owner.PlayAnim(AnimationType.TurnRight, WrapMode.Loop, 0.3f);
                    }
                    else
                    {
                        base.Owner.PlayAnim(AnimationType.TurnLeft, WrapMode.Loop, 0.3f);
                    }
                }
                // At 20° or less, no turn animation plays and the duration stays 0.
                this.turnElapsed = 0f;
                this.turnDuration = duration;
                this.step = 5;
                break;
            }
            case 5:
            {
                this.turnElapsed += Time.deltaTime;
                float progress = 0f;
                if (this.turnElapsed > this.turnDuration)
                {
                    base.Owner.PlayAnim(AnimationType.TurnToIdle, WrapMode.Loop, 0.2f);
                    this.waitTimer = UnityEngine.Random.Range(0.3f, 1f);
                    this.attackCheckTimer = 0f;
                    this.step = 6;
                    // Clamping elapsed to the duration makes progress exactly 1 on the last frame.
                    // With a duration of 0, progress stays 0 and the rotation stays at its start.
                    this.turnElapsed = this.turnDuration;
                }
                if (this.turnDuration > 0f)
                {
                    progress = this.turnElapsed / this.turnDuration;
                }
                base.Owner.transform.rotation = Quaternion.Slerp(this.startRotation, this.targetRotation, MathUtil.SmoothLerpTo(0f, 1f, progress));
                // Ground alignment is refreshed after every rotation change.
                base.Owner.UpdateGround();
                break;
            }
            case 6:
                this.waitTimer -= Time.deltaTime;
                this.attackCheckTimer -= Time.deltaTime;
                // Polling starts only after the 0.3–1 s wait, then repeats every 0.1–0.25 s until
                // an attack can start.
                if ((this.waitTimer <= 0f) && (this.attackCheckTimer <= 0f))
                {
                    this.attackCheckTimer = UnityEngine.Random.Range(0.1f, 0.25f);
                    if (Animal.isCanStartAttack(base.Owner))
                    {
                        base.SetState((int)Animal.AnimalState.AttackRun, new object[0]);
                    }
                }
                break;
        }
    }
}
