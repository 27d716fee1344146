/*
 * Turns an ordered list of LookNode transforms into nine AnimationCurves keyed by each node's
 * fraction of the path length, then samples them for a camera. InitCurve must run before either
 * Evaluate: it measures the polyline, writes each node's normalised time, and builds every channel
 * through SetCurveKeys. Evaluate returns a position and a rotation built from pitch and yaw with
 * roll fixed at zero. The longer overload also returns the four node angle values.
 */
using UnityEngine;
using System.Collections.Generic;
public class CameraPath : MonoBehaviour
{
	[SerializeField]
	private List<LookNode> list_0 = new List<LookNode>();
	private AnimationCurve[] _curves;
	private float _pathLength;

	public void Evaluate(float time, ref Vector3 position, ref Quaternion rotation)
	{
		position.x = this._curves[0].Evaluate(time);
		position.y = this._curves[1].Evaluate(time);
		position.z = this._curves[2].Evaluate(time);
		Vector3 euler = Vector3.zero;
		euler.x = this._curves[3].Evaluate(time);
		euler.y = this._curves[4].Evaluate(time);
		rotation = Quaternion.Euler(euler);
	}
	/// <summary>
	/// angles must already hold at least four elements; they are overwritten in place.
	/// </summary>
	public void Evaluate(float time, ref Vector3 position, ref Quaternion rotation, ref float[] angles)
	{
		position.x = this._curves[0].Evaluate(time);
		position.y = this._curves[1].Evaluate(time);
		position.z = this._curves[2].Evaluate(time);
		Vector3 euler = Vector3.zero;
		euler.x = this._curves[3].Evaluate(time);
		euler.y = this._curves[4].Evaluate(time);
		rotation = Quaternion.Euler(euler);
		angles[0] = this._curves[5].Evaluate(time);
		angles[1] = this._curves[6].Evaluate(time);
		angles[2] = this._curves[7].Evaluate(time);
		angles[3] = this._curves[8].Evaluate(time);
	}

	public void InitCurve(bool wrapYaw)
	{
		float pathLength = 0f;
		// time first holds the cumulative straight-line distance. For example, nodes at x = 0, 3
		// and 10 get 3 and 10.
		for (int i = 1; i < this.list_0.Count; i++)
		{
			Vector3 segment = this.list_0[i].transform.position - this.list_0[i - 1].transform.position;
			float segmentLength = segment.magnitude;
			pathLength = pathLength + segmentLength;
			this.list_0[i].time = pathLength;
		}
		// The first node always sits at time 0. An empty list makes this index throw.
		this.list_0[0].time = 0f;
		// Dividing by the total maps the times onto 0..1, so the example becomes 0, 0.3 and 1. If
		// all nodes share one position, the total is 0 and the times become NaN.
		for (int j = 1; j < this.list_0.Count; j++)
		{
			LookNode lookNode = this.list_0[j];
			lookNode.time = lookNode.time / pathLength;
		}
		// PathLength keeps the unnormalised length in world units.
		this.PathLength = pathLength;
		this._curves = null;
		this._curves = new AnimationCurve[9];
		for (int k = 0; k < 9; k++)
		{
			this.SetCurveKeys(k, wrapYaw);
		}
	}

	/// <summary>
	/// Curves 0–2 hold position, 3 pitch, 4 yaw, and 5–8 LeftAngle, RightAngle, UpAngle and
	/// DownAngle. Each node adds one key at its normalised time.
	/// </summary>
	private void SetCurveKeys(int curveIndex, bool wrapYaw)
	{
		AnimationCurve animationCurve = new AnimationCurve();
		for (int i = 0; i < this.list_0.Count; i++)
		{
			switch (curveIndex)
			{
				case 0:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].transform.position.x);
					break;
				}
				case 1:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].transform.position.y);
					break;
				}
				case 2:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].transform.position.z);
					break;
				}
				case 3:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].transform.eulerAngles.x);
					break;
				}
				case 4:
				{
					// wrapYaw passes the 0–360 eulerAngles yaw through MathUtil.WrapDegrees before
					// it is keyed.
					if (wrapYaw)
					{
						animationCurve.AddKey(this.list_0[i].time, MathUtil.WrapDegrees(this.list_0[i].transform.eulerAngles.y));
						break;
					}
					else
					{
						animationCurve.AddKey(this.list_0[i].time, this.list_0[i].transform.eulerAngles.y);
						break;
					}
				}
				case 5:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].LeftAngle);
					break;
				}
				case 6:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].RightAngle);
					break;
				}
				case 7:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].UpAngle);
					break;
				}
				case 8:
				{
					animationCurve.AddKey(this.list_0[i].time, this.list_0[i].DownAngle);
					break;
				}
			}
		}
		// Each key's in and out tangents are smoothed with weight 0 once all keys exist, so the
		// camera moves through nodes without sharp corners.
		for (int j = 0; j < this.list_0.Count; j++)
		{
			animationCurve.SmoothTangents(j, 0f);
		}
		this._curves[curveIndex] = animationCurve;
	}
	public float PathLength
	{
		get
		{
			return this._pathLength;
		}
		private set
		{
			this._pathLength = value;
		}
	}
}
