/*
 * Drives the bottom unit-creation bar of a stage. Open builds one cost-labelled button for each
 * unit type in the stage setting. Move runs each frame: it refreshes the manpower and unit-count
 * text, adds manpower on a timer, and slides the bar off screen when the battle ends. Button
 * presses arrive in OnPushButton, which recovers the unit type from the button name set in Open,
 * checks the unit cap, the per-type delay and the cost, spawns through CreateNiwatori and then
 * charges manpower. Manpower itself lives in the stage's AreaInfo; this class only caches the last
 * drawn values so it can skip redundant text commits.
 */
using System;
using UnityEngine;

public class UICreateSlideUnder : AGUI
{
	// 加算割り数
	public const int mManpowerAddDevide = 1;

	/// <summary>
	/// Distance the hide/show tweens slide the bar down.
	/// </summary>
	private const float ScrollLength = 150.0f;
	private const float ScrollTime = 0.6f;

	public tk2dTextMesh TextManpower;
	public tk2dTextMesh TextCount;
	private int mOldManpower;
	private int mOldCount;
	private int mOldCountMax;
	public MapObject mRouteStart = null;
	public MapRouteGuid.RouteType mCurrentRouteType;
	public MapRoute mCurrentRouteData = null;
	public GameObject TutoTouchMe = null;

	public GameObject ButtonBlock;
	public GameObject UIRegionObject;
	public GameObject ScrollRootObject;

	private StageSetting mSetting;
	private DelayTimer mDelayTimer;
	private AreaInfo mAreaInfo;

	/// <summary>
	/// Creation cost per unit type, filled in Open in the order of the setting's unit list.
	/// tryUseManpower and UseManpower index it with GetNiwatoriTypeIndex, so that index must match
	/// the list position for the right cost to apply.
	/// </summary>
	public int[] mCostTable;
	public int mAddManPower;
	/// <summary>
	/// Seconds accumulated toward the next automatic manpower gain; Move does not advance it while
	/// the game is stopped and holds it at zero on the result screen.
	/// </summary>
	public float mMappowerTimer;
	private float mOneAddTime;

	private float mCameraScale = 1.0f;

	public GameObject barObj;
	private life lifeBar;
	/// <summary>
	/// Set by SwitchScale so the new camera scale is applied at the start of the next Move.
	/// </summary>
	private bool mReqCameraFlag;

	private float mHideTimer;
	private bool mHide;
	private bool mPlayHideAnimation;

	/// <summary>
	/// Static flag raised by AddManPowerDamage; Move turns it into one 3-manpower gain and clears
	/// it, so several requests within one frame count once.
	/// </summary>
	public static bool addFlag = false;
	public GameObject ChickenObj;
	tk2dAnimatedSprite ChickenAnime=null;
	bool manPowerDrawFirst =false;

	protected override void Open()
	{
		StageManager.Instance.updateUnitMax();
		ChickenAnime=(tk2dAnimatedSprite)ChickenObj.GetComponent (typeof(tk2dAnimatedSprite));
		mSetting = StageManager.Instance.Setting;
		mDelayTimer = StageManager.Instance.Delay;
		mAreaInfo = StageManager.Instance.CurrentAreaInfo;

		// Sized from the unit list before the loop so each button index i has a slot; a type whose
		// prefab lacks charaStatus keeps cost 0.
		mCostTable = new int[mSetting.mListUseNiwatori.Count];

		lifeBar =barObj.GetComponent<life>();

		UIManager.Instance.UIRegionObject = UIRegionObject;

		for (int i = 0; i < mSetting.mListUseNiwatori.Count; ++i)
		{
			GameObject obj = CreateCharacterButton();
			if (obj)
			{
				obj.transform.parent = ButtonBlock.transform;

				//--------------------
				charaBase.NiwatoriType u_Type = mSetting.mListUseNiwatori[i];
				tk2dSprite u_Sprite = obj.GetComponent<tk2dSprite>();
				if (u_Sprite)
				{
					u_Sprite.spriteId = GetSpriteIdByNiwatoriType(u_Sprite, u_Type);
					u_Sprite.transform.localPosition = GetCreateButtonPosition(i, mSetting.mListUseNiwatori.Count);
				}

				tk2dButton u_dButton = obj.GetComponent<tk2dButton>();

				if(u_dButton)
				{
					u_dButton.buttonDownSprite = GetSpriteNameByNiwatoriType(u_Type);
					u_dButton.buttonUpSprite = GetSpriteNameByNiwatoriType(u_Type);
					u_dButton.buttonPressedSprite = GetSpriteNameByNiwatoriType(u_Type);
					// The button name holds the enum name so OnPushButton can turn it back into
					// the unit type with Enum.Parse.
					u_dButton.name = u_Type.ToString(); 

				}
				
				//コストを保持するコンポーネント
				charaStatus u_Status = GetCharaStatus(u_Type);
				//コストを取得

				if(u_Status)
				{				
					mCostTable[i] = u_Status.BaseTable.GetCreateCostMoney();
	
					CreateIconCutoff cutoff = obj.GetComponent<CreateIconCutoff>();

					if(cutoff)
					{

						cutoff.mMyCost = mCostTable[i];
						cutoff.mMyType = u_Type;
						cutoff.mMyIndex = i;
					}
				}

				
				tk2dTextMesh u_dTextMesh = obj.GetComponentInChildren<tk2dTextMesh>();

				if( u_dTextMesh)
				{
					u_dTextMesh.text =  mCostTable[i].ToString();
					u_dTextMesh.Commit();
				}

			}
		}

		// -1 never equals a real manpower or count, so the first Move redraws both texts.
		mOldManpower = -1;
		mOldCount = -1;
		mHideTimer = 0.0f;
		mHide = false;
		mPlayHideAnimation = false;
		
		// Seconds between automatic manpower gains.
		mOneAddTime=5.0f;

		// Once the player has tapped a unit button in an earlier session, the tutorial hint is
		// removed at once.
		if (UserData.Instance.getSaveFlagIdx (UserData.FLAG_CHARA_CLICK)) {
			GameObject.DestroyObject(TutoTouchMe);
			TutoTouchMe=null;		
		}

		base.Open();
	}

	/// <summary>
	/// Empty and does not call base.Close, so the close-button branch in OnPushButton leaves the
	/// bar open.
	/// </summary>
	public override void Close()
	{
	}

	// Update is called once per frame
	protected override void Move()
	{
		if (mReqCameraFlag)
		{
			tk2dCamera.inst.ForceScale = mCameraScale;
			mReqCameraFlag = false;
		}


		// Cleared whenever the hide state flips, so the manpower label is rebuilt once after each
		// slide starts.
		if(!manPowerDrawFirst)
		{
			manPowerUpdate();
			manPowerDrawFirst = true;
		}
		checkAnimation();


		// While a slide is running, the battle-end check waits; once the slide finishes, a change
		// in that state starts the opposite slide with the timer reset.
		if (mPlayHideAnimation)
		{
			if (mHide)
			{
				MoveHideAnimation();
			}
			else
			{
				MoveShowAnimation();
			}
		}
		else if (isHideState())
		{
			if (!mHide)
			{
				mHideTimer = 0.0f;
				mPlayHideAnimation = true;
				mHide = true;
				manPowerDrawFirst = false;
				StageManager.Instance.updateUnitMax();

			}
		}
		else
		{
			if (mHide)
			{
				mHideTimer = 0.0f;
				mPlayHideAnimation = true;
				mHide = false;
				manPowerDrawFirst = false;
				StageManager.Instance.updateUnitMax();
			}
		}
		// Pause returns before the manpower timer, so no income builds up while stopped, though
		// the slide animation above still runs.
		if (GameManager.isGameStop())
		{
			return;
		}
		if (GameManager.isGameResult())
		{
			// On the result screen the timer is held at zero, so income restarts from a full
			// interval.
			InitmMappowerTimer();
			return;
		}
		mMappowerTimer += Time.deltaTime;

		if (addFlag)
		{
			AddManpower (3);
			addFlag=false;
		}

		if (mMappowerTimer>=mOneAddTime)
		{
			addManpower ();

			// Subtracting instead of zeroing keeps the overshoot: at 5.2 seconds one gain is added
			// and 0.2 carries into the next interval.
			mMappowerTimer-=mOneAddTime;
		}


		if(TextManpower && mOldManpower != mAreaInfo.Manpower)
		{
			manPowerUpdate();
		}
		int lCharaCount = charaStatics.getCharacterNum();

		if (TextCount)
		{
			// The text is rebuilt only when the count or the cap has changed since the last
			// commit.
			if (mOldCount != lCharaCount || mOldCountMax != StageManager.Instance.UnitMax)
			{
				bool lErrorFlag = false;

				// The label turns red exactly when the count equals the cap, e.g. 10/10; every
				// other value shows white.
				if (lCharaCount == StageManager.Instance.UnitMax)
				{
					lErrorFlag = true;
				}
				else
				{
					lErrorFlag = false;
				}

				TextCount.text = lCharaCount + "/" + StageManager.Instance.UnitMax;
				if (lErrorFlag)
				{
					TextCount.color = Color.red;
				}
				else
				{
					TextCount.color = Color.white;
				}
				TextCount.Commit();
				mOldCount = lCharaCount;
				mOldCountMax = StageManager.Instance.UnitMax;
			}
		}

		updateLifeBar();

		base.Move();
	}

	protected override void Draw()
	{}

	protected override void OnPushButton(tk2dButton source)
	{
		//時間ボタンを押した時は、ゲームストップの判定がこの下にあるため、これらをスルーして処理させる
		if (isTimeButton(source))
		{
			PushTime();
			return;
		}

		if (GameManager.isGameStop())
		{
			return;
		}

		if (isCloseButton(source))
		{
			Close();
		}
		else
		if (isUpgradeButton(source))
		{
			PushUpgrade();
		}
		else
		if (isScaleButton(source))
		{
			SwitchScale();
		}
		else
		if (isSettingButton(source))
		{
			PushMenu();
		}
		else
		{
			// Enum.Parse throws if a button name is not a NiwatoriType name, so every other kind
			// of button must be caught by the checks above.
			charaBase.NiwatoriType type = (charaBase.NiwatoriType)Enum.Parse(typeof(charaBase.NiwatoriType),source.name );
			// All checks run before any manpower is spent. The cost is deducted only when
			// CreateNiwatori found a player base to spawn from.
			if (CheckNiwaNum() && CheckDelay(type) && tryUseManpower(type)
			   && !Niwatower.Get_BattleEnd())
			{
				if (TutoTouchMe) 
				{
					//->tutorialの終了
					UserData.Instance.setSaveFlagIdx (UserData.FLAG_CHARA_CLICK, true);
					GameObject.DestroyObject(TutoTouchMe);
					TutoTouchMe=null;
				}

				Library.soundPlay("sound_create");
				CreateNiwatori(type);
				// mRouteStart is refreshed inside CreateNiwatori; when no player base exists, the
				// create sound has already played and the tutorial flag is already saved.
				if (mRouteStart) UseManpower(type);
			}
			else
			{
				Library.soundPlay("sound_cancell");
			}
		}
	}

	private bool CheckNiwaNum()
	{
		// Strictly less than, so with mAllowUnitMax 10 a tenth unit can be made but not an
		// eleventh.
		return charaStatics.getCharacterNum() < mSetting.mAllowUnitMax;
	}

	private bool CheckDelay(charaBase.NiwatoriType type)
	{
		int index = mSetting.GetNiwatoriTypeIndex(type);
		// Per-type cooldown; CreateNiwatori restarts it from the spawned unit's create delay.
		return mDelayTimer.isReady(index);
	}
	
	//--
	void CreateNiwatori(charaBase.NiwatoriType type)
	{					
		// Stored in the field so OnPushButton can tell afterwards whether a base was found.
		mRouteStart = MapArea.Instance.GetPlayerBaseInCurrentArea();
	
		if (mRouteStart)
		{
			// ここで作る
			GameObject obj = charaStatics.createPlayerBasic(type, mRouteStart, mCurrentRouteType,true);
			if (obj)
			{
				charaStatus status = obj.GetComponent<charaStatus>();
				if (status)
				{
					int index = mSetting.GetNiwatoriTypeIndex(type);
					// The delay is started only when the spawn returned an object carrying
					// charaStatus.
					mDelayTimer.SetDelay(index, status.get_f_CreateDelay());
				}
			}
		}	
	}

	//スプライト名を取得
	public static string GetSpriteNameByNiwatoriType(charaBase.NiwatoriType type)
	{
		return "Job_" + type.ToString();
	}
	//IDを取得。設定されていなければ、仮スプライトが渡される
	public static int GetSpriteIdByNiwatoriType(tk2dSprite sprite, charaBase.NiwatoriType type)
	{
		// The Num value gets a fixed placeholder sprite instead of a Job_ name.
		if (type == charaBase.NiwatoriType.Num)
		{
			return sprite.GetSpriteIdByName("Job_Unknwon_Down");
		}
		return sprite.GetSpriteIdByName(GetSpriteNameByNiwatoriType(type));
	}

    //ボタン生成
	GameObject CreateCharacterButton()
	{

		// Each call loads and instantiates a fresh copy parented to this bar; Open then reparents
		// it under ButtonBlock.
		GameObject prefab = (GameObject)Resources.Load("UI/Stage/CreateCharacter");

		if (prefab)
		{
			GameObject dup_obj = (GameObject)Instantiate(prefab);

			if (dup_obj)
			{
				dup_obj.transform.parent = this.transform;
			}

			return dup_obj;
		}

		return null;
	}

	//生成したボタンに座標を設定するを計算
	public static Vector3 GetCreateButtonPosition(int index, int maxNum)
	{
		// Buttons sit in one row 80 units apart: index 0 at x 35, index 2 at x 195, all at y 38.
		return new Vector3(35 + 80 * index, 38, 0);
	}

	//時間ボタン
	bool isTimeButton(tk2dButton source)
	{
		return source.messageName == "PushTime";
	}
	
	//アップグレード
	bool isUpgradeButton(tk2dButton source)
	{
		return source.messageName == "PushUpgrade";
	}

	//表示倍率
	bool isScaleButton(tk2dButton source)
	{
		return source.messageName == "Scale";
	}

	//設定
	bool isSettingButton(tk2dButton source)
	{
		return source.messageName == "Setting";
	}

	//時間ボタンを押した時の処理
	public void PushTime()
	{		
		GameManager.changeGameStop();
	}
	
	//アップグレードボタンを押したと時
	public void PushUpgrade()
	{
		UIManager.Instance.CreateUIUpgrade();
	}

	//メニュー
	public void PushMenu()
	{
		UIManager.Instance.CreateUIMenu();
	}

	//リソースからキャラクターのステータスを取得
	charaStatus GetCharaStatus(charaBase.NiwatoriType type)
	{
		// Reads the cost from the unit prefab in Resources without instantiating it; returns null
		// when no prefab has that name.
		GameObject prefab =  (GameObject)Resources.Load("chara/" + type.ToString());

		if (prefab)
		{
			return prefab.GetComponent<charaStatus>();
		}
		else
		{
			return null;
		}
	}

	//マンパワー---
	public void AddManpower(int v)
	{
		mAreaInfo.AddManpower(v);
	}
	
	public void SetManpower(int v)
	{
		mAreaInfo.SetManpower(v);
	}
	
	//使えた場合、置いた瞬間のみマンパワーを減らす
	private bool tryUseManpower(charaBase.NiwatoriType type)
	{
		bool u_Flag = false;
		int index = mSetting.GetNiwatoriTypeIndex(type);
		// Only checks affordability; the cost is taken later by UseManpower. An index past the end
		// of the table fails the check.
		if (index < mCostTable.Length &&
		    mAreaInfo.Manpower >= mCostTable[index])
		{
			return true;
		}
		return u_Flag;
	}
	
	private void UseManpower(charaBase.NiwatoriType type)
	{
		int index = mSetting.GetNiwatoriTypeIndex(type);
		if (index < mCostTable.Length)
		{
			AddManpower(-mCostTable[index]);
		}
	}
	
	//体力ゲージの値更新
	private void updateLifeBar()
	{
		if (GameManager.isGameResult())
		{
			lifeBar.resetPar();
		}
		else{
			// Integer percent of the basic maximum: 30 manpower of 120 gives 25, and manpower
			// above the maximum gives more than 100.
			lifeBar.setPar(mAreaInfo.Manpower*100/mAreaInfo.BasicManpowerMax);
		}

	}

	public void InitmMappowerTimer()
	{
		mMappowerTimer=0.0f;
	}

	public static void AddManPowerDamage()
	{	
		addFlag=true;
	}

	//ターン獲得マンパワー
	private void addManpower()
	{
		mAddManPower = mSetting.GetManpowerOneTurn() / mManpowerAddDevide;

		AddManpower(mAddManPower);
	}

	private void SwitchScale()
	{
		// Toggles between normal and 0.75 zoom; the change waits for Move to apply it.
		if (mCameraScale == 1.0f)
		{
			mCameraScale = 0.75f;
		}
		else
		{
			mCameraScale = 1.0f;
		}

		mReqCameraFlag = true;
	}
	private void checkAnimation()
	{
		if (GameManager.isGameStop()||GameManager.isGameResult())
		{
			animeBase.AnimeStop(ChickenAnime);
		}
		else
		{
			animeBase.AnimeStart(ChickenAnime);
		}
	}

	bool isHideState()
	{
		return Niwatower.Get_BattleEnd();
	}

	private void MoveHideAnimation()
	{
		if (ScrollRootObject)
		{
			mHideTimer += Time.deltaTime;
			
			// Vector3.Lerp clamps the rate to 1, so the bar stops at -150; after 0.3 of the 0.6
			// seconds it sits at y -75.
			float rate = mHideTimer / ScrollTime;
			
			Vector3 Pos = Vector3.Lerp(Vector3.zero, new Vector3(0, -ScrollLength, 0), rate);
			
			ScrollRootObject.transform.localPosition = Pos;
			if (rate >= 1.0f)
			{
				mPlayHideAnimation = false;
			}
		}
	}
	
	private void MoveShowAnimation()
	{
		if (ScrollRootObject)
		{
			mHideTimer += Time.deltaTime;
			
			float rate = mHideTimer / ScrollTime;
			
			// Mirror of the hide slide, from -150 back to 0 over the same 0.6 seconds, using the
			// mHideTimer that Move resets.
			Vector3 Pos = Vector3.Lerp(new Vector3(0, -ScrollLength, 0), Vector3.zero, rate);
			
			ScrollRootObject.transform.localPosition = Pos;
			if (rate >= 1.0f)
			{
				mPlayHideAnimation = false;
			}
		}
	}

	void manPowerUpdate()
	{
		mAddManPower = mSetting.GetManpowerOneTurn() / mManpowerAddDevide;
		// Shows current manpower and the per-turn gain, e.g. "40(+5)", and caches the drawn value
		// so Move redraws only on change.
		TextManpower.text = mAreaInfo.Manpower + "(+" + mAddManPower + ")";
		TextManpower.Commit();
		mOldManpower = mAreaInfo.Manpower;
	}
}
