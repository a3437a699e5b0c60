/*
 * Runs the upgrade screen, where the player spends money or crystals to raise a chicken's level or
 * a facility's level. Open gathers the shared setting, tables and description text from
 * StageManager, builds a two-column grid of chicken items, and then OpenAfter shows the character
 * page. Every button press goes through OnPushButton, which tells buttons apart by their
 * messageName. Picking an item builds a DetailData snapshot; UpdateDetail draws that snapshot and
 * stores it in mCurrentData, and the pay buttons later read it. Stored levels are 0-based and
 * every label shows them plus one.
 */
using System;
using UnityEngine;

public class UIUpgrade : AGUI
{
	#region Inner class
	/// <summary>
	/// Snapshot of one upgradeable entry, rebuilt on each selection or purchase. Only the fields
	/// that match Type are filled in: chicken stats and CharaSt for Character, Domeype, table and
	/// Value for Domestic.
	/// </summary>
	[Serializable]
	public class DetailData : ResourceUser
	{
		public enum DataType
		{
			Character,
			Domestic
		}

		public string Name;								//!< 名前.
		public string Detail;							//!< 詳細.
		public int Level;								//!< レベル.
		private int mMoneyCost;							//!< お金.
		private int mCristalCost;						//!< クリスタル.

		public DataType Type = DataType.Character;		//!< タイプ.
		public charaStatus CharaSt;						//! ニワトリステータス.
		public StatusTable table;						//! 値.
		public charaBase.NiwatoriType NiwaType;			//!< ニワトリの種類.
		public StageManager.DomesticStatus Domeype;		//!< 内政の種類.
		public int ListIndex;							//!< リスト番号.
		public StatusTable.StatusType LevelType;		//!< 描画タイプ.
		public int Power;								//!< 攻撃力.
		public int Vitality;							//!< 体力.
		public float Speed;								//!< 移動スピード.
		public float Accuracy;							//!< 射程.
		public int Value;								//!< 項目値.

		/// <summary>
		/// Placeholder values until GetNiwatoriData or GetDomesticData fills them in. Num marks "no
		/// chicken" or "no facility"; DomesticIconChange uses Domeype == Num to pick the chicken
		/// max level.
		/// </summary>
		public DetailData ()
		{
			Name	= "name?";
			Detail	= "detail?";
			Level = 1;
			Power	= 1;
			Vitality= 1;
			Speed	= 1.0f;
			Accuracy= 1.0f;
			Value	= 1;
			mMoneyCost = 1;
			mCristalCost = 1;
			ListIndex = 0;

			Type	= DataType.Character;
			NiwaType	= charaBase.NiwatoriType.Num;
			Domeype		= StageManager.DomesticStatus.Num;
		}

		// 現在のレベルから1つ前のレベルを取得します【範囲自動設定】
		public int PrevLevel
		{
			// Level 1 gives 0, Level 0 clamps -1 up to 0, and Level 150 clamps to 99.
			get{ return Mathf.Clamp(Level - 1, 0, 99); }
		}
		public int MoneyCost
		{
			get { return mMoneyCost; }
			set { mMoneyCost = value; }
		}
		public int CristalCost
		{
			get { return mCristalCost; }
			set { mCristalCost = value; }
		}
		/// <summary>
		/// Passes the stored cost to the inherited ResourceUser overload; the pay handlers apply
		/// the level-up only when this returns true.
		/// </summary>
		public bool UseMoney ( )
		{
			return UseMoney(MoneyCost);
		}
		public bool UseCristal ( )
		{
			return UseCristal(CristalCost);
		}
	}
	#endregion

	#region Editor public members
	/// <summary>
	/// Compared against tk2dButton.messageName by the is*Button helpers; any other name is read as
	/// a list item.
	/// </summary>
	private const string PayMoneyButton 	= "PayMoney";		// お金ボタン.
	private const string PayCristalButton	= "PayCristal";		// クリスタルボタン.
	
	private const string CharacterButton 	= "Character";		// キャラ画面ボタン.
	private const string DomesticButton 	= "Domestic";		// 内政画面ボタン.
	private const string MarketButton 		= "Market";			//マーケットボタン.

	/// <summary>
	/// Parent of the chicken items that CreateCharacterItem instantiates; their local positions are
	/// computed relative to it.
	/// </summary>
	public GameObject ListBlock;				//!< グリッドグループ
 	public GameObject StatusBlock;				//!< ステータスボタン
 	public GameObject CharacterBlock;			//!< キャラクターボタン

 	// 内政.
 	public GameObject DomesticBlock;			//!< 内政ステータス
	
	// テキスト.
	public tk2dTextMesh TextName;				//!< 名前
	public tk2dTextMesh TextDetail;				//!< 詳細
	public tk2dTextMesh TextMoneyCost;			//!< お金
	public tk2dTextMesh TextCristalCost;		//!< クリスタル
	/// <summary>
	/// Sprite swapped by updateManeyButton between a normal and a "_Down" look, depending on
	/// whether the shown cost can be paid.
	/// </summary>
	public tk2dSlicedSprite MoneyButton;		
	public tk2dSlicedSprite CristalButton;

	public tk2dTextMesh TextMoney;				//!< お金
	public tk2dTextMesh TextCristal;			//!< クリスタル

	public tk2dTextMesh TextTraningLevel;		//!< 訓練所レベル.
	public tk2dTextMesh TextFactoryLevel;		//!< 工場レベル.
	public tk2dTextMesh TextDefenseLevel;		//!< 防衛レベル.
	public tk2dTextMesh TextFarmingLevel;		//!< 畑レベル.
	public tk2dTextMesh TextBarracksLevel;		//!< 兵舎レベル.

	/// <summary>
	/// Its sprite is picked by stat type in DomesticIconChange and by facility in
	/// DrawDomesticBaseStatus.
	/// </summary>
	public tk2dSprite TextDomesticValueIcon;	//!< 数値アイコン
	public tk2dTextMesh TextDomesticValue;		//!< 数値.
	
	public tk2dSprite ItemCursor;				//!< アイテム背景カーソル.
	#endregion
	
	#region Private members
	/// <summary>
	/// Index-aligned with mSetting.mListUseNiwatori; a slot stays null if its item had no
	/// charaStatus.
	/// </summary>
	private charaStatus[]		mListStatus;			//!< ニワトリステータス.
	private tk2dTextMesh[] 		mListText;				//!< 選択テキスト.
	/// <summary>
	/// -1 means nothing is selected, and the pay buttons then return at once; a domestic list click
	/// sets it to 0 so payment works on that page too.
	/// </summary>
	private int					mLastSelectCharacterIndex;	//!< 選択キャラのインデックス.
	private StageManager.DomesticStatus	mLastSelectDomesticIndex;	//!< 選択内政のインデックス.
	
	/// <summary>
	/// Holds the chicken list and the chicken and facility levels; every level read and every
	/// level-up goes through it.
	/// </summary>
	private StageSetting		mSetting;				//!< 作業用データ.
	private StatusTable			mBaseTable;				//!< 基礎値.
	private CharacterDescription	mDescChar;			//!< 外部テキストデータ.
	private DomesticDescription		mDescDomestic;		//!< 外部テキストデータ.

	//各種チュートリアルフラグ
	public GameObject Tuto_Castle;		//!< ほんじんチュートリアルフラグ
	public GameObject Tuto_Shop;		//!< ショップチュートリアルフラグ

	public GameObject ButtonShoping;	//ショッピングボタン

	#endregion

	#region Type
	public enum SceneType
	{
		Character,
		Domestic,
	}

	public SceneType CurrentScene { get { return mSceneType; } }
	#endregion
	
	#region Protected members
	/// <summary>
	/// Fetches the shared data first, because SetupCharacterList already calls GetNiwatoriData,
	/// which reads mSetting and mDescChar.
	/// </summary>
	protected override void Open ( )
	{
		this.mSetting = StageManager.Instance.Setting;
		this.mBaseTable = StageManager.Instance.BaseTable;
		
		this.mDescChar = StageManager.Instance.CharaDesc;
		this.mDescDomestic = StageManager.Instance.DomesticDesc;

		SetupCharacterList();
		if(ItemCursor) {
			ItemCursor.renderer.enabled = false;
		}
		// Clears the selection that SetupCharacterList just drew, so no purchase can happen until
		// the player picks an item.
		this.mLastSelectCharacterIndex = -1;
		this.mLastSelectDomesticIndex = StageManager.DomesticStatus.Traning;
		
		UpdateCommon();

		
		//*** 追加.
		if(Niwatower.tutoClass.Update_Tuto == 0)
		{
			// Shown only while the counter is zero; incrementing it stops later openings from
			// showing it again.
			UIManager.Instance.CreateUI_Tutowindow("Tuto_Update");
			Niwatower.tutoClass.Update_Tuto++;
		}

		// The tutorial markers stay only until their saved flag is set; the flags are saved when
		// the matching button is first pressed.
		if(UserData.Instance.getSaveFlagIdx(UserData.FLAG_CASTLE_CLICK)) {
			DestroyObject (Tuto_Castle);
			Tuto_Castle = null;
		}
		if(UserData.Instance.getSaveFlagIdx(UserData.FLAG_SHOP_CLICK)) {
			DestroyObject (Tuto_Shop);
			Tuto_Shop = null;
		}


		base.Open();
	}
	
	/// <summary>
	/// Opens on the character page; ChangeScene also clears the selection and the detail panel.
	/// </summary>
	protected override void OpenAfter ( )
	{
		ChangeScene(SceneType.Character);
		base.OpenAfter();
	}
	
	public override void Close ( )
	{
		base.Close();
	}
	
	/// <summary>
	/// Called repeatedly, so the totals and the affordability look of the pay buttons follow
	/// changes in money or crystals.
	/// </summary>
	protected override void Draw ( )
	{
		updateManeyButton();
		UpdateCommon();
	}
	
	/// <summary>
	/// Re-applies the current page, which clears the selection and the detail panel.
	/// </summary>
	public override void Show ( )
	{
		ChangeScene(CurrentScene);
	}
	
	/// <summary>
	/// Checks buttons in a fixed order (close, pay, page tabs, market), so a list item is only
	/// handled if its messageName matches none of the fixed button names.
	/// </summary>
	protected override void OnPushButton ( tk2dButton source )
	{
		Debug.Log("button = " + source.messageName);
		// Set when a purchase is refused, whether the level cannot rise or the cost cannot be
		// paid; the cancel sound then plays once at the end.
		bool flag_cansell_sound = false;
		if(isCloseButton(source))
		{
			Close();
		}
		// お金ボタン.
		else if(isPayMoneyButton(source))
		{
			// Pays for mCurrentData, which was set by the last UpdateDetail; -1 means no item was
			// picked since the last page change.
			if(mLastSelectCharacterIndex == -1) return;
			if(mCurrentData.Type == UIUpgrade.DetailData.DataType.Character)
			{
				// The order is: check that a level-up is possible, then spend, then apply. Paying
				// is never tried for an item that cannot rise, and the level does not change when
				// payment fails.
				if(mSetting.TryLevelupNiwatori(mCurrentData.NiwaType))
				{
					if(mCurrentData.UseMoney())
					{
						mSetting.LevelupNiwatori(mCurrentData.NiwaType);
						// Rebuilds the snapshot from the new level, so the labels, the next cost
						// and mCurrentData all move on by one level.
						UpdateDetail(GetNiwatoriData(mCurrentData.ListIndex, mListStatus[mCurrentData.ListIndex]));
					}
					else
					{
						flag_cansell_sound = true;
					}
				}
				else
				{
					flag_cansell_sound = true;
				}
			}
			else if(mCurrentData.Type == UIUpgrade.DetailData.DataType.Domestic)
			{
				if(mSetting.TryLevelupDomestic(mCurrentData.Domeype))
				{
					if(mCurrentData.UseMoney())
					{
						mSetting.LevelupDomestic(mCurrentData.Domeype);
						UpdateDetail(GetDomesticData(mCurrentData.Domeype));
					}
					else
					{
						flag_cansell_sound = true;
					}
				}
				else
				{
					flag_cansell_sound = true;
				}
			}
		}
		// クリスタルボタン.
		else if(isPayCristalButton(source))
		{
			// Same flow as the money branch, but paid with crystals through CristalCost.
			if(mLastSelectCharacterIndex == -1) return;
			if(mCurrentData.Type == UIUpgrade.DetailData.DataType.Character)
			{
				if(mSetting.TryLevelupNiwatori(mCurrentData.NiwaType))
				{
					if(mCurrentData.UseCristal())
					{
						mSetting.LevelupNiwatori(mCurrentData.NiwaType);
						UpdateDetail(GetNiwatoriData(mCurrentData.ListIndex, mListStatus[mCurrentData.ListIndex]));
					}
					else
					{
						flag_cansell_sound = true;
					}
				}
				else
				{
					flag_cansell_sound = true;
				}
			}
			else if(mCurrentData.Type == UIUpgrade.DetailData.DataType.Domestic)
			{
				if(mSetting.TryLevelupDomestic(mCurrentData.Domeype))
				{
					if(mCurrentData.UseCristal())
					{
						mSetting.LevelupDomestic(mCurrentData.Domeype);
						UpdateDetail(GetDomesticData(mCurrentData.Domeype));
					}
					else
					{
						flag_cansell_sound = true;
					}
				}
				else
				{
					flag_cansell_sound = true;
				}
			}
		}
		// キャラクターボタン.
		else if(isCharacterButton(source))
		{
			ChangeScene(SceneType.Character);
		}
		// 内政ボタン.
		else if(isDomesticButton(source))
		{
			ChangeScene(SceneType.Domestic);

			//***　追加　本陣チュートリアル
			if(Tuto_Castle)
			{
				UserData.Instance.setSaveFlagIdx(UserData.FLAG_CASTLE_CLICK, true);
				DestroyObject (Tuto_Castle);
				Tuto_Castle = null;
			}
		}
		// マーケットボタン.
		else if(isMarketButton(source))
		{
			UIManager.Instance.CreateUICrystalShop();

			//***　追加　ショップチュートリアル
			if(Tuto_Shop)
			{
				UserData.Instance.setSaveFlagIdx(UserData.FLAG_SHOP_CLICK, true);
				DestroyObject (Tuto_Shop);
				Tuto_Shop = null;
			}
		}
		// キャラクター画面.
		else if(CurrentScene == SceneType.Character)
		{
			// キャラクターリスト.
			int index = -1;
			// SetupCharacterList gives each item's button its list index as messageName, so a
			// number here picks that grid entry.
			if(int.TryParse(source.messageName, out index))
			{
				if(index < mListStatus.Length)
				{
					if(ItemCursor)
					{
						ItemCursor.renderer.enabled = true;
						// The cursor sits 30 units above the chosen item.
						ItemCursor.transform.position = new Vector3(mListStatus[index].gameObject.transform.position.x, mListStatus[index].gameObject.transform.position.y + 30, mListStatus[index].gameObject.transform.position.z);
					}

					// Runs before the index is stored; UpdateDetail also replaces mCurrentData,
					// which the pay buttons use.
					UpdateDetail(GetNiwatoriData(index, mListStatus[index]));
					mLastSelectCharacterIndex = index;
				}
			}
		}
		// 内政画面.
		else if(CurrentScene == SceneType.Domestic)
		{
			// 内政リスト.
			mLastSelectCharacterIndex = 0;
			
			Debug.Log(" Dome = " + source.messageName);
			
			// Setting the index to 0 just above is what lets the pay buttons act on the chosen
			// facility.
			DetailData detail = null;
			switch(source.messageName)
			{
			case "Traning":			detail = GetDomesticData(StageManager.DomesticStatus.Traning);		break;
			case "Factory":			detail = GetDomesticData(StageManager.DomesticStatus.Factory);		break;
			case "Defense":			detail = GetDomesticData(StageManager.DomesticStatus.Defense);		break;
			case "Farming":			detail = GetDomesticData(StageManager.DomesticStatus.Farming);		break;
			// The "Barracks" button maps to the Soldier status.
			case "Barracks":		detail = GetDomesticData(StageManager.DomesticStatus.Soldier);		break;
			}
			UpdateDetail(detail);
		}

		if(flag_cansell_sound)
		{
			Library.soundPlay("sound_cancell");
		}
	}
	#endregion
	
	#region Private methods
	/// <summary>
	/// Builds one grid item per chicken in the setting's list, fills the index-aligned text and
	/// status arrays, and finally draws entry 0. This relies on the list holding at least one
	/// chicken whose item carries a charaStatus.
	/// </summary>
	private void SetupCharacterList ( )
	{
		mListText = new tk2dTextMesh[mSetting.mListUseNiwatori.Count];
		mListStatus = new charaStatus[mSetting.mListUseNiwatori.Count];
		
		for(int i = 0 ; i < mSetting.mListUseNiwatori.Count ; i ++)
		{
			// ニワトリ、システム表示.
			charaBase.NiwatoriType type = mSetting.mListUseNiwatori[i];
			
			GameObject itemObj = CreateCharacterItem(i, type);
			if(itemObj)
			{
				// テキスト.
				tk2dTextMesh text = itemObj.GetComponentInChildren<tk2dTextMesh>();
				if(text)
				{
					// Stored levels start at 0, so a stored 2 is shown as "Lv 3".
					text.text = "Lv " + (mSetting.GetNiwatoriLevel(type) + 1);
					text.Commit();
					
					mListText[i] = text;
				}
				
				// ステータス.
				charaStatus status = itemObj.GetComponentInChildren<charaStatus>();
				if(status)
				{
					mListStatus[i] = status;
				}
				
				// ボタン.
				tk2dButton button = itemObj.GetComponentInChildren<tk2dButton>();
				if(button)
				{
					// Lets OnPushButton get this index back with int.TryParse.
					button.messageName = i.ToString();
				}
			}
		}
		
		// 選択の初期化
		UpdateDetail(GetNiwatoriData(0, mListStatus[0]));
	}
	/// <summary>
	/// Loads the shared item prefab, places it in the grid and attaches a preview of the chicken;
	/// returns null if the prefab or the instance is missing.
	/// </summary>
	private GameObject CreateCharacterItem ( int index, charaBase.NiwatoriType type )
	{
		GameObject prefab = (GameObject)Resources.Load("UI/Common/CharacterItem");
		if(prefab)
		{
			GameObject ret = (GameObject)Instantiate(prefab);
			if(ret)
			{
				ret.transform.parent = ListBlock.transform;
				// Two columns, 210 apart, with rows 96 apart going down: index 3 gives x = -100 +
				// 210 = 110 and y = 14 - 96 = -82.
				ret.transform.localPosition = new Vector3(-100 + 210 * (index % 2), 14 - 96 * (index / 2), 0);
				
				GameObject chara = CreateCharacterPreview(type);
				if(chara)
				{
					chara.transform.parent = ret.transform;
					chara.transform.localPosition = new Vector3(0, 0, -5f);
					// Untagged so the preview is not found by lookups that go by the chicken
					// prefab's tag.
					chara.tag = "Untagged";
				}
				
				return ret;
			}
		}
		return null;
	}
	/// <summary>
	/// Builds the prefab path from the enum name under "chara/" and sets preview mode on its
	/// charaBase; returns null if the prefab is not found.
	/// </summary>
	public static GameObject CreateCharacterPreview ( charaBase.NiwatoriType type )
	{
		string path = "chara/" + type.ToString();

		GameObject prefab = (GameObject)Resources.Load(path);
		if(prefab)
		{
			GameObject ret = (GameObject)Instantiate(prefab);
			if(ret)
			{
				charaBase chara = ret.GetComponent<charaBase>();
				if(chara)
				{
					chara.mbPreviewMode = true;
				}
				return ret;
			}
		}
		return null;
	}
	private GameObject CreateDomesticItem ( int index )
	{
		return null;
	}
	
	/// <summary>
	/// The index selects both the chicken type from the setting's list and the list row to refresh
	/// later; the stats and costs come from that chicken's own BaseTable at its current 0-based
	/// level.
	/// </summary>
	private DetailData GetNiwatoriData ( int index, charaStatus cs )
	{
		DetailData ret = new DetailData();
		charaBase.NiwatoriType type = mSetting.mListUseNiwatori[index];
		
		int level = mSetting.GetNiwatoriLevel(type);

		CharacterDescription.Description description = mDescChar.GetDesc(type);
		
		ret.CharaSt		= cs;
		
		ret.Type		= DetailData.DataType.Character;
		ret.NiwaType	= type;
		ret.ListIndex	= index;
		ret.Name  		= description.name;
		ret.Detail 	  	= description.upgrade;
		// Display level is one above the stored level; DomesticIconChange and
		// UpdateDetailCharacter work from this 1-based value.
		ret.Level 		= level + 1;
		ret.LevelType	= cs.BaseTable.LVUP_TYPE_DRAW;
		
		ret.Power  		= cs.BaseTable.GetAttack(level);
		ret.Vitality 	= cs.BaseTable.GetLife(level);
		ret.Speed		= cs.BaseTable.GetSpeed(level);
		ret.Accuracy	= cs.BaseTable.GetRange(level);
		
		// Costs are read at the current stored level, so they are the price of the next level.
		ret.MoneyCost	= cs.BaseTable.GetUpdateCostMoney(level);
		ret.CristalCost = cs.BaseTable.GetupdateCostCristal(level);
		
		return ret;
	}
	
	/// <summary>
	/// Facility values and costs come from the shared base table, indexed by the stored level cast
	/// to BaseIndex. CharaSt is left unset and ListIndex is fixed at 0.
	/// </summary>
	private DetailData GetDomesticData ( StageManager.DomesticStatus type )
	{
		DetailData ret = new DetailData();

		int level = mSetting.GetDomesticLevels(type);
		
		DomesticDescription.Description description = mDescDomestic.GetDesc(type);
		
		ret.Type		= DetailData.DataType.Domestic;
		ret.Domeype		= type;
		ret.ListIndex	= 0;
		ret.Name  		= description.name;
		ret.Detail 	  	= description.desc;
		ret.Level 		= level + 1;
		
		ret.Value		= mBaseTable.GetValue(type, (StatusTable.BaseIndex)level);
		ret.table		= mBaseTable;
		
		ret.MoneyCost	= mBaseTable.GetUpdateCostMoney(type, (StatusTable.BaseIndex)level);
		ret.CristalCost = mBaseTable.GetUpdateCostCristal(type, (StatusTable.BaseIndex)level);
		
		return ret;
	}
	
	/// <summary>
	/// Money comes from StageData and crystals from UserData; each label is skipped if it is not
	/// assigned.
	/// </summary>
	private void UpdateCommon ( )
	{
		// お金.
		if(TextMoney)
		{
			TextMoney.text = StageData.Money.ToString();
			TextMoney.Commit();
		}
		// クリスタル.
		if(TextCristal)
		{
			TextCristal.text = UserData.Cristal.ToString();
			TextCristal.Commit();
		}
	}
	
	/// <summary>
	/// Draws a snapshot in a fixed order: value icon, texts, costs, button looks, then the per-type
	/// part. The facility part runs after DomesticIconChange and so overwrites the value label for
	/// facilities.
	/// </summary>
	private void UpdateDetail ( DetailData dat )
	{
		DomesticIconChange(dat.CharaSt, dat.Level, dat.LevelType, dat.Domeype, dat.Type);	//***　追加    アイコン変更

		// 名前.
		TextName.text = dat.Name;
		TextName.Commit();
		// 詳細.
		TextDetail.text = dat.Detail;
		TextDetail.Commit();
		// お金.
		TextMoneyCost.text = dat.MoneyCost.ToString();
		TextMoneyCost.Commit ();
		// クリスタル.
		TextCristalCost.text = dat.CristalCost.ToString();
		TextCristalCost.Commit ();

		// ボタン.
		updateManeyButton();
		
		// updateManeyButton, just above, reads the cost labels, so it must run after they are
		// written.
		switch(dat.Type)
		{
		// キャラ
		case DetailData.DataType.Character:
			UpdateDetailCharacter(dat);
			break;
			
		// 内政
		case DetailData.DataType.Domestic:
			UpdateDetailDomestic(dat);
			break;
		}
		
		// 共通.
		UpdateCommon();
		
		// Stored last; from here on the pay buttons act on this entry.
		mCurrentData = dat;
	}
	
	/// <summary>
	/// The "--" costs fail int.TryParse in updateManeyButton, so both pay buttons go back to the
	/// normal sprite.
	/// </summary>
	private void UpdateDetailClear ( )		//!< 詳細空クリア.
	{
		TextDomesticValue.text = "---% > ---%";
		TextDomesticValue.color = new Color(1.0f,1.0f,1.0f,1.0f);
		TextDomesticValue.Commit();
		
		TextName.text =string.Empty;
		TextName.Commit();
		
		TextDetail.text = string.Empty;
		TextDetail.Commit();
		
		TextMoneyCost.text = "--";
		TextMoneyCost.Commit();
		
		TextCristalCost.text = "--";
		TextCristalCost.Commit();
		
		TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("void");
	}
	
	/// <summary>
	/// Refreshes only the chosen row's level label, and guards its index against the text array
	/// length.
	/// </summary>
	private void UpdateDetailCharacter ( DetailData dat )
	{
		if(dat.ListIndex < mListText.Length)
		{
			mListText[dat.ListIndex].text = "Lv " + dat.Level;
			mListText[dat.ListIndex].Commit();

			//***　追加　ニワトリマックスレベルチュートリアル
			if(dat.Level >= 9 && UserData.Instance.getSaveFlagIdx(UserData.FLAG_LV_10) == false)
			{			//フラグが立っていなかったら
				// The flag is saved before the window opens, so this tutorial appears once, at the
				// first chicken that reaches level 9 or above.
				UserData.Instance.setSaveFlagIdx(UserData.FLAG_LV_10, true);

				//チュートリアル
				UIManager.Instance.CreateUI_Tutowindow("Tuto_LvMax");
			}


		}
	}

	/// <summary>
	/// Sets the value icon from the stat type and writes the value label as current and next
	/// percentages of the level-0 base. A chicken's max level is 9; a facility's is MAX_STATUS_LV
	/// for its index plus one.
	/// </summary>
	private void DomesticIconChange( charaStatus status ,int level , StatusTable.StatusType type , StageManager.DomesticStatus Domeype ,UIUpgrade.DetailData.DataType Datatype)
	{
		switch(type) {
		case StatusTable.StatusType.Range:
		case StatusTable.StatusType.Blow:
		case StatusTable.StatusType.Large:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconAccuracy");
			break;
		case StatusTable.StatusType.Speed:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconSpeed");
			break;
		case StatusTable.StatusType.Attack:
		case StatusTable.StatusType.specal:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconPower");
			break;
		case StatusTable.StatusType.Life:
		case StatusTable.StatusType.Recovery:
		TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconVitality");
			break;
		}

		string valueText = string.Empty;

		//***　追加　最大レベル取得
		int maxLevel = 9;					//施設タイプ
		if(Domeype != StageManager.DomesticStatus.Num){
			int domesticIndex = (int)Domeype;
			maxLevel = StatusTable.MAX_STATUS_LV[domesticIndex]+1;
		}
		
		// value1 is the base that the percentages are divided by; value2 and value3 are the
		// figures at the current and the next level.
		float value1 = 0.0f;		//変動前の値
		float value2 = 0.0f;		//変動後の値
		float value3 = 0.0f;		//基準値

		// Turns the 1-based displayed level into the table index; levelIndex+1 is the next level.
		int levelIndex = level - 1;
		
		// From level 9 on, a chicken's stat type falls through to the attack figures; a facility
		// has no chicken status to read (its figures come from DrawDomesticBaseStatus).
		if(level >= 9 && type != StatusTable.StatusType.Attack && Datatype == DetailData.DataType.Character)
		{
			
			type = StatusTable.StatusType.Attack;
		}


		//***	追加	ステータス内容の取得
		switch( type ){
		// Example: base 10, current 12, next 15 gives "120% > 150%" at the formatting step below.
		case StatusTable.StatusType.Attack:
			value1 = status.BaseTable.GetValue(StatusTable.StatusType.Attack,0);
			value2 = status.BaseTable.GetAttack(levelIndex);
			value3 = status.BaseTable.GetAttack(levelIndex+1);
			break;
		case StatusTable.StatusType.Large:
			value1 = status.attack_Large;
			value2 = value1 + status.BaseTable.GetValue( StatusTable.StatusType.Large , levelIndex );
			value3 = value1 + status.BaseTable.GetValue( StatusTable.StatusType.Large , levelIndex+1 );
		
			break;
		case StatusTable.StatusType.Range:
			value1 = status.BaseTable.GetValue( StatusTable.StatusType.Range ,0);
			value2 = status.BaseTable.GetRange( levelIndex );
			value3 = status.BaseTable.GetRange( levelIndex+1 );
			break;
		case StatusTable.StatusType.Speed:
			value1 = status.BaseTable.GetValue( StatusTable.StatusType.Speed ,0);
			value2 = status.BaseTable.GetSpeed( levelIndex )*100;
			value3 = status.BaseTable.GetSpeed( levelIndex+1 )*100;
			break;
		case StatusTable.StatusType.Life:
			value1 = status.BaseTable.GetValue( StatusTable.StatusType.Life ,0);
			value2 = status.BaseTable.GetLife( levelIndex );
			value3 = status.BaseTable.GetLife( levelIndex+1 );
			break;
		case StatusTable.StatusType.Recovery:		//HP回復　レベル０で -1％
			// Compared against the attack base, with the level figures negated.
			value1 = status.BaseTable.GetValue( StatusTable.StatusType.Attack ,0);
			value2 = -1 * status.BaseTable.GetAttack( levelIndex );
			value3 = -1 * status.BaseTable.GetAttack( levelIndex+1 );
			break;
		case StatusTable.StatusType.specal:			//レベルアップタイプ保管場所
			// Builds the text straight from the per-level table; the percentage step below skips
			// this type.
			valueText = ( status.BaseTable.specialPowerValue[ levelIndex ]) + "% > " + status.BaseTable.specialPowerValue[ levelIndex +1] + "%";
			break;
		}

		// For a chicken at max, the life figures and a yellow color are set; "MAX" is then
		// replaced by the percentage line below unless the type is specal.
		if(level >= maxLevel )			//レベルがマックスはラ
		{
			
			valueText = "MAX";

			switch( Datatype ){
			case DetailData.DataType.Character:
				value1 = status.BaseTable.GetValue( StatusTable.StatusType.Life ,0);
				value2 = status.BaseTable.GetLife( levelIndex );
				value3 = status.BaseTable.GetLife( levelIndex+1 );
				TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconVitality");
				TextDomesticValue.color = new Color(1.0f,1.0f,0.0f,1.0f);		//MAX時黄色にする。
				break;
			case DetailData.DataType.Domestic:
				break;
			}
		}
		else
		{
			TextDomesticValue.color = new Color(0.0f,1.0f,1.0f,1.0f);
		}

		
		if(type != StatusTable.StatusType.specal)
		{
			// The int cast truncates: a ratio of 1.234 gives "123%".
			valueText = (int)((value2 / value1) * 100 ) + "% > " + (int)( (value3 / value1)*100 ) + "%";
		}
		
		//***　追加　内政物のMAXレベルだけ再チェック
		if(level >= maxLevel && Datatype == DetailData.DataType.Domestic)
		{
			
			
			
			// Facilities at max always end as "MAX", whatever the percentage step wrote.
			valueText = "MAX";
		}

		TextDomesticValue.text = valueText;
		TextDomesticValue.Commit();
	}
	
	/// <summary>
	/// With null it only refreshes the five facility level labels; ChangeScene calls it that way.
	/// </summary>
	private void UpdateDetailDomestic ( DetailData dat )
	{
		if(dat != null)
		{
			DrawDomesticBaseStatus(dat);
		}
		TextTraningLevel.text = "Lv" + (mSetting.GetDomesticLevels(StageManager.DomesticStatus.Traning) + 1).ToString();
		TextTraningLevel.Commit();
		
		TextFactoryLevel.text = "Lv" + (mSetting.GetDomesticLevels(StageManager.DomesticStatus.Factory) + 1).ToString();
		TextFactoryLevel.Commit();
		
		TextDefenseLevel.text = "Lv" + (mSetting.GetDomesticLevels(StageManager.DomesticStatus.Defense) + 1).ToString();
		TextDefenseLevel.Commit();
		
		TextFarmingLevel.text = "Lv" + (mSetting.GetDomesticLevels(StageManager.DomesticStatus.Farming) + 1).ToString();
		TextFarmingLevel.Commit();
		
		TextBarracksLevel.text = "Lv" + (mSetting.GetDomesticLevels(StageManager.DomesticStatus.Soldier) + 1).ToString();
		TextBarracksLevel.Commit();
	}
	
	/// <summary>
	/// Level - 1 is the stored level, so bonus_cur is the current bonus and bonus_next is the next
	/// level's bonus.
	/// </summary>
	private void DrawDomesticBaseStatus ( DetailData dat )
	{
		int bonus_cur	= dat.table.GetValue(dat.Domeype, (StatusTable.BaseIndex)(dat.Level - 1));
		int bonus_next	= dat.table.GetValue(dat.Domeype, (StatusTable.BaseIndex)(dat.Level - 0));
		
		string valueText = string.Empty;
		
		switch(dat.Domeype)
		{
		case StageManager.DomesticStatus.Traning:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconPower");
			valueText = "+" + bonus_cur + "% > +" + bonus_next + "%";
			break;
		case StageManager.DomesticStatus.Factory:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconSpeed");
			valueText = string.Empty + bonus_cur + "% > " + bonus_next + "%";
			
			break;
		case StageManager.DomesticStatus.Defense:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconVitality");
			valueText = "+" + bonus_cur + "% > +" + bonus_next + "%";
			
			break;
		case StageManager.DomesticStatus.Farming:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IConBag");
			// Farming and Soldier show the raw bonus plus 6: a bonus of 2 going to 4 is shown as
			// "+8 > +10".
			valueText = "+" + (bonus_cur + 6) + " > +" + (bonus_next + 6) + string.Empty;
			break;
		case StageManager.DomesticStatus.Soldier:
			TextDomesticValueIcon.spriteId = TextDomesticValueIcon.GetSpriteIdByName("IconAccuracy");
			valueText = string.Empty + (bonus_cur + 6) + " > " + (bonus_next + 6) + string.Empty;
			break;
		}


		//***　追加　Max確認
		int domesticIndex = (int)dat.Domeype;
		
		// At max level the bonus pair is replaced by "MAX" in yellow.
		int maxLevel = StatusTable.MAX_STATUS_LV[domesticIndex] + 1;
		if(dat.Level >= maxLevel)
		{
			valueText = "MAX";
			TextDomesticValue.color = new Color(1.0f , 1.0f , 0.0f , 1.0f);
		}

		// 変更.
		TextDomesticValue.text = valueText;
		TextDomesticValue.Commit();
		
	}
	
	/// <summary>
	/// These helpers compare only messageName, so any button that uses one of these names behaves
	/// as that button.
	/// </summary>
	private bool isPayMoneyButton ( tk2dButton btn )
	{
		return(btn.messageName == PayMoneyButton);
	}
	public bool isPayCristalButton ( tk2dButton btn )
	{
		return(btn.messageName == PayCristalButton);
	}
	
	private bool isCharacterButton ( tk2dButton btn )
	{
		return(btn.messageName == CharacterButton);
	}
	private bool isDomesticButton ( tk2dButton btn )
	{
		return(btn.messageName == DomesticButton);
	}
	private bool isMarketButton ( tk2dButton btn )
	{
		return(btn.messageName == MarketButton);
	}
	
	/// <summary>
	/// Clears the selection, switches which block is shown, then clears the detail panel, so after
	/// every page change the pay buttons wait for a new pick. The facility level labels are
	/// refreshed on entering the Domestic page.
	/// </summary>
	private void ChangeScene ( SceneType type )
	{
		mLastSelectCharacterIndex = -1;
		switch(type)
		{

		//キャラクター
		case SceneType.Character:
			CharacterVisible	= true;
			DomesticVisible		= false;

			if(mLastSelectCharacterIndex >= 0)
			{
				UpdateDetail(GetNiwatoriData(mLastSelectCharacterIndex, mListStatus[mLastSelectCharacterIndex]));
			}
			break;

		//内政
		case SceneType.Domestic:
			CharacterVisible	= false;
			DomesticVisible		= true;

			if(mLastSelectCharacterIndex >= 0)
			{
				UpdateDetail(GetDomesticData(mLastSelectDomesticIndex));
			}
			UpdateDetailDomestic(null);
			break;
		}

		UpdateDetailClear();
		
		mSceneType = type;
	}
	
	/// <summary>
	/// Reads and sets the whole character block recursively; with no block assigned it reads false
	/// and ignores sets.
	/// </summary>
	private bool CharacterVisible
	{
		get { if(CharacterBlock) return CharacterBlock.active; return false; }
		set { if(CharacterBlock) CharacterBlock.SetActiveRecursively(value); }
	}
	private bool DomesticVisible
	{
		get { if(DomesticBlock) return DomesticBlock.active; return false; }
		set { if(DomesticBlock) DomesticBlock.SetActiveRecursively(value); }
	}
	
	/// <summary>
	/// Compares the current money and crystals with the cost text, not with mCurrentData: a cost of
	/// 50 with 40 money shows "CommonButton2_Down". Text that is not a number, such as "--", gets
	/// the normal sprite.
	/// </summary>
	private void updateManeyButton()
	{
		int cost = 0;

		// お金.
		if(int.TryParse(TextMoneyCost.text, out cost))
		{

			if(StageData.getMoney()<int.Parse(TextMoneyCost.text))
			{
				MoneyButton.spriteId = MoneyButton.GetSpriteIdByName("CommonButton2_Down");
			}
			else
			{
				MoneyButton.spriteId = MoneyButton.GetSpriteIdByName("CommonButton2");
			}
		}
		else
		{
			MoneyButton.spriteId = MoneyButton.GetSpriteIdByName("CommonButton2");
		}
		
		// クリスタル.
		if(int.TryParse(TextCristalCost.text, out cost))
		{
			if(UserData.Cristal<int.Parse(TextCristalCost.text))
			{
				CristalButton.spriteId = CristalButton.GetSpriteIdByName("CommonButton2_Down");
			}
			else
			{
				CristalButton.spriteId = CristalButton.GetSpriteIdByName("CommonButton2");
			}
		}
		else
		{
			CristalButton.spriteId = CristalButton.GetSpriteIdByName("CommonButton2");
		}
		
		
	}
	#endregion

	#region Member variable
	/// <summary>
	/// Set only at the end of ChangeScene; CurrentScene exposes it, and OnPushButton uses it to
	/// tell list clicks apart.
	/// </summary>
	private SceneType mSceneType;			//!< シーンの種類.
	/// <summary>
	/// Left as it was by ChangeScene and UpdateDetailClear; the pay handlers also check the
	/// selection index before using it.
	/// </summary>
	public DetailData mCurrentData;			//!< 現在選択内容.

	#endregion
}
