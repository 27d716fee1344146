/*
 * Drives the weapon's walking animations as a state of the weapon state machine. Enter picks a
 * phase from the previous state. Update, called each frame, plays start, loop or end animations
 * while the owner's event state says the player walks, and hands control to the idle state once
 * walking stops.
 */
using UnityEngine;


/// <summary>
/// 走路状态
/// </summary>
public class WeaponWalk : FSMState<Weapon>
{
    private float stepTime;
    
    /// <summary>
    /// Phase 0 waits for the animation already playing, as after a shot, to finish. Phase 1 runs
    /// the walk animations. Phase 3 is set after leaving for idle; it matches no case, so Update
    /// does nothing more until the next Enter.
    /// </summary>
    private int walkPhase = -1;

    public WeaponWalk(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int previousState, params object[] args)
    {
        // 在射击状态中进来，就不走前摇，直接后摇
        // 面板中的走路状态进来，直接处理
        if (previousState != Weapon.ONESHOT_STATE && previousState != Weapon.MORESHOT_STATE)
        {
            // 播放前摇
            walkPhase = 1;
            Owner.PlayAnim(Weapon.WeaponAnimType.MoveStart);
        }
        else
        {
            // 播放后摇
            walkPhase = 0;
        }
        stepTime = Time.time;

        PlayWalkSound();
    }
    private void PlayWalkSound()
    {
    }

    public override void Update()
    {
        bool eventMove = Owner.CurrentEventState == Weapon.EventState.WalkOne || Owner.CurrentEventState == Weapon.EventState.WalkTwo;
        bool isAnimDone = Owner.IsAnimDone();

        switch (walkPhase)
        {
            case 0:
                if (eventMove)
                {
                    if (isAnimDone)
                    {
                        // 后摇到头后播放走路
                        walkPhase = 1;
                        Owner.PlayAnim(Weapon.WeaponAnimType.MoveStart, WrapMode.ClampForever);
                    }
                }
                else
                {
                    // 检查到切换事件后，切换到指定状态
                    SetState(Weapon.IDLE_STATE);
                    walkPhase = 3;
                }
                break;
            case 1:
                if (eventMove)
                {
                    if (isAnimDone)
                    {
                        // Replays Move each time the previous clip ends, which keeps the walk
                        // cycle going.
                        Owner.PlayAnim(Weapon.WeaponAnimType.Move);
                    }
                }
                else
                {
                    // 停止前摇
                    // 播放后摇
                    Owner.PlayAnim(Weapon.WeaponAnimType.MoveEnd);
                    // 检查到切换事件后，切换到指定状态
                    SetState(Weapon.IDLE_STATE);
                    walkPhase = 3;
                }
                break;
        }

        PlayWalkSound();
    }
}
