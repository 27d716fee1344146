/*
 * Credits dialog; its close button destroys it and removes dialog 10 from the menu manager.
 */
using UnityEngine;

public class UICreditsDialog : MonoBehaviour
{
    public void ClickClose()
    {
        Destroy(gameObject);
        SingletonUnity<MenuUIManager>.Instance.RemoveDialog(10);
    }
}
