/*
 * Shows a timed text toast that fades out through Close and deactivates half a second later
 * through realClose; isInited marks a toast already on screen so repeated Init calls can reuse it.
 */
using UnityEngine;

public class ToastDialog : MonoBehaviour {
	
	public UILabel contentLabel;
	
	private bool isInited = false;
	private TweenAlpha tweenAlpha;
	private TweenPosition tweenPosition;

	void Start () {
	}
	
	public void Close()
	{
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
		Invoke("realClose", 0.5f);	
	}
	
	public void Init(string content, float stayTimed)
	{
		// Same text while visible cancels the pending close, reverses a running fade and skips the
		// slide-in; different text clears isInited so the slide-in replays.
		if(isInited)
		{
			CancelInvoke("Close");
			CancelInvoke("realClose");
			
			if(contentLabel.text == content)
            {
                if (tweenAlpha.enabled)
                {
                    tweenAlpha.PlayReverse();
                }
			}
			else
            {
				isInited = false;
			}
		}
		contentLabel.text = content;
		Invoke("Close", stayTimed);
		if(tweenPosition == null)
		{
			tweenPosition = GetComponent<TweenPosition>();
		}
		if (tweenAlpha == null)
		{
			tweenAlpha = GetComponent<TweenAlpha>();
		}
		tweenAlpha.ResetToBeginning();
		if(tweenPosition != null && !isInited)
		{
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}
		
		isInited = true;
	}

	void OnDestroy()
	{
		CancelInvoke("Close");
	}
	public void realClose()
	{
		gameObject.SetActiveRecursively(false);
		// Cleared so the next Init plays the slide-in again.
		isInited = false;
	}
}
