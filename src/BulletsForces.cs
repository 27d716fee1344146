/*
 * Flings a physics body with a random push and spin after it is enabled, and stops it when it is
 * disabled. OnEnable only raises a flag. The next Update clears the flag, makes the body
 * non-kinematic, and adds one force and one torque. Each axis of the force and torque is drawn
 * from its base value plus or minus its deviation.
 */
using System;
using UnityEngine;

public class BulletsForces : MonoBehaviour
{
	public bool relativeForce = true;
	public bool relativeTorque = true;
	public float torqueScale = 100.0f;
	public float x = 200.0f;
	public float xDeviation = 100.0f;
	public float xRot = 100.0f;
	public float xRotDeviation = 100.0f;
	public float y = 50.0f;
	public float yDeviation = 100.0f;
	public float yRot = 100.0f;
	public float yRotDeviation = 100.0f;
	public float z;
	public float zDeviation = 50.0f;
	public float zRot;
	public float zRotDeviation;
	private bool _pendingLaunch;

	/// <summary>
	/// Zeroing the velocity and setting the body kinematic leaves it at rest, so the next launch
	/// starts from standstill.
	/// </summary>
	private void OnDisable()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
	}

	private void OnEnable()
	{
		this._pendingLaunch = true;
	}

	private void Update()
	{
		if (this._pendingLaunch)
		{
			this._pendingLaunch = false;
			base.rigidbody.isKinematic = false;
			if (this.relativeForce)
			{
				// For example, x = 200 with xDeviation = 100 draws an x force between 100 and 300.
				// relativeForce chooses local axes instead of world axes.
				base.rigidbody.AddRelativeForce(UnityEngine.Random.Range(this.x - this.xDeviation, this.x + this.xDeviation), UnityEngine.Random.Range(this.y - this.yDeviation, this.y + this.yDeviation), UnityEngine.Random.Range(this.z - this.zDeviation, this.z + this.zDeviation));
			}
			else
			{
				base.rigidbody.AddForce(UnityEngine.Random.Range(this.x - this.xDeviation, this.x + this.xDeviation), UnityEngine.Random.Range(this.y - this.yDeviation, this.y + this.yDeviation), UnityEngine.Random.Range(this.z - this.zDeviation, this.z + this.zDeviation));
			}
			if (this.relativeTorque)
			{
				// Each torque component is drawn first and then scaled. With xRot 100, deviation
				// 100 and torqueScale 100, the x torque falls between 0 and 20000.
				base.rigidbody.AddRelativeTorque(UnityEngine.Random.Range(this.xRot - this.xRotDeviation, this.xRot + this.xRotDeviation) * this.torqueScale, UnityEngine.Random.Range(this.yRot - this.yRotDeviation, this.yRot + this.yRotDeviation) * this.torqueScale, UnityEngine.Random.Range(this.zRot - this.zRotDeviation, this.zRot + this.zRotDeviation) * this.torqueScale);
			}
			else
			{
				base.rigidbody.AddTorque(UnityEngine.Random.Range(this.xRot - this.xRotDeviation, this.xRot + this.xRotDeviation) * this.torqueScale, UnityEngine.Random.Range(this.yRot - this.yRotDeviation, this.yRot + this.yRotDeviation) * this.torqueScale, UnityEngine.Random.Range(this.zRot - this.zRotDeviation, this.zRot + this.zRotDeviation) * this.torqueScale);
			}
		}
	}
}
