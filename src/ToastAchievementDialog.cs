/*
 * Shows a timed achievement toast. Init cancels any pending Close and realClose so a repeated call
 * restarts the timer, fills the stars from the achievement grade, schedules Close after stayTimed
 * seconds and replays the slide-in tween. Close rewinds and plays the fade tween, then realClose
 * hides the object half a second later.
 */
using UnityEngine;

public class ToastAchievementDialog : MonoBehaviour {
    public UISprite[] gradeSprites;
    public UILabel achievementLabelInfo;
	
	private bool isInited = false;
	private TweenAlpha tweenAlpha;
	private TweenPosition tweenPosition;
    void Start () {
	}
    
    /// <summary>
    /// Uses tweenAlpha as cached by Init, so Init must run before Close.
    /// </summary>
    public void Close()
    {
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        Invoke("realClose", 0.5f);  
    }
    public void Init(AchievementData achievementData, float stayTimed)
    {
        CancelInvoke("Close");
        CancelInvoke("realClose");
        UpdateRewardIcon(achievementData);
        Invoke("Close", stayTimed);
        if (tweenPosition == null)
        {
            tweenPosition = GetComponent<TweenPosition>();
        }
        if (tweenAlpha == null)
        {
            tweenAlpha = GetComponent<TweenAlpha>();
        }
        tweenAlpha.ResetToBeginning();
        if (tweenPosition != null)
        {
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
    }

    public void UpdateRewardIcon(AchievementData achievementData)
    {
        for(int i = 0; i < 3; i++)
        {
            // A star is lit when its index is at most grade + 1: grade 0 lights stars 0 and 1,
            // grade 1 or more lights all three. gradeSprites needs at least three entries.
            if (i <= achievementData.getGrade + 1)
            {
                gradeSprites[i].spriteName = "star_yellow";
            }
            else
            {
               gradeSprites[i].spriteName = "star_black";
            }
        }
    }

    void OnDestroy()
    {
        CancelInvoke("Close");
    }
    public void realClose()
    {
        gameObject.SetActiveRecursively(false);
    }
}
