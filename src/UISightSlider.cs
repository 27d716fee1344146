/*
 * Moves a UI knob up and down with a drag and sets the equipped weapon sight's zoom from its
 * height. OnPress records which touch grabbed the knob, builds a plane facing the camera through
 * the hit point and stores the grab offset. OnDrag projects later touch positions onto that plane
 * and passes the height to UpdatePosition, which clamps it, moves the knob and pushes Progress to
 * the sight. The Progress setter takes the same path, so touches and code share curPixValue and
 * offset.
 */
using UnityEngine;

public class UISightSlider : MonoBehaviour
{
	private bool isPressed = false;
	private float upBound = 0.35f;
	/// <summary>
	/// Lowest world y the knob may reach; upBound is the highest.
	/// </summary>
	private float downBound = 0f - 0.36f;
	private float curPosValue2Up = 0f;
	private Plane m_Plane;
	private Vector2 sp;
	private Vector3 originalPos;
	private float pixBound = 0f;
	private float curPixValue = 0f;
	private int dragID = -1;
	private float offset = 0f;

	void Awake ()
	{
		// Full travel span, 0.35 - (-0.36) = 0.71, used to map Progress to a position.
		pixBound = upBound - downBound;
		curPixValue = upBound;
		originalPos = transform.position;
	}

	void OnDrag (Vector2 delta)
	{
		// Only the touch that started the press moves the knob; other fingers are ignored.
		if (isPressed && dragID == UICamera.currentTouchID && enabled && NGUITools.GetActive (gameObject)) 
		{
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			Ray ray = UICamera.currentCamera.ScreenPointToRay (UICamera.currentTouch.pos);
			float dist = 0f;

			if (m_Plane.Raycast (ray, out dist)) 
			{	
				Vector3 point = ray.GetPoint (dist);
				UpdatePosition(point.y);
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject)) 
		{
			if (isPressed) 
			{
				if (!this.isPressed) 
				{
					dragID = UICamera.currentTouchID;
					this.isPressed = true;
					Transform trans = UICamera.currentCamera.transform;
					m_Plane = new Plane(trans.rotation * Vector3.back, UICamera.lastHit.point);
					
					Ray ray = UICamera.currentCamera.ScreenPointToRay (UICamera.currentTouch.pos);
					float dist = 0f;
					if (m_Plane.Raycast (ray, out dist)) 
					{	
						Vector3 point = ray.GetPoint (dist);
						// Distance from the knob to the touch point, so the knob keeps its grab
						// position instead of snapping its centre to the finger.
						this.offset = point.y - this.transform.position.y;
						
					}
				}
			}
			else if (this.isPressed && dragID == UICamera.currentTouchID) 
			{
				this.isPressed = false;
				dragID = -1;
				curPosValue2Up = 0f;
			}
		}
	}
	void UpdatePosition(float value)
	{
		// Clamped to [-0.36, 0.35]; x and z stay at their Awake values.
		value = value - this.offset;
		if (value<downBound) {
			value=downBound;
		}else if (value>upBound) {
			value=upBound;
		}
		Vector3 v3 = originalPos;
		curPixValue = value;
		v3.y = value;
		transform.position = v3;
		// The scope's zoom follows the slider.
		SingletonDontDestoryUnity<GameManger>.Instance.Player.CurrentWeapon.Sight.SetZoomAmount(Progress, true);
	}

	/// <summary>
	/// 设置进度 0～1 From 上 -> 下 发散点在上
	/// </summary>
	public float Progress
	{
		get
		{
			// Top is 0 and bottom is 1: with the knob at y 0, (0.35 - 0) / 0.71 gives about 0.49.
			float val = upBound - curPixValue;
			return Mathf.Clamp01(val / pixBound);
		}
		set
		{
			value = Mathf.Clamp01(value);
			float val = upBound - value * pixBound;
			// UpdatePosition takes a touch point and takes the grab offset off it.
			UpdatePosition(val + this.offset);
		}
	}
}
