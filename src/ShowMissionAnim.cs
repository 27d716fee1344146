/*
 * In Awake, collects UITweeners from this object and its children, or from this object alone, as
 * isNeedChild selects.
 */
using UnityEngine;

public class ShowMissionAnim : MonoBehaviour
{
    private UITweener[] mTweeners;
    public bool isNeedChild = true;

    private void Awake()
    {
        if (this.isNeedChild)
        {
            mTweeners = base.GetComponentsInChildren<UITweener>();
        }
        else
        {
            mTweeners = base.GetComponents<UITweener>();
        }
    }

    private void OnEnable()
    {
    }
}
