/*
 * Drives the achievement menu screen. Awake subscribes to MenuUIManager's enter and exit events
 * and OnDestroy unsubscribes. Entering the achievement state builds one pooled item per
 * achievement under the grid; exiting returns the items to the pool. Update runs a small state
 * machine for the grade-earned effect started through PlayGetEffect, and UpdateGetList recentres
 * the scroll view on the index from AchievementManager after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAchievementState : MonoBehaviour {
    public UIGrid uiGrid;
    public UIScrollView uiScrollView;
    public UICenterOnChild uiCenterOnChild;
    public GameObject gradeAnimalObject;
    public GameObject scanLineObject;
    public GameObject partileSystemObject;
    /// <summary>
    /// Countdown in seconds for the current effect step.
    /// </summary>
    float getEffectTimer = 0f;
    /// <summary>
    /// -1 is idle; 0 shows the grade animation and scan line, 1 waits before swapping the grade
    /// animation for particles, 2 waits then shows the scan line, and 3 waits before hiding
    /// everything.
    /// </summary>
    int getEffectState = -1;
    List<GameObject> listItem = new List<GameObject>();
    List<AchievementData> achievementList;
    ItemPool itemPool;
    Transform playGreadTransform = null;
    Vector3 playGreadLocalPosition;
    List<UIWidget> uiWidgetSpriteList = new List<UIWidget>();

    /// <summary>
    /// Index last centred on; -1 makes the next delayed centring run even for an index used on a
    /// previous visit.
    /// </summary>
    int currentCenterIndex;
    // Use this for initialization
    void Awake()
    {
        // The handlers are hooked only when the manager already exists; otherwise this screen does
        // not react to state changes.
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.ExitState += ExitState;
            SingletonUnity<MenuUIManager>.Instance.EnterFourParmState += EnterState;
        }
        itemPool = new ItemPool();
        uiWidgetSpriteList.Clear();
    }

    public void CloseGetEffectObject()
    {
        getEffectState = -1;
        gradeAnimalObject.SetActiveRecursively(false);
        scanLineObject.SetActiveRecursively(false);
        partileSystemObject.SetActiveRecursively(false);
    }

    void EnterState(MenuUIManager.UIState currentState, MenuUIManager.UIState previousState, object firstArg, object secondArg)
    {
        if (currentState == MenuUIManager.UIState.AchievementState)
        {
            currentCenterIndex = -1;
            CloseGetEffectObject();
            SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
            InitItem();
        }
    }

    void ExitState(MenuUIManager.UIState state, int nextState)
    {
        if (state == MenuUIManager.UIState.AchievementState)
        {
            // Items go back to the pool and the list is emptied, keeping listItem indices equal to
            // achievement indices for the next InitItem and for WaitTime.
            itemPool.RecyleItem(listItem);
            listItem.Clear();
        }
    }

    void InitItem()
    {
        string item = "AchievementItem";
        achievementList = DataManager.GetAchievementList();
        uiWidgetSpriteList.Clear();
        for (int i = 0; i < achievementList.Count; ++i)
        {
            // Each item comes from the pool, is parented under the grid, named with its index and
            // initialised with its achievement and a reference to this screen.
            GameObject itemGameObject = NGUITools.AddMyChild(uiGrid.gameObject, itemPool.GetItem(item));
			
			Transform spiteTrans = itemGameObject.transform.FindChild("ItemSprite");
			UIWidget uiWidget = spiteTrans.GetComponent<UIWidget>();
            itemGameObject.name = item + i;
            listItem.Add(itemGameObject);
            itemGameObject.GetComponent<AchievementItem>().InitItem(achievementList[i], this);
        }
        // Layout and scroll reset run once all items exist; centring is then scheduled 0.1 seconds
        // later.
        uiGrid.Reposition();
        uiScrollView.ResetPosition();
        UpdateGetList(0.1f);
    }

    void OnDestroy()
    {
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.ExitState -= ExitState;
            SingletonUnity<MenuUIManager>.Instance.EnterFourParmState -= EnterState;
        }
    }

    public bool PlayGetEffect(Transform trans, Vector3 pos)
    {
        // Only one effect plays at a time; a request while one runs returns false and is dropped.
        if(getEffectState > -1)
        {
            return false;
        }
        getEffectState = 0;
        playGreadTransform = trans;
        playGreadLocalPosition = pos;
        return true;
    }

    void Update()
    {
        switch(getEffectState)
        {
            case 0:
                // Both objects are parented to the requested transform; the grade animation sits
                // at the given local position, the scan line at the parent's origin.
                gradeAnimalObject.SetActiveRecursively(true);
                gradeAnimalObject.transform.parent = playGreadTransform;
                gradeAnimalObject.transform.localPosition = playGreadLocalPosition;
                scanLineObject.SetActiveRecursively(true);
                scanLineObject.transform.parent = playGreadTransform;
                scanLineObject.transform.localPosition = Vector3.zero;
                getEffectState = 1;
                getEffectTimer = 0.6f;
                break;
            case 1:
                getEffectTimer -= Time.deltaTime;
                if(getEffectTimer <= 0f)
                {
                    gradeAnimalObject.transform.parent = null;
                    gradeAnimalObject.SetActiveRecursively(false);                   
                    partileSystemObject.SetActiveRecursively(true);
                    partileSystemObject.transform.parent = playGreadTransform;
                    partileSystemObject.transform.localPosition = playGreadLocalPosition;
                    // Step 1 jumps straight to 3, so particles and scan line stay for 0.3 more
                    // seconds, about 0.9 seconds after the start.
                    getEffectState = 3;
                    getEffectTimer = 0.3f;
                }
                break;
            case 2:
                getEffectTimer -= Time.deltaTime;
                if (getEffectTimer <= 0f)
                {
                    scanLineObject.SetActiveRecursively(true);
                    scanLineObject.transform.parent = playGreadTransform;
                    scanLineObject.transform.localPosition = Vector3.zero;
                    getEffectState = 3;
                    getEffectTimer = 0.6f;
                }
                break;
            case 3:
                getEffectTimer -= Time.deltaTime;
                if (getEffectTimer <= 0f)
                {
                    // The shared effect objects are unparented before being hidden, so they no
                    // longer follow the item they were shown on.
                    partileSystemObject.transform.parent = null;
                    scanLineObject.transform.parent = null;
                    partileSystemObject.SetActiveRecursively(false);
                    scanLineObject.SetActiveRecursively(false);
                    getEffectState = -1;
                }
                break;
        }
    }

    public void UpdateGetList(float stayTime)
    {
        // A negative index turns centring off; otherwise centring is turned on and any earlier
        // delayed request is stopped, so only the latest one applies.
        int ci = Singleton<AchievementManager>.Instance.GetAchievementIndex();
        if (ci < 0)
        {
            if (uiCenterOnChild.enabled)
            {
                uiCenterOnChild.enabled = false;
            }
        }else
        {
            if (!uiCenterOnChild.enabled)
            {
                uiCenterOnChild.enabled = true;
            }
            StopAllCoroutines();
            StartCoroutine(WaitTime(stayTime, ci));
        }     
    }

    IEnumerator WaitTime(float stayTime, int index)
    {
        yield return new WaitForSeconds(stayTime);
        // Skipped if centring was turned off during the wait or this index is already centred;
        // index must be within listItem.
        if(uiCenterOnChild.enabled && index != currentCenterIndex)
        {
            currentCenterIndex = index;
            uiCenterOnChild.CenterOn(listItem[index].transform);
        }     
    }
}
