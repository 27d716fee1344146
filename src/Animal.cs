using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hunted animal: its data, animation, movement along nodes, the states it runs (Idle, Walk,
/// Vigilance, Flee, Hit, Stun, attack, Die) and the hits it takes.
/// </summary>
public class Animal : ListedUnity<Animal>
{
    /// <summary>
    /// State ids; the states pass them to SetState and get the previous one in Enter.
    /// </summary>
    public enum AnimalState
    {
        Idle = 0,
        Walk = 1,
        Alert = 2,
        Flee = 3,
        Hit = 4,
        Attack = 5,
        AttackRun = 6,
        Stun = 10,
    }

    /// <summary>
    /// Messages given to Notify and handed to the current state.
    /// </summary>
    public enum MessageID
    {
        /// <summary>
        /// A shot or a blast is heard: the animal becomes alert, then flees.
        /// </summary>
        EventID_Flee = 0,
        BeAttack = 1,
        /// <summary>
        /// A stun grenade: the animal is stunned, longer with each one.
        /// </summary>
        HitByWeapon = 2,
        Flee = 3,
    }

    /// <summary>
    /// One body part a shot went through; string_0 is the part's name.
    /// </summary>
    public class HitResult
    {
        public string string_0;
    }

    /// <summary>
    /// What a shot did to the animal: the body part that counted and every part it went through.
    /// </summary>
    public class ShotInfo
    {
        public BodyData bodyData;
        public List<HitResult> list_0;
    }

    public int Int32_0;
    public bool Boolean_1;
    public bool Boolean_7;
    public bool Boolean_8;
    public bool Boolean_10;
    public float Single_9;
    public bool IsDie;
    public bool isShowCaseAnimal;
    public bool isStartLastShow;
    public float touchRange;

    public AnimalData AnimalData_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public AnimationState AnimationState_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public AnimationType AnimationType_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public bool AttackPlayer
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Renderer BodyRender
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public bool Boolean_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public bool Boolean_3
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public bool Boolean_4
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public bool Boolean_6
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float CollideRadius
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public FSMState<Animal> CurrentState
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Vector3 MiddlePoint
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Navigation Navigation_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Node Node_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Node Node_1
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public Vector3 Position
    {
        get
        {
            throw new NotImplementedException();
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    public Vector3 Vector3_1 { get { return Position; } set { Position = value; } }

    public float Radius
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float Single_2
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float Single_6
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float Single_7
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float Single_8
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public float Single_13
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public VectorXZ VectorXZ_0
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public static bool isCanStartAttack(Animal animal)
    {
        throw new NotImplementedException();
    }

    public static Vector3 GetShowBloodHitPoint(List<HitResult> hitResults)
    {
        throw new NotImplementedException();
    }

    public static void SettingBoundEnable(bool enable)
    {
        throw new NotImplementedException();
    }

    public bool AnimGo(int region, int moveMode, Node node)
    {
        throw new NotImplementedException();
    }

    public bool AnimGo(int region, int moveMode, int nodeIndex)
    {
        throw new NotImplementedException();
    }

    public bool AnimGo(int region, int moveMode, Node node, VectorXZ direction)
    {
        throw new NotImplementedException();
    }

    public bool DoMoreDetect(Ray ray, out List<HitResult> hitResults)
    {
        throw new NotImplementedException();
    }

    public void EndLastShow()
    {
        throw new NotImplementedException();
    }

    public void Flee(int mode, VectorXZ direction)
    {
        throw new NotImplementedException();
    }

    public void Fly()
    {
        throw new NotImplementedException();
    }

    public float GetAnimLength()
    {
        throw new NotImplementedException();
    }

    public ShotInfo GetLastShotInfo(bool clear)
    {
        throw new NotImplementedException();
    }

    public bool HasAnim(AnimationType type)
    {
        throw new NotImplementedException();
    }

    public void InitAttackPlayer()
    {
        throw new NotImplementedException();
    }

    public void InitGround()
    {
        throw new NotImplementedException();
    }

    public bool IsAnimDone()
    {
        throw new NotImplementedException();
    }

    public void Notify(int messageId, params object[] args)
    {
        throw new NotImplementedException();
    }

    public void NotifyHit()
    {
        throw new NotImplementedException();
    }

    public void NotifyHit(Weapon.WeaponShotInfo info, List<Animal> shootList, ref bool isHasShadowEyeList)
    {
        throw new NotImplementedException();
    }

    public AnimationState PlayAnim(AnimationType type)
    {
        throw new NotImplementedException();
    }

    public AnimationState PlayAnim(AnimationType type, WrapMode wrapMode)
    {
        throw new NotImplementedException();
    }

    public AnimationState PlayAnim(AnimationType type, WrapMode wrapMode, float fadeLength)
    {
        throw new NotImplementedException();
    }

    public AnimationState PlayAnim(AnimationType type, float fadeLength)
    {
        throw new NotImplementedException();
    }

    public void ProcessingHit(bool processHit)
    {
        throw new NotImplementedException();
    }

    public void RecyleNearKillAnimal(float delay)
    {
        throw new NotImplementedException();
    }

    public void SetAdjustor(Adjustor[] adjustors)
    {
        throw new NotImplementedException();
    }

    public void SetAnimalData(AnimalData animalData)
    {
        throw new NotImplementedException();
    }

    public void SetGameEnd()
    {
        throw new NotImplementedException();
    }

    public void SetNode(Node node)
    {
        throw new NotImplementedException();
    }

    public void SetPlayAnimSpeed(float speed)
    {
        throw new NotImplementedException();
    }

    public void SettingMovePar(int moveMode)
    {
        throw new NotImplementedException();
    }

    public void SettingMovePar(int moveMode, Navigation navigation)
    {
        throw new NotImplementedException();
    }

    public void SpecialProcessingHit(bool processHit)
    {
        throw new NotImplementedException();
    }

    public void StartAttack()
    {
        throw new NotImplementedException();
    }

    public void StartLastShow()
    {
        throw new NotImplementedException();
    }

    public void TestNotifyHit()
    {
        throw new NotImplementedException();
    }

    public void TestNotifyHitWalk()
    {
        throw new NotImplementedException();
    }

    public void UpdateGround()
    {
        throw new NotImplementedException();
    }
}
