/*
 * Drives a four-armed crosshair. ApplyRecoil raises its spread, mCurrentValue, and each Update
 * eases the spread back toward a rest spread, mDistance, at mSpeed per second before placing the
 * arms. InitReticle sets the spread bounds and must run before any recoil. TargetInSight changes
 * the rest spread and the color. CaluAngel turns the rest spread into the angle between the screen
 * center and a point that far out.
 */
using UnityEngine;

public class SightReticle : MonoBehaviour
{
    [SerializeField]
    public GameObject[] ReticleFour;
    [SerializeField]
    public UISprite[] ReticleSprite;
    private float mCurrentValue;
    private float mDistance;
    private float mRecoilMax;
    private float mRecoilMin;
    private float mDiffusionAngle;
    private float mSpeed;
    private bool mVisual = true;

    public void ApplyRecoil(float recoil)
    {
        this.mCurrentValue += recoil;
        // The lower bound is the rest spread, not mRecoilMin. For example, with distance 0.1, max
        // 0.5 and value 0.1, a recoil of 0.6 gives 0.5.
        this.mCurrentValue = Mathf.Clamp(this.mCurrentValue, this.mDistance, this.mRecoilMax);
    }

    public void CaluAngel()
    {
        PlayerCamera camera = SingletonUnity<PlayerCamera>.Instance;
        // mDistance is a fraction of half the screen height. For example, 0.1 on a 1080-pixel
        // screen is 54 pixels right of camera.ScreenCenter.
        float distance = this.mDistance * Screen.height / 2;
        Vector2 fix = new Vector2(distance, 0);
        Vector2 end = camera.ScreenCenter + fix;
        Vector3 offsetD = camera.camera.ScreenPointToRay(end).direction;
        Vector3 oriD = camera.camera.ScreenPointToRay(camera.ScreenCenter).direction;
        // Ray directions are unit vectors, so the dot product is the cosine, and Acos gives the
        // angle in radians.
        this.mDiffusionAngle = Mathf.Acos(Vector3.Dot(offsetD, oriD));
    }

    public void InitReticle(float recoilA, float recoilStart)
    {
        // The two arguments may come in either order: the smaller becomes the rest spread and the
        // larger caps the recoil.
        this.mRecoilMin = recoilA < recoilStart ? recoilA : recoilStart;
        this.mRecoilMax = recoilA > recoilStart ? recoilA : recoilStart;
        this.mCurrentValue = recoilStart;

        this.mDistance = this.mRecoilMin;
        // This must run after mDistance is set, because the angle comes from it. TargetInSight
        // does not rerun it.
        this.CaluAngel();
    }

    private void OnDestroy()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void SetDeccSpeed(float speed)
    {
        this.mSpeed = speed;
    }

    public void SetVisual(bool visible)
    {
        if (visible != base.gameObject.active)
        {
            base.gameObject.SetActiveRecursively(visible);
            this.mVisual = visible;
        }
    }

    public void TargetInSight(bool inSight)
    {
        if (inSight)
        {
            this.mDistance = this.mRecoilMin;
            this.ReticleColor = Color.red;
        }
        else
        {
            // Off target, the rest spread widens by a fifth, for example from 0.1 to 0.12.
            mDistance = this.mRecoilMin * 1.2f;
            this.ReticleColor = Color.white;
        }
    }

    private void Update()
    {
        if (this.mCurrentValue > this.mDistance)
        {
            // Each branch stops at mDistance, so a step larger than the remaining gap does not
            // overshoot.
            this.mCurrentValue -= this.mSpeed * Time.deltaTime;
            if (this.mCurrentValue < this.mDistance)
            {
                this.mCurrentValue = this.mDistance;
            }
        }
        else if (this.mCurrentValue < this.mDistance)
        {
            this.mCurrentValue += this.mSpeed * Time.deltaTime;
            if (this.mCurrentValue > this.mDistance)
            {
                this.mCurrentValue = this.mDistance;
            }
        }
        this.UpdatePosition();
    }

    private void UpdatePosition()
    {
        // Arms 0 to 3 sit left, right, up and down, set in world positions rather than local ones.
        ReticleFour[0].transform.position = new Vector3(-this.mCurrentValue, 0, 0);
        ReticleFour[1].transform.position = new Vector3(this.mCurrentValue, 0, 0);
        ReticleFour[2].transform.position = new Vector3(0, this.mCurrentValue, 0);
        ReticleFour[3].transform.position = new Vector3(0, -this.mCurrentValue, 0);
    }

    public Color ReticleColor
    {
        set
        {
            Color color = value;
            // Sprite 0's alpha is kept for all four sprites, so a value set through Alpha survives
            // a color change.
            color.a = ReticleSprite[0].alpha;
            ReticleSprite[0].color = color;
            ReticleSprite[1].color = color;
            ReticleSprite[2].color = color;
            ReticleSprite[3].color = color;
        }
    }

    public float Alpha
    {
        set
        {
            ReticleSprite[0].alpha = value;
            ReticleSprite[1].alpha = value;
            ReticleSprite[2].alpha = value;
            ReticleSprite[3].alpha = value;
        }
    }

    public float CurrentValue
    {
        get
        {
            return this.mCurrentValue;
        }
    }

    public float CurrentLenght
    {
        set
        {
            this.mCurrentValue = value;
        }
    }

    public float Distance
    {
        get
        {
            return this.mDistance;
        }
    }

    public float DiffusionAngle
    {
        get
        {
            return this.mDiffusionAngle;
        }
    }
}
