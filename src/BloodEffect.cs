/*
 * Plays a four-stage timed tween sequence. Each time the object is enabled, every tweener is
 * rewound, and Update then adds up the elapsed seconds. Each group of tweeners starts once the
 * total reaches that group's threshold from SetTime.
 */
using UnityEngine;
public class BloodEffect : MonoBehaviour
{
	public UITweener FirstTweener1;
	public UITweener FirstTweener2;
	public UITweener SecondTweener1;
	public UITweener SecondTweener2;
	public UITweener SecondTweener3;
	public UITweener ThirdTweener1;
	public UITweener ThirdTweener2;
	public UITweener UIWidgerTweener;
	private float _firstTime = 0f;
	private float _secondTime;
	private float _thirdTime;
	private float _fourTime;
	private float _timeSum = 0f;
	private int _step = 0;
	private UIWidget _widget;
    void Awake()
    {
		_widget = gameObject.GetComponent<UIWidget>();
    }
	void OnEnable()
	{
		FirstTweener1.ResetToBeginning();
		FirstTweener2.ResetToBeginning();
		SecondTweener1.ResetToBeginning();
		SecondTweener2.ResetToBeginning();
		SecondTweener3.ResetToBeginning();
		ThirdTweener1.ResetToBeginning();
		ThirdTweener2.ResetToBeginning();
		UIWidgerTweener.ResetToBeginning();
		_step = 0;
		_timeSum = 0f;
	}
	/// <summary>
	/// The thresholds are cumulative seconds counted from OnEnable, not gaps between stages. For
	/// example, (0.5, 1, 2, 3) starts the second group at 1 s, not at 1.5 s.
	/// </summary>
	public void SetTime(float time1,float time2,float time3,float time4)
	{
		_firstTime = time1;
		_secondTime = time2;
		_thirdTime = time3;
		_fourTime = time4;
	}
    void Update()
    {
		_timeSum += Time.deltaTime;
		// At most one stage advances per frame, so equal thresholds still fire on consecutive
		// frames. Once _step reaches 4, no case matches and Update only keeps adding time.
		switch(_step)
		{
			case 0:
				{
					if(_timeSum >=_firstTime)
					{
						FirstTweener1.Play();
						FirstTweener2.Play();
						_step = 1;
					}
				}
				break;
			case 1:
				{
					if(_timeSum >=_secondTime)
					{
						SecondTweener1.Play();
						SecondTweener2.Play();
						SecondTweener3.Play();
						_step = 2;
					}
				}
				break;
			case 2:
				{
					if(_timeSum >=_thirdTime)
					{
						ThirdTweener1.Play();
						ThirdTweener2.Play();
						_step = 3;
					}
				}
				break;
			case 3:
				{
					if(_timeSum >=_fourTime)
					{
						UIWidgerTweener.Play();
						_step = 4;
					}
				}
				break;
		}
    }
}
