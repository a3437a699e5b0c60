/*
 * Runs the in-stage spawn bar: one button per unit type chosen for the stage, each priced from its
 * character prefab, plus readouts for manpower and unit count and a manpower bar. Open builds the
 * buttons and the cost table. Draw adds manpower every mOneAddTime seconds and rewrites the
 * readouts only when their values change. A unit button press spawns that type at the current
 * area's player base only if the unit cap, the type's spawn delay and the manpower cost all allow
 * it. The cost is then taken from the area's manpower, looked up with the index
 * GetNiwatoriTypeIndex returns.
 */
using UnityEngine;
using System;

using static charaBase;

public class UICreateSlide : AGUI {

    /// <summary>
    /// Divisor for the manpower added per tick; at 1 each tick adds the full per-turn amount, and
    /// larger values would use integer division.
    /// </summary>
    public const int mManpowerAddDevide = 1;

    public tk2dTextMesh TextManpower;
    public tk2dTextMesh TextCount;

    /// <summary>
    /// Last values written to the readouts, compared in Draw so texts are rebuilt only on change.
    /// </summary>
    int mOldManpower;
    int mOldCount;
    int mOldCountMax;

    public MapObject mRouteStart;
    public MapRouteGuid.RouteType mCurrentRouteType;
    public MapRoute mCurrentRouteData;

    public GameObject TutoTouchMe;

    StageSetting mSetting;
    DelayTimer   mDelayTimer;
    AreaInfo     mAreaInfo;
   
    /// <summary>
    /// Spawn cost for each entry of mListUseNiwatori, by position; it stays 0 for a type whose
    /// prefab has no charaStatus.
    /// </summary>
    public int[] mCostTable;

    public int mAddManPower;
    /// <summary>
    /// Seconds accumulated toward the next manpower tick.
    /// </summary>
    public float mMappowerTimer;
    private float mOneAddTime;

    public GameObject barObj;
    private life lifeBar;

	protected override void Open()
	{
        mSetting = StageManager.Instance.Setting;
        mDelayTimer = StageManager.Instance.Delay;
        mAreaInfo = StageManager.Instance.CurrentAreaInfo;

        mCostTable = new int[mSetting.mListUseNiwatori.Count];

        lifeBar = barObj.GetComponent<life>();

        for (int i = 0; i < mSetting.mListUseNiwatori.Count; ++i)
        {
            GameObject createButton = CreateCharacterButton();
            if (createButton)
            {
                NiwatoriType type = mSetting.mListUseNiwatori[i];

                tk2dSprite sprite = createButton.GetComponent< tk2dSprite >();
                if (sprite)
                {
                    sprite.spriteId = GetSpriteIdByNiwatoriType(sprite, type);
                    sprite.transform.localPosition = GetCreateButtonPosition(i, mSetting.mListUseNiwatori.Count);
                }

                tk2dButton button = createButton.GetComponent< tk2dButton >();
                if (button)
                {
                    button.buttonDownSprite = GetSpriteNameByNiwatoriType(type);
                    button.buttonUpSprite = GetSpriteNameByNiwatoriType(type);
                    button.buttonPressedSprite = GetSpriteNameByNiwatoriType(type);
                    button.name = type.ToString();
                }

                charaStatus status = GetCharaStatus(type);
                if (status)
                {
                    // The cost is read from the prefab asset's charaStatus without instantiating
                    // it.
                    mCostTable[i] = status.BaseTable.GetCreateCostMoney();

                    CreateIconCutoff cutoff = createButton.GetComponent<CreateIconCutoff>();
                    if (cutoff)
                    {
                        cutoff.mMyCost = mCostTable[i];
                        cutoff.mMyType = type;
                        cutoff.mMyIndex = i;
                    }
                }

                // The first tk2dTextMesh in the button's hierarchy shows the price.
                tk2dTextMesh moneyText = createButton.GetComponentInChildren<tk2dTextMesh>();
                if (moneyText)
                {
                    moneyText.text = mCostTable[i].ToString();
                    moneyText.Commit();
                }
            }

            // -1 never equals a real value, so the first Draw writes both texts; manpower ticks
            // every 5 seconds.
            mOldManpower = -1;
            mOldCount = -1;

            mOneAddTime = 5.0f;
        }

        //チュートリアルだったら
        if (UserData.Instance.getnowStageCuto()) {
            // In the tutorial stage, the touch hint is removed here if the first-spawn popup was
            // already shown; otherwise it stays until the first successful spawn.
            if (!Niwatower.tutoClass.CreateFirstPop) {
            }else {
                Destroy(this.TutoTouchMe);
                this.TutoTouchMe = null;
            }
        }

        base.Open();
    }

    /// <summary>
    /// Close has an empty body, so the base close does not run and the panel stays up.
    /// </summary>
    public override void Close(){
}
    protected override void Draw()
    {
        if (GameManager.isGameStop()) {
            return;
        }

        // On the result screen the tick timer is cleared, so no partial interval carries over.
        if (GameManager.isGameResult())
        {
            InitmMappowerTimer();
            return;
        }


        // At most one tick per frame, and the interval is subtracted so the remainder is kept. For
        // example, 4.9 s plus a 0.3 s frame gives 5.2, one tick, and 0.2 s left.
        mMappowerTimer += Time.deltaTime;
        if (mMappowerTimer >= mOneAddTime)
        {
            mAddManPower = (mSetting.GetManpowerOneTurn() / mManpowerAddDevide);
            AddManpower(mAddManPower);
            mMappowerTimer -= mOneAddTime;

        }

        if (TextManpower)
        {
            if (mOldManpower != mAreaInfo.Manpower)
            {
                // Shows the current manpower along with the amount added by the last tick.
                TextManpower.text = mAreaInfo.Manpower + "(+" + mAddManPower + ")"; 
                TextManpower.Commit();

                mOldManpower = mAreaInfo.Manpower;
            }
        }

        int nowCount = charaStatics.getCharacterNum();
        if (TextCount)
        {
            // Also redrawn when UnitMax changes, because the text shows it as the limit.
            if (mOldCount != nowCount || mOldCountMax != StageManager.Instance.UnitMax)
            {
                TextCount.text = nowCount + "/" + StageManager.Instance.UnitMax;
                TextCount.Commit();

                mOldCount = nowCount;
                mOldCountMax = StageManager.Instance.UnitMax;
            }
        }
        updateLifeBar();
    }

	protected override void OnPushButton(tk2dButton source)
	{
		if (isCloseButton(source))
		{
			Close();
		}
		else if (isTimeButton(source))
		{
            PushTime();
		}
        else if (isUpgradeButton(source))
        {
            PushUpgrade();
        }
		else
		{
			NiwatoriType type = (NiwatoriType) Enum.Parse(typeof(NiwatoriType),source.name);

            // Three checks in order: the unit count is under the cap, the type's spawn delay has
            // finished, and there is enough manpower. A failure at any of them plays the cancel
            // sound.
            if (CheckNiwaNum())
            {
                if (CheckDelay(type))
                {
                    if (tryUseManpower(type))
                    {
                        // The first successful spawn removes the tutorial hint and sets the popup
                        // flag.
                        if (this.TutoTouchMe) {
                            if (!Niwatower.tutoClass.CreateFirstPop) {
                                Niwatower.tutoClass.CreateFirstPop = true;
                            }
                            Destroy(this.TutoTouchMe);
                            this.TutoTouchMe = null;
                        }
                        Library.soundPlay("sound_create");
                        CreateNiwatori(type);
                        // The cost is paid after the spawn call.
                        UseManpower(type);

                    }
                    else
                    {
                        // マンパワー不足
                        Library.soundPlay("sound_cancell");
                    }
                }
                else
                {
                    // 生成ディレイ中
                    Library.soundPlay("sound_cancell");
                }
            }
            else
            {
                // ニワトリ数制限オーバー中
                Library.soundPlay("sound_cancell");
            }
		}
	}

    bool CheckNiwaNum()
    {
        int nowCount = charaStatics.getCharacterNum();
        // The cap checked here is the setting's mAllowUnitMax, while the count readout shows
        // StageManager.UnitMax.
        return nowCount < mSetting.mAllowUnitMax;
    }

    bool CheckDelay(NiwatoriType type)
    {
        int index = mSetting.GetNiwatoriTypeIndex(type);

        return mDelayTimer.isReady(index);
    }

    void CreateNiwatori(NiwatoriType type)
    {
        // The start point is looked up from the current area on every spawn; with no player base
        // nothing spawns and no delay is set.
        mRouteStart = MapArea.Instance.GetPlayerBaseInCurrentArea();

        if (mRouteStart)
        {
            GameObject newObj = charaStatics.createPlayerBasic(type, mRouteStart, mCurrentRouteType, true);
            if (newObj)
            {
                charaStatus status = newObj.GetComponent<charaStatus>();
                if (status)
                {
                    int index = mSetting.GetNiwatoriTypeIndex(type);
                    // Starts this type's cooldown from the spawned unit's create delay, indexed
                    // the same way as the cost table.
                    mDelayTimer.SetDelay(index, status.get_f_CreateDelay());
                }
            }
        }
    }

    public static string GetSpriteNameByNiwatoriType(NiwatoriType type)
    {
        // For example, L_Sword maps to Job_L_Sword.
        return "Job_" + type.ToString();
    }

    public static int GetSpriteIdByNiwatoriType(tk2dSprite sprite, NiwatoriType type)
    {
        // The Num sentinel has no job sprite of its own and gets Job_Unknown.
        if(type == NiwatoriType.Num)
        {
            return sprite.GetSpriteIdByName("Job_Unknown");
        }

        return sprite.GetSpriteIdByName(GetSpriteNameByNiwatoriType(type));
    }

    GameObject CreateCharacterButton()
	{
        GameObject res = (GameObject)Resources.Load("UI/Stage/CreateCharacter");
		if(res)
		{
            GameObject obj = (GameObject)Instantiate(res);
            if (obj)
            {
                obj.transform.parent = transform;
            }

            return obj;
		}

        return null;
	}

    public static Vector3 GetCreateButtonPosition(int index, int maxNum)
    {
        // A single column at x 38 that starts at y 412 and steps 80 down per button; maxNum is not
        // used. Index 2 gives (38,252,0).
        return new Vector3(38, 412 - (80 * index), 0); 
    }

     bool isTimeButton(tk2dButton source)
     {
         return source.messageName == "PushTime";
     }

     bool isUpgradeButton(tk2dButton source)
     {
         return source.messageName == "PushUpgrade";
     }

     public void PushTime()
     {
         // Each press toggles the game pause.
         GameManager.changeGameStop();
     }

     public void PushUpgrade()
     {
         UIManager.Instance.CreateUIUpgrade();
     }

     private charaStatus GetCharaStatus(NiwatoriType type)
     {
         GameObject prefab = (GameObject)Resources.Load("chara/" + type.ToString());
         if (prefab)
         {
             return prefab.GetComponent<charaStatus>();
         }

         return null;
     }

     public void AddManpower(int v)
     {
         mAreaInfo.AddManpower(v);
     }

     public void SetManpower(int v)
     {
	     mAreaInfo.SetManpower(v);

     }

     bool tryUseManpower(NiwatoriType type)
     {
         bool ret = false;

         int index = mSetting.GetNiwatoriTypeIndex(type);
         // An index past the end of the cost table fails. A balance equal to the cost is enough;
         // for example, manpower 30 against cost 30 passes.
         if (index < mCostTable.Length)
         {
             if (mAreaInfo.Manpower >= mCostTable[index])
             {
                 return true;
             }
         }

         return ret;
     }

     void UseManpower(NiwatoriType type)
     {
         int index = mSetting.GetNiwatoriTypeIndex(type);
         if (index < mCostTable.Length)
         {
             // The cost is paid by adding its negated value.
             AddManpower( - mCostTable[index]);
         }
     }

     void updateLifeBar() {
        if (GameManager.isGameResult()) {
            lifeBar.resetPar();
        }else {
            // Integer percentage of the area's basic maximum; for example, 45 of 60 gives 4500/60
            // = 75.
            lifeBar.setPar((mAreaInfo.Manpower)*100 / mAreaInfo.BasicManpowerMax);
        }
     }

     public void InitmMappowerTimer() {
         mMappowerTimer = 0;
     }
}
