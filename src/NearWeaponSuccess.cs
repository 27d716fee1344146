/*
 * Successful-counter state: plays the SuccessfulCounter clip, spawns one pooled blood effect
 * shortly after entry, and once the clip ends returns the player, camera and UI to play.
 */
using UnityEngine;

public class NearWeaponSuccess : FSMState<NearWeapon>
{
    private float succTime = 0f;
    private float bloodFxTime = 0f;

    public NearWeaponSuccess(NearWeapon nearWeapon)
    {
        this.Owner = nearWeapon;
    }

    public override void Enter(int stateId)
    {
        // The blood effect fires 0.15 s after each entry; Enter resets this timer every time.
        bloodFxTime = 0.15f;
        succTime = Owner.animation["SuccessfulCounter"].length;
        Owner.animation.Play("SuccessfulCounter");
    }

    public void PlayBloodFx()
    {
        // Skipped at the Low performance level; an effect taken from the pool is handed back to it
        // after 1.5 s.
        if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low)
        {
            string fxpath = "FX/AnimalBloodEffect";
            GameObject fxObj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(fxpath);
            
            if(null != fxObj)
            {
                fxObj.SetActiveRecursively(true);
                RecyleObject(1.5f, fxObj , fxpath);
            }            
        }
    }

    void RecyleObject(float lifeTime, GameObject obj, string path)
    {
        SingletonUnity<PoolManager>.Instance.Destory(obj, path, lifeTime);
    }


    public override void Update()
    {
        // When the clip finishes, the attack ends, the weapon is hidden and the camera and the
        // in-game UI return to play (unless the result is up already) before switching to state 3.
        if (!Owner.animation.isPlaying)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.Player.FinishAttackState();
            SingletonDontDestoryUnity<GameManger>.Instance.Player.ShowNearWeapon(false);
            SingletonUnity<PlayerCamera>.Instance.SetCameraState(PlayerCamera.State.Play);
            if (SingletonUnity<GameInUIManager>.Instance.CurrentState == GameInUIManager.State.GameAttackState)
            {
                SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePlayState);
            }
            // State 3 is the out state, which adds no behaviour of its own.
            SetState(3);
        }

        bloodFxTime -= Time.deltaTime;
        if (bloodFxTime <= 0f)
        {
            PlayBloodFx();
            // Setting the timer to float.MaxValue stops further effects until the next Enter.
            bloodFxTime = float.MaxValue;
        }
    }
}
