/*
 * While enabled, listens for in-game UI state changes and, on GamePreOverState, disables the top
 * menu options and opens its pre-over dialog; it subscribes only if GameInUIManager already
 * exists.
 */
using UnityEngine;

public class GamePreOverControl : MonoBehaviour
{
	private void EnterState(GameInUIManager.State state)
	{
		if (state == GameInUIManager.State.GamePreOverState)
		{
			SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
			SingletonUnity<UITopMenu>.Instance.ClikcPreOverDialog();
		}
	}

	private void OnDisable()
	{
		if (SingletonUnity<GameInUIManager>.Exists)
		{
			SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent -= EnterState;
		}
	}

	private void OnEnable()
	{
		if (SingletonUnity<GameInUIManager>.Exists)
		{
			SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent += EnterState;
		}
	}
}
