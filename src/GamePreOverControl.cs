using UnityEngine;

public class GamePreOverControl : MonoBehaviour
{
	private void EnterState(GameInUIManager.State state)
	{
		if (state == GameInUIManager.State.GamePreOverState)
		{
			SingletonUnity<UITopMenu>.Prop_0.SetEnableOptions(false);
			SingletonUnity<UITopMenu>.Prop_0.ClikcPreOverDialog();
		}
	}

	private void OnDisable()
	{
		if (SingletonUnity<GameInUIManager>.Boolean_0)
		{
			SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent -= EnterState;
		}
	}

	private void OnEnable()
	{
		if (SingletonUnity<GameInUIManager>.Boolean_0)
		{
			SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent += EnterState;
		}
	}
}
