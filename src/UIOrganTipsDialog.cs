/*
 * Pop-up shown by OpenDialog. Closing it plays the win sound, destroys the dialog object and moves
 * the in-game UI to the game-over state.
 */
using System;
using UnityEngine;

public class UIOrganTipsDialog : MonoBehaviour
{
    public void CloseDialog()
    {
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.Const_GameWinSound, 0.5f, 0f);
        UnityEngine.Object.Destroy(base.gameObject);
        SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
    }

    public void OpenDialog()
    {
        NGUITools.SetActive(base.gameObject, true);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
