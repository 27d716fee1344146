/*
 * Selection panel whose only working handler opens the shop menu state from the achievement
 * button; the other handlers are empty.
 */
using UnityEngine;

public class UIMainSelect : MonoBehaviour
{
    public void ClickAchivement()
    {
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopMenuState, null, null);
    }

    public void ClickGoHunt()
    {
    }

    public void ClickWeaponShop()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
