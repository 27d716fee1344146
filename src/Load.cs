/*
 * Reloads the owning weapon as a state-machine state. An external magazine plays one clip and then
 * fills up. An internal one plays a start clip, then one loop clip per missing bullet with one
 * bullet added after each, then an end clip. After the last clip it moves to state 3 and passes
 * mReason.
 */
using UnityEngine;

public class Load : FSMState<Weapon>
{
	bool isInternal;
	int mReason;

	int mNeedLoadBulletCount;
	int mStepFlag;


	public Load (Weapon owner)
	{
		Owner = owner;
	}

	public override void Enter (int preId)
	{
		mReason = 0;
		isInternal = (Owner.MagazineType == WeaponData.MagazineType.Internal);
		
		// A load speed of zero or less falls back to 1, which keeps the durations and the
		// animation speed finite and positive.
		float speed = Owner.GetLoadSpeed ();
		if (speed <= 0f)
			speed = 1f;

		float remainTime = isInternal ? Owner.LoadStartTime / speed : Owner.LoadLoopTime / speed;

		if (isInternal )
		{
			Owner.PlayAnim (Weapon.WeaponAnimType.BeloadedStart);
		}
		else
		{
			Owner.PlayAnim(Weapon.WeaponAnimType.Beloaded);
			
			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadOutAudio, remainTime / 2);
		}
		Owner.SetAnimSpeed (speed);
		
		// Example: capacity 5 with 2 bullets loaded gives 3, so three loop clips each add one
		// bullet.
		mNeedLoadBulletCount = Owner.MagazineCapacity - Owner.MagazineBulletNum;
		mStepFlag = 0;


		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadInAudio);
	}

	/// <summary>
	/// Works like the other Enter, but reads mReason from paramList[0], which must be a boxed int
	/// or the unboxing throws.
	/// </summary>
	public override void Enter (int preId, params object[] paramList)
	{
		mReason = (int)paramList [0];
		isInternal = (Owner.MagazineType == WeaponData.MagazineType.Internal);
		
		float speed = Owner.GetLoadSpeed ();
		if (speed <= 0f)
			speed = 1f;

		float remainTime = isInternal ? Owner.LoadStartTime / speed : Owner.LoadLoopTime / speed;
		
		if (isInternal)
		{
			Owner.PlayAnim (Weapon.WeaponAnimType.BeloadedStart);
		}
		else
		{
			Owner.PlayAnim(Weapon.WeaponAnimType.Beloaded);
			
			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadOutAudio, remainTime / 2);
		}
		Owner.SetAnimSpeed (speed);
		
		mNeedLoadBulletCount = Owner.MagazineCapacity - Owner.MagazineBulletNum;
		mStepFlag = 0;
		
		
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadInAudio);
	}

	public override void Update ()
	{
		bool isDone = Owner.IsAnimDone ();
		// The shoot check runs before isDone, so it can cut off a clip that is still playing.
		if (isInternal)
		{
			// With a bullet in the magazine and the shoot event raised, loading skips to the end
			// clip. The flag check stops it restarting every frame.
			if (!Owner.IsMagazineEmpty && Owner.CurrentEventState == Weapon.EventState.Shoot && mStepFlag != 2)
			{
				mStepFlag = 2;
				
				float speed = Owner.GetLoadSpeed ();
				if (speed <= 0f)
					speed = 1f;

				Owner.PlayAnim (Weapon.WeaponAnimType.BeloadEnd);
				Owner.SetAnimSpeed (speed);
				
				SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadOutAudio);
			}
			else if(isDone)
			{
				if(mStepFlag == 0)
				{
					float speed = Owner.GetLoadSpeed ();
					if (speed <= 0f)
						speed = 1f;

					// Step 0 means the start clip has ended; the first loop clip begins, and step
					// 1 makes each later completion add a bullet.
					Owner.PlayAnim(Weapon.WeaponAnimType.Beloaded,WrapMode.Once,0.001f);
					Owner.SetAnimSpeed(speed);

					//需求：装弹音效提前播放
					mStepFlag = 1;
					
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadAudio);

				}
				else if(mStepFlag == 1)
				{
					Owner.AddBullet (1);//这两句话的顺序不能反，每次加子弹后都会重新去计算子弹数，此时已经换了子弹了
					--mNeedLoadBulletCount;
					if (mNeedLoadBulletCount <= 0 )
					{
						mStepFlag = 2;
						
						float speed = Owner.GetLoadSpeed ();
						if (speed <= 0f)
							speed = 1f;
						
						Owner.PlayAnim (Weapon.WeaponAnimType.BeloadEnd);
						Owner.SetAnimSpeed (speed);
						
						SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadOutAudio);
					}
					else
					{
						float speed = Owner.GetLoadSpeed ();
						if (speed <= 0f)
							speed = 1f;
						
						Owner.PlayAnim (Weapon.WeaponAnimType.Beloaded);
						Owner.SetAnimSpeed (speed);



						SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Owner.WeaponAudioData.reloadAudio);
					}
				}
				else if(mStepFlag == 2)
				{
					object[] param = new object[]{mReason};

					SetState(3,param);

				}
			}
		}
		else if(isDone)
		{
			// An external magazine refills in one go when its single clip ends.
			Owner.AddBulletFull ();
			object[] param = new object[]{mReason};
			SetState (3, param);
		}
	}
}
