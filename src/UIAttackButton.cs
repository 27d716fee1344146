/*
 * Runs a timed on-screen attack prompt. ShowDialog places and resets the button and sets curPlay
 * to -1; Update steps a state machine keyed on curPlay + 1 through a wait, a decelerating shrink
 * of the ring from kBeg to vClick, and a fold toward vStretch. If the fold runs out, the ring
 * breaks, fades and AttackFailure is reported. ClickButton during the fold reports success
 * instead. While the helper manager reports its attack state, Update pauses unless the prompt was
 * opened with no wait.
 */
using UnityEngine;

public class UIAttackButton : MonoBehaviour {
	
	public UISprite[] ShowSprite;
	public UIWidget[] Container;
	public Transform ChangeTransform;
	public Transform ShowTransform;
	public GameInAttackControl gameInAttackControl;
	public ParticleSystem buttonClickOkParticle;
	public ParticleSystem buttonClickNoParticle;
	
	private float waitTimer;
	private float durationTimer;
	private float foldTime;
	private float alpha;
	private float alpha1 = 1f;

	private float alphaTimer;
	private float totalTime;
	private Vector3 localPosition = Vector3.one;
	private float kBeg = 1f;
	private float vStretch = 0.3f;
	private float vClick = 0.62f;

	private float vBeg;
	private float aAccel;
	
	private bool isAnimalNoAttack = false;
	/// <summary>
	/// -2 is idle, since curPlay + 1 = -1 matches no case; -1 waits, 0 shrinks, 1 folds, 2 fades
	/// after a miss, 3 expands after a hit, 5 hands the button to the helper manager.
	/// </summary>
	int curPlay = -2;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (SingletonUnity<GameHelperManager>.Instance.GetAttackState() && !isAnimalNoAttack)
        {
            return;
        }
        switch(curPlay+1)
        {
        case 0:
            waitTimer -= Time.deltaTime;
            if (waitTimer <= 0f)
            {
                Container[0].alpha = 1f;
                Container[1].alpha = 1f;
                alphaTimer = 0f;
                curPlay = 0;
            }
            break;
        case 1:
            alphaTimer += Time.deltaTime;
            // Scale follows kBeg - ½·a·t². With duration 1, a = 2·(1 - 0.62)/1 = 0.76, so at t =
            // 0.5 the scale is 1 - 0.125·0.76 = 0.905.
            vBeg = kBeg - 0.5f * alphaTimer * alphaTimer * aAccel;
            ChangeTransform.transform.localScale = new Vector3(vBeg, vBeg, vBeg);
            // Ring alpha falls linearly from 1 to 0.6 over the shrink.
            alpha1 = 1f - Mathf.Clamp01(alphaTimer / durationTimer) * 0.4f;
            Container[0].alpha = alpha1;
            if (alphaTimer >= durationTimer || vBeg <= vClick)
            {
                ChangeTransform.transform.localScale = new Vector3(vClick, vClick, vClick);
                // foldTime is a rate in scale units per second; with totalTime 0.8 it is (0.62 -
                // 0.3)/0.8 = 0.4.
                foldTime = (vClick - vStretch) / totalTime;
                // A no-wait prompt whose helper attack state began during the shrink goes to state
                // 5, which calls ShowAttack every frame.
                if(SingletonUnity<GameHelperManager>.Instance.GetAttackState() && isAnimalNoAttack)
                {
                    curPlay = 5;
                }else
                {
                    curPlay = 1;
                }
                alphaTimer = 0f;
            }
            break;
        case 2:
            alphaTimer += Time.deltaTime;
            totalTime -= Time.deltaTime;
            vBeg = vClick - foldTime * alphaTimer;
            ChangeTransform.transform.localScale = new Vector3(vBeg, vBeg, vBeg);
            if (totalTime <= 0f || vBeg <= vStretch)
            {
                curPlay = 2;
                // On a miss, alphaTimer becomes a fade factor counting down from 1, applied to the
                // ring alpha saved in alpha1.
                alphaTimer = 1f;
                ShowSprite[0].spriteName = "UI_touchring_break";
                alpha1 = Container[0].alpha;
                Container[1].alpha = 0f;
                buttonClickNoParticle.gameObject.SetActive(true);
                buttonClickNoParticle.Play();
                buttonClickNoParticle.transform.position = transform.position;
            }
            break;
        case 3:
            alphaTimer -= Time.deltaTime;
            Container[0].alpha = alphaTimer * alpha1;
            if (alphaTimer <= 0f)
            {
                gameInAttackControl.AttackFailure();
                curPlay = 4;
            }
            break;
        case 4:
            alphaTimer += Time.deltaTime;
            if (alphaTimer > 1f)
            {
                alphaTimer = 1f;
                curPlay = -2;
            }
            // After a hit, ShowTransform grows from scale 1 to 2 over one second while the ring
            // alpha drops by 0.6 per second from alpha1.
            ShowTransform.transform.localScale = new Vector3(alphaTimer + 1, alphaTimer + 1, alphaTimer + 1);
            Container[0].alpha = alpha1 - alphaTimer * 0.6f;
            break;
        case 6:
            SingletonUnity<GameHelperManager>.Instance.ShowAttack(transform.localPosition);
            break;
        }

	}
	
	public void CloseDialog()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public void ClickButton()
	{
        // A click counts as a hit only in the fold window (1) or the helper-driven state (5).
        if (curPlay == 1 || curPlay == 5)
        {
            if (SingletonUnity<GameHelperManager>.Instance.GetAttackState() && isAnimalNoAttack)
            {
                // In the helper-driven case, ReturnAnimaSpeed is called on the animal's current
                // state when that state is an Attack.
                Attack attack = SingletonUnity<GameInUIManager>.Instance.animal.CurrentState as Attack;
                if (attack != null)
                {
                    attack.ReturnAnimaSpeed();
                }
            }
            buttonClickOkParticle.gameObject.SetActive(true);
            buttonClickOkParticle.Play();
            buttonClickOkParticle.transform.position = transform.position;
            curPlay = 3;
            gameInAttackControl.ButtonClick();
            gameInAttackControl.AttackSucceed();
            Container[1].alpha = 0f;
            alphaTimer = 0f;
        }else if (curPlay == 0)
        {
            // Clicking during the shrink outside the helper's attack state zeroes totalTime, so
            // the fold ends on its next frame as a miss.
            if (!SingletonUnity<GameHelperManager>.Instance.GetAttackState())
            {
                totalTime = 0f;
                curPlay = 1;
            }
        }
	}
	
	public void ShowDialog(Vector3 position,float wait, float duration, float time)
	{
		curPlay = -1;
		localPosition = position;
		waitTimer = wait;
		durationTimer = duration;
		totalTime = time;
		// Chosen so kBeg - ½·a·d² equals vClick, making the shrink reach vClick exactly at
		// durationTimer seconds.
		aAccel = 2 * (kBeg - vClick) / (durationTimer * durationTimer);
		NGUITools.SetActive(gameObject, true);
		transform.localPosition = localPosition;
        ShowSprite[0].spriteName = "UI_touchring_1";
		Container[0].alpha = 0f;
		Container[1].alpha = 0f;
		buttonClickOkParticle.gameObject.SetActive(false);
		buttonClickNoParticle.gameObject.SetActive(false);
		ChangeTransform.localScale = new Vector3(kBeg, kBeg, kBeg);
        ShowTransform.localScale = Vector3.one;
        // With wait 0 or less, the shrink starts on the next frame and Update keeps running while
        // the helper manager is in its attack state.
        isAnimalNoAttack = wait <= 0f;
	}

}
