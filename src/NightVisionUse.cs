/*
 * Runs the weapon's night-vision raise as a state, timing the telescope animation so that it lasts
 * the requested use time. Enter with arguments stretches the animation and moves the weapon close
 * to the camera. Update then attaches the sight vision object and blacks out the screen once the
 * animation passes 60%. When the animation ends, it hands the scene index and fade time on to
 * state 6. Exit puts a reparented weapon child back in its stored pose.
 */
using UnityEngine;
using System;

public class NightVisionUse : FSMState<Weapon>
{
    private float m_visionFadeTime;
    private GameObject m_sightVisObject; // 夜视仪
    private float m_time = 0.0f;
    private float m_timer;
    private int m_curSceneIndex;

    private String m_cameraRotationPath;
    private GameObject m_weaponParentObject;
    private Transform m_wepaonOriTran;
    /// <summary>
    /// Local pose used by ChangPosition. It is relative to the player camera when the child is
    /// reparented, otherwise relative to the Owner's parent.
    /// </summary>
    private Vector3 m_positionClose = new Vector3(0.2042827f, -0.08607483f, 0.5544221f);
    private Vector3 m_rotationClose = new Vector3(355.0652f, 359.8572f, 359.2187f);

    public NightVisionUse(Weapon weapon)
    {
        this.Owner = weapon;
    }

    /// <summary>
    /// Asks the weapon to create the sight object only if it has none, then parents the object with
    /// zero offset and rotation.
    /// </summary>
    private void AttachNightVision()
    {
        if (Owner.SightVisionObject == null)
        {
            Owner.InitSightUse();
        }
        this.m_sightVisObject = this.Owner.SightVisionObject;
        if (this.m_sightVisObject != null)
        {
            this.m_sightVisObject.SetActiveRecursively(true);
            this.m_sightVisObject.transform.parent = Owner.NightVisionTransform;
            this.m_sightVisObject.transform.localPosition = Vector3.zero;
            this.m_sightVisObject.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void ChangPosition()
    {
        // With a child, only the first child moves under the camera and is tracked so that Exit
        // can return it. Without one, the Owner itself is moved.
        if (Owner.isHasChild)
        {
            Transform transform = PlayerCamera.Instance.transform;
            m_wepaonOriTran = Owner.transform.GetChild(0);
            m_wepaonOriTran.parent = transform;
            m_wepaonOriTran.localPosition = m_positionClose;
            m_wepaonOriTran.localEulerAngles = m_rotationClose;
        }
        else
        {
            Owner.transform.localPosition = m_positionClose;
            Owner.transform.localEulerAngles = m_rotationClose;
        }
    }

    public override void Enter(int stateId)
    {
        // This overload leaves the scene index, fade time, animation speed and position unchanged.
        this.m_time = 0.0f;
        this.m_sightVisObject = null;
        Owner.PlayAnim(Weapon.WeaponAnimType.Telescope, WrapMode.Once, 0f);
    }

    public override void Enter(int stateId, params object[] args)
    {
        this.m_time = 0.0f;
        // The arguments must be a boxed int, then two boxed floats. Unboxing a boxed int as float
        // throws.
        m_curSceneIndex = (int)args[0];
        m_timer = 0f;

        float useTime = (float)args[1];
        m_visionFadeTime = (float)args[2];

        m_sightVisObject = null;

        Owner.PlayAnim(Weapon.WeaponAnimType.Telescope, WrapMode.Once, 0f);

        float animLength = Owner.GetAnimLength();

        float factor = -1f;
        // Speed is the clip length divided by the use time. For example, a 2 s clip with a 1 s use
        // time gives a factor of 2, so the clip ends after 1 s.
        factor = animLength / useTime;
        Owner.SetPlayAnimSpeed(factor);

        ChangPosition();
    }

    public override void Exit(int stateId)
    {
        if (Owner.isHasChild)
        {
            // Relies on m_wepaonOriTran having been set by ChangPosition during Enter.
            m_wepaonOriTran.parent = Owner.transform;
            m_wepaonOriTran.transform.localPosition = Owner.orginal1;
            m_wepaonOriTran.transform.localEulerAngles = Owner.orgianl2;
            Owner.SetWeaponOriginPositionIdle();
        }
    }

    public override void Update()
    {
        // Checks run in order each frame: finish, then a one-time attach, then the blackout.
        // m_time acts as a flag so the blackout is shown only once.
        if (Owner.IsAnimDone())
        {
            // State 6 receives the scene index and the fade time, in that order.
            object[] objArray = new object[] { m_curSceneIndex, m_visionFadeTime };
            SetState(6, objArray);
            Owner.Sight.SightInfraredEnable(true);
            SingletonUnity<GameInUIManager>.Instance.SetBkGameObject(false);
            if (m_sightVisObject != null)
            {
                m_sightVisObject.SetActiveRecursively(false);
            }
        }
        else if (m_sightVisObject == null)
        {
            AttachNightVision();
        }
        else if (Owner.CurrentAnimationState != null && Owner.CurrentAnimationState.normalizedTime > 0.6f && this.m_time == 0f)
        {
            this.m_time = 1; //归一化时间大于0.6显示黑屏
            SingletonUnity<GameInUIManager>.Instance.SetBkGameObject(true);
        }
    }
}
