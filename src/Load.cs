using UnityEngine;

/// <summary>
/// Reload state. An internal magazine plays a start clip, then loads one bullet per clip, then
/// plays an end clip. Any other magazine plays one clip and refills fully. Both paths leave by
/// entering state 3 with mReason.
/// </summary>
public class Load : FSMState<Weapon>
{
	bool isInternal;
	int mReason;

	int mNeedLoadBulletCount;
	int mStepFlag;


	public Load (Weapon owner)
	{
		Prop_0 = owner;
	}

	public override void Enter (int preId)
	{
		mReason = 0;
		isInternal = (Prop_0.MagazineType_0 == WeaponData.MagazineType.Internal);
		
		float speed = Prop_0.GetLoadSpeed ();
		// Zero or negative speed falls back to 1 so the divisions below never divide by zero.
		if (speed <= 0f)
			speed = 1f;

		float remainTime = isInternal ? Prop_0.Single_1 / speed : Prop_0.Single_2 / speed;

		if (isInternal )
		{
			Prop_0.PlayAnim (Weapon.WeaponAnimType.BeloadedStart);
		}
		else
		{
			Prop_0.PlayAnim(Weapon.WeaponAnimType.Beloaded);
			
			// Delayed by half the scaled reload time.
			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadOutAudio, remainTime / 2);
		}
		Prop_0.SetAnimSpeed (speed);
		
		mNeedLoadBulletCount = Prop_0.Int32_1 - Prop_0.Int32_2;
		mStepFlag = 0;


		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadInAudio);
	}

	public override void Enter (int preId, params object[] paramList)
	{
		// paramList[0] must be a boxed int.
		mReason = (int)paramList [0];
		isInternal = (Prop_0.MagazineType_0 == WeaponData.MagazineType.Internal);
		
		float speed = Prop_0.GetLoadSpeed ();
		if (speed <= 0f)
			speed = 1f;

		float remainTime = isInternal ? Prop_0.Single_1 / speed : Prop_0.Single_2 / speed;
		
		if (isInternal)
		{
			Prop_0.PlayAnim (Weapon.WeaponAnimType.BeloadedStart);
		}
		else
		{
			Prop_0.PlayAnim(Weapon.WeaponAnimType.Beloaded);
			
			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadOutAudio, remainTime / 2);
		}
		Prop_0.SetAnimSpeed (speed);
		
		mNeedLoadBulletCount = Prop_0.Int32_1 - Prop_0.Int32_2;
		mStepFlag = 0;
		
		
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadInAudio);
	}

	public override void Update ()
	{
		bool isDone = Prop_0.IsAnimDone ();
		if (isInternal)
		{
			// With a bullet in the magazine and the shoot event raised, loading skips to the end
			// clip. The flag check stops it restarting every frame.
			if (!Prop_0.Boolean_3 && Prop_0.EventState_0 == Weapon.EventState.Shoot && mStepFlag != 2)
			{
				mStepFlag = 2;
				
				float speed = Prop_0.GetLoadSpeed ();
				if (speed <= 0f)
					speed = 1f;

				Prop_0.PlayAnim (Weapon.WeaponAnimType.BeloadEnd);
				Prop_0.SetAnimSpeed (speed);
				
				SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadOutAudio);
			}
			else if(isDone)
			{
				// Step 0 is the start clip; once it ends, the first per-bullet clip begins.
				if(mStepFlag == 0)
				{
					float speed = Prop_0.GetLoadSpeed ();
					if (speed <= 0f)
						speed = 1f;

					Prop_0.PlayAnim(Weapon.WeaponAnimType.Beloaded,WrapMode.Once,0.001f);
					Prop_0.SetAnimSpeed(speed);

					//需求：装弹音效提前播放
					mStepFlag = 1;
					
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadAudio);

				}
				else if(mStepFlag == 1)
				{
					Prop_0.AddBullet (1);//这两句话的顺序不能反，每次加子弹后都会重新去计算子弹数，此时已经换了子弹了
					--mNeedLoadBulletCount;
					// The last bullet leads to the end clip. Step 2 then waits for that clip
					// before leaving.
					if (mNeedLoadBulletCount <= 0 )
					{
						mStepFlag = 2;
						
						float speed = Prop_0.GetLoadSpeed ();
						if (speed <= 0f)
							speed = 1f;
						
						Prop_0.PlayAnim (Weapon.WeaponAnimType.BeloadEnd);
						Prop_0.SetAnimSpeed (speed);
						
						SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadOutAudio);
					}
					else
					{
						float speed = Prop_0.GetLoadSpeed ();
						if (speed <= 0f)
							speed = 1f;
						
						Prop_0.PlayAnim (Weapon.WeaponAnimType.Beloaded);
						Prop_0.SetAnimSpeed (speed);



						SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound (Prop_0.WeaponAudioData.reloadAudio);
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
			// Refill happens only after the single clip has finished.
			Prop_0.AddBulletFull ();
			object[] param = new object[]{mReason};
			SetState (3, param);
		}
	}
}
