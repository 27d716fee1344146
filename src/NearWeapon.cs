/*
 * Melee weapon component that holds a four-state machine (approach, success, failure, out) and
 * updates it every frame; it can also hide or show its meshes. Each state gets this component as
 * its owner and plays clips on its animation. Callers switch states through SetState using the
 * enum's integer values.
 */
using UnityEngine;

public class NearWeapon : MonoBehaviour
{
    /// <summary>
    /// The values are state-machine slots; s_weapon_in_max only sets the machine's size.
    /// </summary>
    private enum eWeaponIn
    {
        s_weapon_in_close = 0,
        s_weapon_in_counter = 1,
        s_weapon_in_miss = 2,
        s_weapon_in_out = 3,
        s_weapon_in_max = 4,
    }

    public Transform BloodFXPointTransform;

    private MeshRenderer[] meshRenderers;
	private StateMachine<NearWeapon> stateMachine;
    private bool weaponVisible = true;

    void Awake()
    {
        this.stateMachine = new StateMachine<NearWeapon>(this, (int)eWeaponIn.s_weapon_in_max);

        this.stateMachine.AddState(new NearWeaponIn(this), (int)eWeaponIn.s_weapon_in_close);//NearWeaponIn 靠近
        this.stateMachine.AddState(new NearWeaponSuccess(this), (int)eWeaponIn.s_weapon_in_counter);//NearWeaponSuccess 成功(变杀戮方式)
        this.stateMachine.AddState(new NearWeaponFailure(this), (int)eWeaponIn.s_weapon_in_miss);//NearWeaponFailure 失败(变杀戮方式)
        this.stateMachine.AddState(new NearWeaponNone(this), (int)eWeaponIn.s_weapon_in_out);//NearWeaponNone 离开

        // Renderers are cached once here, so SetWeaponVisual affects only children present at
        // Awake; the blood point assigned in the inspector is replaced by this child lookup.
        this.meshRenderers = this.gameObject.GetComponentsInChildren<MeshRenderer>();
        BloodFXPointTransform = TransformUtil.FindChildTransform(this.transform, "Blood_FX_Point");
    }


    public void SetState(int state)
    {
        this.stateMachine.SetState(state);
    }

    public void SetWeaponVisual(bool visible)
    {
        // Does nothing when visibility is unchanged.
        if (this.weaponVisible != visible)
        {
            this.weaponVisible = visible;
            if (this.meshRenderers != null)
            {
                for (int i = 0; i < this.meshRenderers.Length; i++)
                {
                    this.meshRenderers[i].enabled = visible;
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        this.stateMachine.Update();
    }
}
