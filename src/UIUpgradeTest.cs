/*
 * Upgrade screen for the units listed in the stage setting and for five domestic buildings, paid
 * with money or crystals. Open caches the StageManager tables, builds a grid of unit items and
 * draws the first unit. Show then calls ChangeScene, which toggles the Character or Domestic block
 * and redraws the entry last selected there. OnPushButton routes presses: tab buttons switch
 * scene, item buttons select an entry, and pay buttons check, spend and level up the entry in
 * mCurrentData. UpdateDetail is the one redraw path that fills the shared text meshes and stores
 * mCurrentData. Levels are stored zero-based and shown plus one.
 */
using UnityEngine;

//============================================================
/// <summary>
/// 素体強化テストクラス<br />
/// 
/// $Id$
/// </summary>
//============================================================
public class UIUpgradeTest : AGUI
{
	/// <summary>
	/// Parent of the unit items that CreateCharacterItem lays out in two columns.
	/// </summary>
	public GameObject ListBlock;
	public GameObject StatusBlock;
	public GameObject CharacterBlock;
	public GameObject DomesticBlock;
	public tk2dTextMesh TextName;
	public tk2dTextMesh TextDetail;
	public tk2dTextMesh TextMoneyCost;
	public tk2dTextMesh TextCristalCost;
	public tk2dTextMesh TextMoney;
	public tk2dTextMesh TextCristal;

	public tk2dTextMesh TextTraningLevel;
	public tk2dTextMesh TextFactoryLevel;
	public tk2dTextMesh TextDefenseLevel;
	public tk2dTextMesh TextFarmingLevel;
	public tk2dTextMesh TextBarracksLevel;
	public tk2dSprite TextDomesticValueIcon;
	public tk2dTextMesh TextDomesticValue;

	/// <summary>
	/// Hidden on Open and moved above a unit item when that item is clicked.
	/// </summary>
	public tk2dSprite ItemCursor;

	public enum SceneType
	{
		Character	= 0,
		Domestic	= 1,
	}
	/// <summary>
	/// Message names matched by the is...Button helpers. In the Character scene, any other name is
	/// parsed as a unit list index.
	/// </summary>
	private const string PayMoneyButton  = "PayMoney";
	private const string PayCristalButton = "PayCristal";
	private const string CharacterButton = "Character";
	private const string DomesticButton  = "Domestic";
	private const string MarketButton    = "Market";

	/// <summary>
	/// Parallel to mSetting.mListUseNiwatori and indexed the same way. An entry stays null if its
	/// item lacks the component.
	/// </summary>
	private charaStatus[] mListStatus;
	private tk2dTextMesh[] mListText;
	/// <summary>
	/// Remembered per tab so ChangeScene can redraw the same entry when the tab changes. Open
	/// resets both.
	/// </summary>
	private int mLastSelectCharacterIndex = 0;
	private StageManager.DomesticStatus mLastSelectDomesticIndex = StageManager.DomesticStatus.Traning;

	// 表示用データ
	private StageSetting mSetting = null;
	private StatusTable mBaseTable = null;
	private CharacterDescription mDescChar = null;
	private DomesticDescription mDescDomestic = null;

	[System.Serializable]
	public class DetailData : ResourceUser
	{
		public string Name = "name?";
		public string Detail = "detail?";
		public int Level = 1;
		public int Power = 1;
		public int Vitality = 1;
		public float Speed = 1.0f;
		public float Accuracy = 1.0f;
		public int Value = 1;
		private int mMoneyCost = 1;
		private int mCristalCost = 1;
		/// <summary>
		/// Index into mListStatus and mListText. Domestic data always uses 0.
		/// </summary>
		public int ListIndex = 0;

		public enum DataType
		{
			Character	= 0,
			Domestic	= 1,
		}
		public DataType Type = DataType.Character;
		public charaStatus CharaSt;
		public StatusTable table;
		public charaBase.NiwatoriType NiwaType = charaBase.NiwatoriType.Num;
		public StageManager.DomesticStatus Domeype = StageManager.DomesticStatus.Num;
		public StatusTable.StatusType LevelType;

		/// <summary>
		/// One below the one-based Level, clamped to 0..99. For example, Level 1 gives 0 and Level
		/// 150 gives 99.
		/// </summary>
		public int PrevLevel {
			get {
				return Mathf.Clamp(this.Level - 1, 0, 99);
			}
		}
		public int MoneyCost {
			get {
				return mMoneyCost;
			}
			set { mMoneyCost = value; }
		}
		public int CristalCost {
			get {
				return mCristalCost;
			}
			set { mCristalCost = value; }
		}
		
		/// <summary>
		/// Its result gates the level-up in OnPushButton. On false, no level is raised and the
		/// cancel sound plays.
		/// </summary>
		public bool UseMoney()
		{
			return ResourceUser.UseMoney(this.MoneyCost);
		}

		public bool UseCristal()
		{
			return ResourceUser.UseCristal(this.CristalCost);
		}
	};
	/// <summary>
	/// Entry most recently drawn by UpdateDetail. The pay buttons act on this entry, so Open draws
	/// one before any press.
	/// </summary>
	public DetailData mCurrentData;

	//============================================================
	// プロパティ
	//============================================================

	//============================================================
	// メソッド
	//============================================================
	///============================================================
	/// <summary>
	/// 開く
	/// </summary>
	//============================================================
	protected override void Open()
	{
		// These must be cached before SetupCharacterList, because it and GetNiwatoriData read
		// mSetting and mDescChar.
		mSetting = StageManager.Instance.Setting;
		mBaseTable = StageManager.Instance.BaseTable;
		mDescChar = StageManager.Instance.CharaDesc;
		mDescDomestic = StageManager.Instance.DomesticDesc;

		SetupCharacterList();
		if (ItemCursor) ItemCursor.renderer.enabled = false;
		mLastSelectCharacterIndex = 0;
		mLastSelectDomesticIndex = StageManager.DomesticStatus.Traning;

		// Refreshes the money and crystal counts.
		UpdateCommon();
		base.Open();
	}
	
	//============================================================
	/// <summary>
	/// 開くの最後
	/// </summary>
	//============================================================
	protected override void OpenAfter()
	{
		base.OpenAfter();
	}

	//============================================================
	/// <summary>
	/// 閉じる
	/// </summary>
	//============================================================
	public override void Close()
	{
		base.Close();
	}

	//============================================================
	/// <summary>
	/// 表示
	/// </summary>
	//============================================================
	public override void Show()
	{
		// mSceneType is not reset by Open, so the screen reopens on the last tab. Only the
		// selections go back to their first entries.
		ChangeScene(CurrentScene);
	}

	public SceneType CurrentScene {
		get {
			return mSceneType;
		}
	}
	private SceneType mSceneType = SceneType.Character;

	//============================================================
	// イベント関数
	//============================================================
	///============================================================
	/// <summary>
	/// ボタンが押された
	/// </summary>
	//============================================================
	protected override void OnPushButton(tk2dButton source)
	{
		Debug.Log("button = " + source.messageName);
		// Set by every failed pay attempt, so one cancel sound plays at the end.
		bool seCancell = false;
		if (isCloseButton(source)) {
			Close();
		} else if (isPayMoneyButton(source)) {
			if (mCurrentData.Type == UIUpgradeTest.DetailData.DataType.Character) {
				// The level-up is checked before the money is spent, so a refused upgrade costs
				// nothing. Only when both succeed is the level raised and the entry rebuilt, which
				// shows the new level and the next cost.
				if (mSetting.TryLevelupNiwatori(mCurrentData.NiwaType)) {
					if (mCurrentData.UseMoney()) {
						mSetting.LevelupNiwatori(mCurrentData.NiwaType);
						UpdateDetail(GetNiwatoriData(mCurrentData.ListIndex, mListStatus[mCurrentData.ListIndex]));
					}else{
						seCancell=true;
					}
				} else {
					seCancell=true;
				}
			} else if (mCurrentData.Type == UIUpgradeTest.DetailData.DataType.Domestic) {
				// The building path follows the same order: check, spend, level up, then redraw
				// from fresh table data.
				if (mSetting.TryLevelupDomestic(mCurrentData.Domeype)) {
					if (mCurrentData.UseMoney()) {
						mSetting.LevelupDomestic(mCurrentData.Domeype);
						UpdateDetail(GetDomesticData(mCurrentData.Domeype));
					}else{
						seCancell=true;
					}
				} else {
					seCancell=true;
				}
			}
		} else if (isPayCristalButton(source)) {
			// Same flow as the money button, but crystals are spent instead.
			if (mCurrentData.Type == UIUpgradeTest.DetailData.DataType.Character) {
				if (mSetting.TryLevelupNiwatori(mCurrentData.NiwaType)) {
					if (mCurrentData.UseCristal()) {
						mSetting.LevelupNiwatori(mCurrentData.NiwaType);
						UpdateDetail(GetNiwatoriData(mCurrentData.ListIndex, mListStatus[mCurrentData.ListIndex]));
					}else{
						seCancell=true;
					}
				} else {
					seCancell=true;
				}
			} else if (mCurrentData.Type == UIUpgradeTest.DetailData.DataType.Domestic) {
				if (mSetting.TryLevelupDomestic(mCurrentData.Domeype)) {
					if (mCurrentData.UseCristal()) {
						mSetting.LevelupDomestic(mCurrentData.Domeype);
						UpdateDetail(GetDomesticData(mCurrentData.Domeype));
					}else{
						seCancell=true;
					}
				} else {
					seCancell=true;
				}
			}
		} else if (isCharacterButton(source)) {
			ChangeScene(SceneType.Character);
		} else if (isDomesticButton(source)) {
			ChangeScene(SceneType.Domestic);
		} else if (isMarketButton(source)) {
			// The new crystal count appears on the next UpdateDetail, which calls UpdateCommon.
			UIManager.Instance.CreateUICrystalMarket();
		} else if (CurrentScene == SceneType.Character) {
			int index = -1;
			// Unit item buttons are named with their index by SetupCharacterList. Names that are
			// not numbers fail TryParse and are ignored.
			if (int.TryParse(source.messageName, out index) && index < this.mListStatus.Length) {
				if (ItemCursor) {
					ItemCursor.renderer.enabled = true;
					// Places the cursor 30 units above the clicked item.
					this.ItemCursor.transform.position = new Vector3(this.mListStatus[index].gameObject.transform.position.x, this.mListStatus[index].gameObject.transform.position.y + 30.0F, this.mListStatus[index].gameObject.transform.position.z);
				}
				this.UpdateDetail(this.GetNiwatoriData(index, this.mListStatus[index]));
				mLastSelectCharacterIndex = index;
			}
		} else if (CurrentScene == SceneType.Domestic) {
			Debug.Log(" Dome = " + source.messageName);
			DetailData detail = null;
			// Building buttons map to DomesticStatus values; "Barracks" maps to Soldier.
			switch (source.messageName) {
			case "Traning":
				detail = GetDomesticData(StageManager.DomesticStatus.Traning);
				break;
			case "Factory":
				detail = GetDomesticData(StageManager.DomesticStatus.Factory);
				break;
			case "Defense":
				detail = GetDomesticData(StageManager.DomesticStatus.Defense);
				break;
			case "Farming":
				detail = GetDomesticData(StageManager.DomesticStatus.Farming);
				break;
			case "Barracks":
				detail = GetDomesticData(StageManager.DomesticStatus.Soldier);
				break;
			}
			// An unknown building name leaves detail null, so the Domestic buttons must use only the
			// five names matched here.
			if (detail != null) mLastSelectDomesticIndex = detail.Domeype;
			UpdateDetail(detail);
		}
		if(seCancell) Library.soundPlay("sound_cancell");
	}

	/// <summary>
	/// Creates one item per entry in mListUseNiwatori, with its level label, status component and
	/// button. The button's messageName is set to the index so OnPushButton can map a click back to
	/// the entry.
	/// </summary>
	private void SetupCharacterList()
	{
		mListText = new tk2dTextMesh[mSetting.mListUseNiwatori.Count];
		mListStatus = new charaStatus[mSetting.mListUseNiwatori.Count];
		for (int i = 0; i < mSetting.mListUseNiwatori.Count; ++i) {
			charaBase.NiwatoriType niwatoriType = mSetting.mListUseNiwatori[i];
			GameObject item = CreateCharacterItem(i, niwatoriType);
			if (item) {
				tk2dTextMesh text = item.GetComponentInChildren<tk2dTextMesh>();
				if (text) {
					// The stored level is zero-based, so level 0 shows "Lv 1".
					text.text = "Lv " + (mSetting.GetNiwatoriLevel(niwatoriType) + 1);
					text.Commit();
					this.mListText[i] = text;
				}
				charaStatus status = item.GetComponentInChildren<charaStatus>();
				if (status) {
					this.mListStatus[i] = status;
				}
				tk2dButton button = item.GetComponentInChildren<tk2dButton>();
				if (button) {
					button.messageName = i.ToString();
				}
			}
		}
		// Draws the first unit so that mCurrentData is set before any pay button is used.
		this.UpdateDetail(this.GetNiwatoriData(0, this.mListStatus[0]));
	}

	private GameObject CreateCharacterItem(int index, charaBase.NiwatoriType type)
	{
		GameObject prefab = Resources.Load("UI/Common/CharacterItem") as GameObject;
		if (prefab) {
			GameObject obj = Instantiate(prefab) as GameObject;
			if (obj) {
				obj.transform.parent = this.ListBlock.transform;
				// Two-column grid: even indexes sit at x -120, odd at x 44, and each row of two
				// drops by 80. For example, index 3 is placed at (44, -80).
				obj.transform.localPosition = new Vector3(-120 + 164 * (index % 2), 0 - 80 * (index / 2), 0.0f);
				tk2dSprite sprite = obj.GetComponentInChildren<tk2dSprite>();
				if (sprite) {
					sprite.spriteId = UICreateSlideUnder.GetSpriteIdByNiwatoriType(sprite, type);
				}
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Loads the prefab at "chara/" plus the type name and flags its charaBase for preview mode.
	/// Returns null if loading or instantiation fails.
	/// </summary>
	private GameObject CreateCharacterPreview(charaBase.NiwatoriType type)
	{
		string path = "chara/" + type;
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab) {
			GameObject obj = Instantiate(prefab) as GameObject;
			if (obj) {
				charaBase chara = obj.GetComponent<charaBase>();
				if (chara) {
					chara.mbPreviewMode = true;
				}
				return obj;
			}
		}
		return null;
	}

	private GameObject CreateDomesticItem(int index)
	{
		return null;
	}

	/// <summary>
	/// Reads the stored level of the unit at this list index and takes its stats and upgrade costs
	/// at that level from cs.BaseTable. Level is one-based for display, and the costs are those of
	/// the next upgrade.
	/// </summary>
	private DetailData GetNiwatoriData(int index, charaStatus cs)
	{
		DetailData data = new DetailData();
		charaBase.NiwatoriType type = mSetting.mListUseNiwatori[index];
		int level = mSetting.GetNiwatoriLevel(type);
		CharacterDescription.Description description = mDescChar.GetDesc(type);

		data.CharaSt = cs;
		data.Type = DetailData.DataType.Character;
		data.NiwaType = type;
		data.ListIndex = index;
		data.Name = description.name;
		data.Detail = description.upgrade;
		data.Level = level + 1;
		data.LevelType = cs.BaseTable.LVUP_TYPE_DRAW;
		data.Power = cs.BaseTable.GetAttack(level);
		data.Vitality = cs.BaseTable.GetLife(level);
		data.Speed = cs.BaseTable.GetSpeed(level);
		data.Accuracy = cs.BaseTable.GetRange(level);
		data.MoneyCost = cs.BaseTable.GetUpdateCostMoney(level);
		data.CristalCost = cs.BaseTable.GetupdateCostCristal(level);
		return data;
	}

	/// <summary>
	/// Looks up the building's value and costs in mBaseTable, casting the zero-based level to
	/// BaseIndex. It also keeps the table so DrawDomesticBaseStatus can read the next level.
	/// </summary>
	private DetailData GetDomesticData(StageManager.DomesticStatus type)
	{
		DetailData data = new DetailData();
		int level = mSetting.GetDomesticLevels(type);
		DomesticDescription.Description description = mDescDomestic.GetDesc(type);
		data.Type = DetailData.DataType.Domestic;
		data.Domeype = type;
		data.ListIndex = 0;

		data.Name = description.name;
		data.Detail = description.desc;
		data.Level = level + 1;
		data.Value = mBaseTable.GetValue(type, (StatusTable.BaseIndex)level);
		data.table = mBaseTable;
		data.MoneyCost = mBaseTable.GetUpdateCostMoney(type, (StatusTable.BaseIndex)level);
		data.CristalCost = mBaseTable.GetUpdateCostCristal(type, (StatusTable.BaseIndex)level);
		return data;
	}

	/// <summary>
	/// Money comes from StageData and crystals from UserData.
	/// </summary>
	private void UpdateCommon()
	{
		if (TextMoney) {
			TextMoney.text = StageData.Money.ToString();
			TextMoney.Commit();
		}
		if (TextCristal) {
			TextCristal.text = UserData.Cristal.ToString();
			TextCristal.Commit();
		}
	}

	/// <summary>
	/// DomesticIconChange runs for both data types. For Domestic data, UpdateDetailDomestic later
	/// rewrites the icon and value text, so the building values win.
	/// </summary>
	private void UpdateDetail(DetailData dat)
	{
		
		DomesticIconChange(dat.CharaSt,dat.Level, dat.LevelType);

		TextName.text = dat.Name;
		TextName.Commit();
		TextDetail.text = dat.Detail;
		TextDetail.Commit();
		TextMoneyCost.text = dat.MoneyCost.ToString();
		TextMoneyCost.Commit();
		TextCristalCost.text = dat.CristalCost.ToString();
		TextCristalCost.Commit();
		switch (dat.Type) {
		case DetailData.DataType.Character:
			UpdateDetailCharacter(dat);
			break;
		case DetailData.DataType.Domestic:
			UpdateDetailDomestic(dat);
			break;
		}
		UpdateCommon();
		// Stored last, after all the text has been drawn from this data.
		mCurrentData = dat;
	}

	private void UpdateDetailCharacter(DetailData dat)
	{
		// Updates the item label after a purchase so the grid matches the detail pane.
		if(dat.ListIndex < this.mListText.Length){
			this.mListText[dat.ListIndex].text = "Lv " + dat.Level;
			this.mListText[dat.ListIndex].Commit();
		}
	}

	/// <summary>
	/// Picks the stat icon from the unit's LevelType. It then shows "MAX" in yellow once the
	/// one-based level reaches that type's cap, or otherwise the current and next values in cyan.
	/// </summary>
	private void DomesticIconChange(charaStatus status ,int level,StatusTable.StatusType type){
		switch(type){
		case StatusTable.StatusType.Range:
		case StatusTable.StatusType.Blow:
		case StatusTable.StatusType.Large:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconAccuracy");
			break;
		case StatusTable.StatusType.Speed:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconSpeed");
			break;
		case StatusTable.StatusType.Attack:
		case StatusTable.StatusType.specal:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconPower");
			break;
		case StatusTable.StatusType.Recovery:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconVitality");
			break;
		}


		string str = string.Empty;
		// 達成値に到達している=MAX
		if(level >= StatusTable.MAX_STATUS_LV[(int) type]){
			str = "MAX";
			TextDomesticValue.color = new Color(1.0f, 1.0f, 0.0f);
		}else{
			// The caller passes a one-based display level, so this turns it back into the
			// zero-based table index; the next level is read at levelIndex + 1.
			int levelIndex = level - 1;
			float baseValue = 0f;
			float value1 = 0f;
			float value2 = 0f;
			switch (type) {
			case StatusTable.StatusType.Attack:
				baseValue = status.BaseTable.GetValue(StatusTable.StatusType.Attack, 0);
				value1 = status.BaseTable.GetAttack(levelIndex);
				value2 = status.BaseTable.GetAttack(levelIndex + 1);
				break;
			case StatusTable.StatusType.Large:
				baseValue = status.attack_Large;
				value1 = baseValue + status.BaseTable.GetValue(StatusTable.StatusType.Large, levelIndex);
				value2 = baseValue + status.BaseTable.GetValue(StatusTable.StatusType.Large, levelIndex + 1);
				break;
			case StatusTable.StatusType.Range:
				baseValue = status.BaseTable.GetValue(StatusTable.StatusType.Range, 0);
				value1 = status.BaseTable.GetRange(levelIndex);
				value2 = status.BaseTable.GetRange(levelIndex + 1);
				break;
			case StatusTable.StatusType.Speed:
				baseValue = status.BaseTable.GetValue(StatusTable.StatusType.Speed, 0);
				value1 = status.BaseTable.GetSpeed(levelIndex) * 100f;
				value2 = status.BaseTable.GetSpeed(levelIndex + 1) * 100f;
				break;
			case StatusTable.StatusType.Recovery:
				// Recovery reads the Attack table with the sign flipped and uses the base Attack
				// value.
				baseValue = status.BaseTable.GetValue(StatusTable.StatusType.Attack, 0);
				value1 = -1 * status.BaseTable.GetAttack(levelIndex);
				value2 = -1 * status.BaseTable.GetAttack(levelIndex + 1);
				break;
			case StatusTable.StatusType.specal:
				// The special type shows its table percentages directly, not relative to a base
				// value.
				str = status.BaseTable.specialPowerValue[levelIndex] +"% > "+ status.BaseTable.specialPowerValue[levelIndex+1] +"%";
				break;
			}
			
			if(type != StatusTable.StatusType.specal)
				str = ((int)(value1/baseValue*100f)) + "% > " + ((int)(value2/baseValue*100f)) +"%";
			TextDomesticValue.color = new Color(0.0f, 1.0f, 1.0f);
		}
		
		TextDomesticValue.text = str;
		TextDomesticValue.Commit();
	}

	/// <summary>
	/// Refreshes all five building labels, not only the selected one.
	/// </summary>
	private void UpdateDetailDomestic(DetailData dat)
	{
		DrawDomesticBaseStatus(dat);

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
	/// Level is one-based, so Level-1 is the current table index and Level is the next. For
	/// example, Level 3 reads indexes 2 and 3.
	/// </summary>
	private void DrawDomesticBaseStatus(DetailData dat)
	{
		int current = dat.table.GetValue(dat.Domeype, (StatusTable.BaseIndex)dat.Level-1);
		int next = dat.table.GetValue(dat.Domeype, (StatusTable.BaseIndex)dat.Level);
		string msg = string.Empty;

		switch (dat.Domeype) {
		case StageManager.DomesticStatus.Traning:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconPower");
			msg = "+" + current + "% > +" + next + "%";
			break;
		case StageManager.DomesticStatus.Factory:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconSpeed");
			msg = string.Empty + current + "% > " + next + "%";
			break;
		case StageManager.DomesticStatus.Defense:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconVitality");
			msg= "+" + current + "% > +" + next + "%";
			break;
		case StageManager.DomesticStatus.Farming:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IConBag");
			// Farming and Soldier show the table value plus 6. For example, a table value of 2
			// shows "+8".
			msg = "+" + (current + 6) + " > +" + (next + 6) + string.Empty;
			break;
		case StageManager.DomesticStatus.Soldier:
			this.TextDomesticValueIcon.spriteId =  this.TextDomesticValueIcon.GetSpriteIdByName("IconAccuracy");
			msg= string.Empty + (current + 6) + " > " + (next + 6) + string.Empty;
			break;
		}

		TextDomesticValue.text = msg;
		TextDomesticValue.Commit();
	}

	private bool isPayMoneyButton(tk2dButton btn)
	{
		return ( btn.messageName == PayMoneyButton );
	}
	public bool isPayCristalButton(tk2dButton btn)
	{
		return ( btn.messageName == PayCristalButton );
	}
	private bool isCharacterButton(tk2dButton btn)
	{
		return ( btn.messageName == CharacterButton );
	}
	private bool isDomesticButton(tk2dButton btn)
	{
		return ( btn.messageName == DomesticButton );
	}
	private bool isMarketButton(tk2dButton btn)
	{
		return ( btn.messageName == MarketButton  );
	}

	/// <summary>
	/// Shows one block and hides the other, then redraws the remembered selection. It reads
	/// mListStatus, so SetupCharacterList must have run first. The scene is recorded only after the
	/// redraw.
	/// </summary>
	private void ChangeScene(SceneType type)
	{
		switch (type) {
		case SceneType.Character:
			CharacterVisible = true;
			DomesticVisible = false;
			UpdateDetail(GetNiwatoriData(mLastSelectCharacterIndex, mListStatus[mLastSelectCharacterIndex]));
			break;
		case SceneType.Domestic:
			CharacterVisible = false;
			DomesticVisible = true;
			UpdateDetail(GetDomesticData(mLastSelectDomesticIndex));
			break;
		}
		mSceneType = type;
	}

	/// <summary>
	/// Reads false when no block is assigned. The setter toggles the block and all its children.
	/// </summary>
	private bool CharacterVisible {
		get {
			return CharacterBlock ? CharacterBlock.active : false;
		}
		set {
			if (CharacterBlock) {
				CharacterBlock.SetActiveRecursively(value);
			}
		}
	}
	private bool DomesticVisible {
		get {
			return DomesticBlock ? DomesticBlock.active : false;
		}
		set {
			if (DomesticBlock) {
				DomesticBlock.SetActiveRecursively(value);
			}
		}
	}
}
