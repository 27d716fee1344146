/*
 * Replays UI tweens each time the object is enabled: Awake collects the tweeners on this object,
 * or on it and its children when isNeedChild is set, and OnEnable enables, rewinds and plays each
 * one forward.
 */
using UnityEngine;

public class UIAnimControl : MonoBehaviour
{
    public bool isNeedChild = true;
    public bool isNeedCloseAlpha = false;
    UITweener[] myUITweener;
    void Awake()
    {
        if (isNeedChild)
        {
            myUITweener = GetComponentsInChildren<UITweener>();
        }
        else
        {
            myUITweener = GetComponents<UITweener>();
        }
        
    }
	void OnDisable()
	{
		
	}
    void OnEnable()
    {
        for (int i = 0; i < myUITweener.Length; ++i)
        {
            myUITweener[i].enabled = true;
            myUITweener[i].ResetToBeginning();
            myUITweener[i].PlayForward();
        }
    }
}
