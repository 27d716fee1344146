/*
 * Models a sight's zoom and its thermal battery. The constructor takes the zoom limits from the
 * weapon data and the battery life from the vision data. SetZoomAmount and SetToSight turn a zoom
 * ratio into a power, which PlayerCamera turns into a field of view. Update must be called each
 * frame by the owner of this plain class. While the thermal view is on and the sight is not zoomed
 * in, Update drains the charge, then runs a flickering warning countdown, and finally forces the
 * view back to default. In every other case it recharges. ViewManager and AudioManager carry the
 * visual and sound effects.
 */
using UnityEngine;

public class Sight
{
    private bool mSightEnable;
    private float mSightBatteryTimer;
    private float mSightBatteryLife;
    private float mSightBatteryWarningVoltage;
    private SightType mSightType;
    private InfraredManager.ViewMode mInfraredDefaultMode;
    private float mMinPower = 1f;
    private float mMaxPower = 20f;
    private float mCurrentPower = 1f;
    /// <summary>
    /// Starts at -1, so the first SetZoomAmount with any ratio of 0 or more applies and updates the
    /// power.
    /// </summary>
    private float mZoomRatio = -1f;
    private float mSightPowerFull = 1f;
    private float mTimeMax = 1.5f;
    private bool mIsZoomIn;
    private bool mIsZoomOut;
    private bool mbInfrared;
    private float mBatteryDeccSpeed = 1f;
    private bool mUserBatterLife;

    public Sight(WeaponData weaponData, WeaponData visionData)
    {
        this.mSightType = weaponData.sightType;
        this.mMaxPower = weaponData.maxPower;
        this.mMinPower = weaponData.minPower;
        if (this.mSightType != SightType.Scope)
        {
            // Non-scope sights zoom only from 1 up to at most mTimeMax, so a maxPower of 4 becomes
            // 1.5.
            this.mMaxPower = Mathf.Clamp(this.mMaxPower, 0f, this.mTimeMax);
            this.mMinPower = 1f;
        }
        this.mSightBatteryLife = visionData.batteryLife;
        // Sets the seconds of flicker warning after the charge runs out. A life of 10 gives 2, a
        // life of 30 gives 6, which is clamped to 4, and a life of 2 gives 0.4, which is raised to
        // 1.
        this.mSightBatteryWarningVoltage = Mathf.Clamp(this.mSightBatteryLife * 0.2f, 1f, 4f);
        this.mSightBatteryTimer = this.mSightBatteryWarningVoltage;
        this.mSightEnable = false;
        this.mIsZoomIn = false;
        this.mIsZoomOut = false;
        this.mbInfrared = false;
        this.mBatteryDeccSpeed = 0f;
        // A battery life of zero or less leaves the drain speed at 0, so the charge never falls.
        if (this.mSightBatteryLife > 0f)
        {
            // The charge runs from 1 to 0, so a life of 10 drains a full sight in 10 seconds of
            // use.
            this.mBatteryDeccSpeed = 1f / this.mSightBatteryLife;
        }
    }

    public void SetToIdle()
    {
    }

    public void SetToSight()
    {
        this.UpdatePower();
    }

    public void SetZoomAmount(float zoomRatio, bool apply)
    {
        if (zoomRatio != this.mZoomRatio && apply)
        {
            this.mZoomRatio = zoomRatio;
            this.UpdatePower();
        }
    }

    public void SightInfraredEnable(bool enable)
    {
        if (!enable)
        {
            SingletonUnity<ViewManager>.Instance.SetDefaultMode();
            this.SightEnable = false;
        }
        else
        {
            SingletonUnity<ViewManager>.Instance.SetInfrareMode();
            this.SightEnable = true;
            // The switch-on sound plays only when some charge remains.
            if (this.SightPowerFull > 0f)
            {
                SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_THERMAL_ON);
            }
        }
    }

    public void Update()
    {
        // Coolant (UserBatterLife) keeps the sight cool for the rest of the mission: at full charge.
        if (this.mUserBatterLife)
        {
            this.mSightPowerFull = 1f;
        }
        if (this.mSightEnable && !this.mIsZoomIn)
        {
            if (this.mSightPowerFull > 0f)
            {
                this.mSightPowerFull -= Time.deltaTime * this.mBatteryDeccSpeed;
                if (this.mSightPowerFull <= 0f)
                {
                    this.mSightPowerFull = 0f;
                }
                SingletonUnity<ViewManager>.Instance.Flickering = false;
            }
            else if (this.mSightBatteryTimer > 0f)
            {
                // The charge is empty, so count down the warning while the view flickers.
                this.mSightBatteryTimer -= Time.deltaTime;
                if (this.mSightBatteryTimer <= 0f)
                {
                    this.mSightBatteryTimer = 0f;
                }
                SingletonUnity<ViewManager>.Instance.Flickering = true;
            }
            else
            {
                // The warning is over, so force the default view. Setting mIsZoomOut makes
                // HasPower demand a nearly full charge from here on.
                this.mIsZoomOut = true;
                SingletonUnity<ViewManager>.Instance.Flickering = false;
                this.SightEnable = false;
                SingletonUnity<ViewManager>.Instance.SetDefaultMode();
            }
        }
        else if (this.mIsZoomIn)
        {
            // While zoomed in, the sight recharges at 0.2 per second (5 seconds from empty to
            // full) and rearms the warning timer.
            this.mSightBatteryTimer = this.mSightBatteryWarningVoltage;
            this.mSightPowerFull += Time.deltaTime * 0.2f;
            if (this.mSightPowerFull > 1f)
            {
                this.mSightPowerFull = 1f;
            }
        }
        else
        {
            // Idle recharge is 0.005 per second, which takes 200 seconds from empty to full.
            this.mSightBatteryTimer = this.mSightBatteryWarningVoltage;
            this.mSightPowerFull += Time.deltaTime * 0.005f;
            if (this.mSightPowerFull > 1f)
            {
                this.mSightPowerFull = 1f;
            }
        }
    }

    public void UpdatePower()
    {
        // Maps the ratio to power linearly: with min 1, max 20 and ratio 0.5, the power is 10.5.
        float powerRange = this.mMaxPower - this.mMinPower;
        this.mCurrentPower = this.mMinPower + (powerRange * this.mZoomRatio);
        SingletonUnity<PlayerCamera>.Instance.SetFovFromPower(this.mCurrentPower);
    }

    public bool IsZoomOut
    {
        get
        {
            return this.mIsZoomOut;
        }
    }

    public bool HasPower
    {
        get
        {
            if (this.mIsZoomOut)
            {
                // After a forced shut-off, the sight counts as powered only when it is nearly
                // full, not at the first bit of recharge.
                return (this.mSightPowerFull > 0.98f);
            }
            return (this.mSightPowerFull > 0f);
        }
    }

    public bool IsZoomIn
    {
        get
        {
            return this.mIsZoomIn;
        }
        set
        {
            this.mIsZoomIn = value;
            if (this.mIsZoomIn)
            {
                SingletonUnity<ViewManager>.Instance.Flickering = false;
                // Zooming in stops the flicker and sets the shader global _ThermalLuminance to
                // full.
                Shader.SetGlobalFloat("_ThermalLuminance", 1f);
            }
        }
    }

    public bool SightEnable
    {
        get
        {
            return this.mSightEnable;
        }
        set
        {
            mSightEnable = value;
        }
    }

    public bool UserBatterLife
    {
        get
        {
            return this.mUserBatterLife;
        }
        set
        {
            this.mUserBatterLife = value;
        }
    }

    /// <summary>
    /// True while Update recharges the sight rather than draining it.
    /// </summary>
    public bool bIsChaingetime
    {
        get
        {
            return !this.mSightEnable || this.mIsZoomIn;
        }
    }

    public SightType CurrentSightType
    {
        get
        {
            return this.mSightType;
        }
    }

    public float CurrentPower
    {
        get
        {
            return this.mCurrentPower;
        }
    }

    public float MaxPower
    {
        get
        {
            return this.mMaxPower;
        }
    }

    public float MinPower
    {
        get
        {
            return this.mMinPower;
        }
    }

    public float ZoomRatio
    {
        get
        {
            return this.mZoomRatio;
        }
    }

    public float SightPowerFull
    {
        get
        {
            return this.mSightPowerFull;
        }
    }

    public float BatteryTimer
    {
        get
        {
            return this.mSightBatteryTimer;
        }
    }

    public enum SightType
    {
        Normal,
        Scope,
        Undefine
    }
}
