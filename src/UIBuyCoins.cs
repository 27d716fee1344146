/*
 * Runs a shop panel with two item pages placed side by side through anchor offsets, plus one
 * purchase button for each of twelve products. ClickLeft or ClickRight puts the hidden page next
 * to the shown one and sets a move direction. LateUpdate then slides both pages by one relative
 * unit at two units per second, and when the slide ends it swaps which page counts as current. The
 * cash buttons map to Purchase ids 0–5 and the diamond buttons to 6–11.
 */
using UnityEngine;

public class UIBuyCoins : MonoBehaviour
{
    /// <summary>
    /// Needs at least two entries: index mCurIndex is the page shown, and 1 - mCurIndex is the
    /// other page.
    /// </summary>
    public UIAnchor[] BuyConisItemAnchor;
    int mCurIndex = 0;
    /// <summary>
    /// Horizontal offset of the current page during a slide; the other page always sits one unit
    /// beside it.
    /// </summary>
    float mOffsetx = 0;
    /// <summary>
    /// -1 slides left, 1 slides right, and 0 is idle.
    /// </summary>
    int mMoveState = 0;
    public void ClickDiamondFive()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(10);
    }

    public void ClickDiamondFour()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(9);
    }

    public void ClickDiamondOne()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(6);
    }

    public void ClickDiamondSix()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(11);
    }

    public void ClickDiamondThird()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(8);
    }

    public void ClickDiamondTwo()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(7);
    }

    public void ClickLeft()
    {
        // Starts from the current page's actual offset, so a click during a slide continues from
        // where the pages are.
        mOffsetx = BuyConisItemAnchor[mCurIndex].relativeOffset.x;
        BuyConisItemAnchor[1 - mCurIndex].relativeOffset = new Vector2(mOffsetx + 1, 0);
        mMoveState = -1;
    }

    public void ClickMoneyFive()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(4);
    }

    public void ClickMoneyFour()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(3);
    }

    public void ClickMoneyOne()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(0);
    }

    public void ClickMoneySix()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(5);
    }

    public void ClickMoneyThird()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(2);
    }

    public void ClickMoneyTwo()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(1);
    }

    public void ClickRight()
    {
        mOffsetx = BuyConisItemAnchor[mCurIndex].relativeOffset.x;
        BuyConisItemAnchor[1 - mCurIndex].relativeOffset = new Vector2(mOffsetx - 1, 0);
        mMoveState = 1;
    }

    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
    }

	// Use this for initialization
	void Start () {
	
	}

    void LateUpdate()
    {
        if (mMoveState == -1)
        {
            // Uses NGUI's real-time delta, so the slide still runs when Time.timeScale is 0. At 2
            // units per second, a slide takes about half a second.
            mOffsetx -= RealTime.deltaTime * 2;
            // Clamped so the page lands exactly at -1 instead of overshooting by the last frame's
            // step.
            if (mOffsetx < -1)
            {
                mMoveState = 0;
                mOffsetx = -1;
            }
            BuyConisItemAnchor[mCurIndex].relativeOffset = new Vector2(mOffsetx, 0);
            BuyConisItemAnchor[1 - mCurIndex].relativeOffset = new Vector2(1 + mOffsetx, 0);
            // Swapped after the final positions are written, so the page now at 0 becomes current.
            if (mMoveState == 0)
                mCurIndex = 1 - mCurIndex;
        }
        else if(mMoveState == 1)
        {
            mOffsetx += RealTime.deltaTime * 2;
            if (mOffsetx > 1)
            {
                mMoveState = 0;
                mOffsetx = 1;
            }
            BuyConisItemAnchor[mCurIndex].relativeOffset = new Vector2(mOffsetx, 0);
            BuyConisItemAnchor[1 - mCurIndex].relativeOffset = new Vector2(mOffsetx - 1, 0);
            if (mMoveState == 0)
                mCurIndex = 1 - mCurIndex;
        }
    }

    /// <summary>
    /// curIndex must be 0 or 1. Any running slide is cancelled, the chosen page is snapped into
    /// view, and the other page is parked to its right.
    /// </summary>
    public void OpenDialog(int curIndex)
    {
        mMoveState = 0;
        mCurIndex = curIndex;
        NGUITools.SetActive(gameObject, true);
        BuyConisItemAnchor[mCurIndex].relativeOffset = Vector2.zero;
        BuyConisItemAnchor[1 - mCurIndex].relativeOffset = new Vector2(1, 0);
    }
}
