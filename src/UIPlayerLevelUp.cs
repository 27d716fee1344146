/*
 * Level-up popup: OpenDialog shows the player's level and reward, plays the animation and sound,
 * then closes itself after 2.5 seconds by calling ClickoK, which goes through UITopMenu.
 */
using UnityEngine;

public class UIPlayerLevelUp : MonoBehaviour
{
	public UILabel ShowInfo;

	public UILabel ShowRewardInfo;

	public void ClickoK()
	{
		SingletonUnity<UITopMenu>.Instance.CloseDialog();
	}

	public void CloseDialog()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void OpenDialog()
	{
		NGUITools.SetActive(base.gameObject, true);
		base.animation.Play();
		this.ShowInfo.text = PlayerDataManager.GetPlayerLevel().ToString();
		this.ShowRewardInfo.text = "+" + PlayerDataManager.GetPlayerLevelupReward().ToString();
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_LEVEL_UP);
		base.Invoke("ClickoK", 2.5f);
	}
}
