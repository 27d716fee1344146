/*
 * Loading screen that waits for the time GameManger gives, at least 0.5 seconds, then starts the
 * main menu music and switches the menu to its main state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILoading : MonoBehaviour
{
    private float mProgressTime = 4;
    private bool mIsFirstFocus = false;
    private bool mIsCurAssetLoad;
    private float mCurOffset;
    private float mTargetOffset;
    private float mRotateOffset;
    private List<AssetBase> mLoadAssets;
    private float mWaitTime = 1;
    private Vector3 mTargetLightEuler = new Vector3(-3.155223f, 0.7630245f, 1.417437f);
    private Vector3 mTargetCameraEuler = new Vector3(359.9283f, 222.3534f, 88.88901f);

    void EnterMainMenu()
    {
        SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MUSIC_MAIN_MENU, true, 1f);
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.MainMenuState);
    }
   
    void Start()
    {
        mWaitTime = SingletonDontDestoryUnity<GameManger>.Instance.WaitTime();
        // A zero or negative wait becomes 0.5 s.
        if (mWaitTime <= 0)
            mWaitTime = 0.5f;
        if (mWaitTime > 0)
            base.Invoke("EnterMainMenu", mWaitTime);
        else
            EnterMainMenu();
        mCurOffset = 0;
    }
}
