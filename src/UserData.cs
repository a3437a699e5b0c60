/*
 * Holds the player's saved progress and settings as a scene singleton: crystals, character
 * unlocks, per-stage unlock, clear, point and death arrays, two sound toggles, and indexed slot
 * arrays of flags and strings. Awake claims the singleton, sets FileName and registers each
 * persisted field in the SaveBase list as a name, its current value and four delegates (set, get,
 * save, load). The save and load delegates go through ES2 under a tag. After registering, Awake
 * sizes the arrays and unlocks the default characters. The crystal balance and the id counter are
 * static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserData : SaveBase
{
	/// <summary>
	/// Indices into SaveFlag. FLAG_MAX (50) is the length that Awake guarantees for that array.
	/// </summary>
	public const int FLAG_FIRST_STORY = 0;

	public const int FLAG_LV_10 = 1;

	public const int FLAG_NO_CM = 2;

	public const int FLAG_CHARA_CLICK = 3;

	public const int FLAG_CATEGORY_CLICK = 4;

	public const int FLAG_CASTLE_CLICK = 5;
	public const int FLAG_SHOP_CLICK = 6;
	
	public const int FLAG_MAX = 50;

	/// <summary>
	/// VALUE_MAX and the VALUE_ constants size and index SaveValue. Index 1 holds the last selected
	/// stage as text.
	/// </summary>
	public const int VALUE_MAX = 20;

	public const int VALUE_NOWTIME = 0;

	public const int VALUE_LAST_SEL_STAGE = 1;

	public const int i_Maney_add_def = 30;

	private static UserData mInstance;

	/// <summary>
	/// Counter handed out by getNowId. It starts at 1000 on each run and is not one of the
	/// registered saved fields.
	/// </summary>
	private static int NowId = 1000;

	private static int i_Cristal = 0;

	public static int Cristal{

		get {

			return i_Cristal;

		}

	}
	
	private int getCristal ()
	{
		return i_Cristal;
	}
	
	private void setCristal (int v)
	{
		i_Cristal = v;
	}
	
	/// <summary>
	/// Writes the shared static balance through ES2 under the tag it is given. The load counterpart
	/// only returns the stored int and does not assign it.
	/// </summary>
	private void saveCristal (string tag)
	{
		ES2.Save (i_Cristal, tag);
	}
	
	private int loadCristal (string tag)
	{
		return ES2.Load<int> (tag);
	}

	/// <summary>
	/// Each group of four accessors below wraps one field for its registered SaveLoadParameter
	/// entry. The array loaders return the loaded array instead of writing the field.
	/// </summary>
	public bool[] UnlockCharacter;

	private bool[] getUnlockCharacter ()
	{
		return this.UnlockCharacter;
	}
	
	private void setUnlockCharacter (bool[] v)
	{
		this.UnlockCharacter = v;
	}
	
	private void saveUnlockCharacter (string tag)
	{
		ES2.Save (UnlockCharacter, tag);
	}
	
	private bool[] loadUnlockCharacter (string tag)
	{
		return ES2.LoadArray<bool> (tag);
	}

	public bool[] UnlockStage;
	
	private bool[] getUnlockStage ()
	{
		return this.UnlockStage;
	}
	
	private void setUnlockStage (bool[] v)
	{
		this.UnlockStage = v;
	}
	
	private void saveUnlockStage (string tag)
	{
		ES2.Save (UnlockStage, tag);
	}
	
	private bool[] loadUnlockStage (string tag)
	{
		return ES2.LoadArray<bool> (tag);
	}

	public bool[] ClearStage;
	
	private bool[] getClearStage ()
	{
		return this.ClearStage;
	}
	
	private void setClearStage (bool[] v)
	{
		this.ClearStage = v;
	}
	
	private void saveClearStage (string tag)
	{
		ES2.Save (ClearStage, tag);
	}
	
	private bool[] loadClearStage (string tag)
	{
		return ES2.LoadArray<bool> (tag);
	}

	public int[] PointStage;
	
	private int[] getPointStage ()
	{
		return this.PointStage;
	}
	
	private void setPointStage (int[] v)
	{
		this.PointStage = v;
	}
	
	private void savePointStage (string tag)
	{
		ES2.Save (PointStage, tag);
	}
	
	private int[] loadPointStage (string tag)
	{
		return ES2.LoadArray<int> (tag);
	}

	public int[] DeadStage;
	
	private int[] getDeadStage ()
	{
		return this.DeadStage;
	}
	
	private void setDeadStage (int[] v)
	{
		this.DeadStage = v;
	}
	
	private void saveDeadStage (string tag)
	{
		ES2.Save (DeadStage, tag);
	}
	
	private int[] loadDeadStage (string tag)
	{
		return ES2.LoadArray<int> (tag);
	}

	public int TestParameter;

	public bool setting_bgm = true;
	
	private bool getsetting_bgm ()
	{
		return this.setting_bgm;
	}
	
	private void setsetting_bgm (bool v)
	{
		this.setting_bgm = v;
	}
	
	private void savesetting_bgm (string tag)
	{
		ES2.Save (setting_bgm, tag);
	}
	
	private bool loadsetting_bgm (string tag)
	{
		return ES2.Load<bool> (tag);
	}

	public bool setting_se = true;
	
	private bool getsetting_se ()
	{
		return this.setting_se;
	}
	
	private void setsetting_se (bool v)
	{
		this.setting_se = v;
	}
	
	private void savesetting_se (string tag)
	{
		ES2.Save (setting_se, tag);
	}
	
	private bool loadsetting_se (string tag)
	{
		return ES2.Load<bool> (tag);
	}

	public bool[] SaveFlag = new bool[FLAG_MAX];

	/// <summary>
	/// The field starts with FLAG_MAX (50) string slots, though Awake only requires VALUE_MAX (20).
	/// </summary>
	public string[] SaveValue = new string[FLAG_MAX];
	
	private bool[] getSaveFlag ()
	{
		return this.SaveFlag;
	}
	
	private void setSaveFlag (bool[] v)
	{
		this.SaveFlag = v;
	}
	
	private void saveSaveFlag (string tag)
	{
		ES2.Save (SaveFlag, tag);
	}
	
	private bool[] loadSaveFlag (string tag)
	{
		return ES2.LoadArray<bool> (tag);
	}

	private string[] getSaveValue ()
	{
		return this.SaveValue;
	}
	
	private void setSaveValue (string[] v)
	{
		this.SaveValue = v;
	}
	
	private void saveSaveValue (string tag)
	{
		ES2.Save (SaveValue, tag);
	}
	
	private string[] loadSaveValue (string tag)
	{
		return ES2.LoadArray<string> (tag);
	}

	public static UserData Instance {

		get {

			return mInstance;

		}

	}

	/// <summary>
	/// Registration runs before the array sizing, so each entry is built with the field value as it
	/// stands at that moment. The registered getters and setters still reach the fields afterwards.
	/// </summary>
	private void Awake ()
	{
		
		//自身を代入する
		if (mInstance == null) {

			mInstance = this;

		} else {
			
			//シーン上に、複数のUserDataが存在している場合は、自身を削除する。
			Destroy (this);
		}
		
		// Destroy removes only this component, and only after the current frame, so a duplicate
		// still runs the rest of Awake.
		FileName = "UserSave";
		
		// FLAG_MAX here is only the list's starting capacity; ten entries are added below.
		this.mListSaveLoadParameter = new List<SaveBase.ISaveLoad> (FLAG_MAX);

		// i_Cristal is static but is registered like the instance fields; its delegates read and
		// write the shared value.
		this.mListSaveLoadParameter.Add (new SaveLoadParameter<int> ("cristal", i_Cristal,
		                                                             this.setCristal, this.getCristal, this.saveCristal, this.loadCristal));


		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool[]> ("UnlockChara", this.UnlockCharacter,
		                                                                this.setUnlockCharacter, this.getUnlockCharacter, this.saveUnlockCharacter, this.loadUnlockCharacter));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool[]> ("UnlockStage", this.UnlockStage,
		                                                                this.setUnlockStage, this.getUnlockStage, this.saveUnlockStage, this.loadUnlockStage));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool[]> ("ClearStage", this.ClearStage,
		                                                                this.setClearStage, this.getClearStage, this.saveClearStage, this.loadClearStage));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<int[]> ("PointStage", this.PointStage,
		                                                               this.setPointStage, this.getPointStage, this.savePointStage, this.loadPointStage));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<int[]> ("DeadStage", this.DeadStage,
		                                                               this.setDeadStage, this.getDeadStage, this.saveDeadStage, this.loadDeadStage));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool> ("setting_bgm", this.setting_bgm,
		                                                              this.setsetting_bgm, this.getsetting_bgm, this.savesetting_bgm, this.loadsetting_bgm));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool> ("setting_se", this.setting_se,
		                                                              this.setsetting_se, this.getsetting_se, this.savesetting_se, this.loadsetting_se));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<bool[]> ("SaveFlag", this.SaveFlag,
		                                                                this.setSaveFlag, this.getSaveFlag, this.saveSaveFlag, this.loadSaveFlag));

		this.mListSaveLoadParameter.Add (new SaveLoadParameter<string[]> ("SaveValue", this.SaveValue,
		                                                                this.setSaveValue, this.getSaveValue, this.saveSaveValue, this.loadSaveValue));


		// Unconditionally a fresh 53-entry array. isUnlockCharacter only ever reads indices 0 to
		// 22 of it.
		this.UnlockCharacter = new bool[53];

		// Requires a non-null array. An empty one gets 40 entries; a non-empty one keeps its
		// length and values.
		if (this.UnlockStage.Length == 0) {

			this.UnlockStage = new bool[40];

		}
		
		if (this.ClearStage.Length == 0) {
			
			this.ClearStage = new bool[40];
			
		}



		if (this.PointStage.Length == 0) {
			
			this.PointStage = new int[40];
			
		}
		
		if (this.DeadStage.Length == 0) {
			
			this.DeadStage = new int[40];
			
		}


		// Unlike the stage arrays, null is accepted here, and an array shorter than 50 is replaced
		// by a fresh one.
		if (this.SaveFlag == null || this.SaveFlag.Length < FLAG_MAX) {
			
			this.SaveFlag = new bool[FLAG_MAX];
			
		}
		
		// A shorter array is replaced, not grown, so its existing values are dropped.
		if (this.SaveValue == null || this.SaveValue.Length < VALUE_MAX) {
			
			this.SaveValue = new string[VALUE_MAX];
			
		}

		//初期値に、デフォルトで使用可能なキャラの設定を行う。
		this.UnlockCharacter [0] = true;
		this.UnlockCharacter [1] = true;
		this.UnlockCharacter [2] = true;
		this.UnlockCharacter [4] = true;
		this.UnlockCharacter [10] = true;


	}

	//デバック用フルアンロック処理
	public void AllUnlockDebug ()
	{
		//初期値に、デフォルトで使用可能なキャラの設定を行う。
		this.UnlockCharacter [ 0] = true;
		// Together these lines set every index from 0 to 22, exactly the range isUnlockCharacter
		// looks up. Indices 23 to 52 stay as they were.
		this.UnlockCharacter [ 1] = true;
		this.UnlockCharacter [ 2] = true;
		this.UnlockCharacter [ 4] = true;
		this.UnlockCharacter [10] = true;
		this.UnlockCharacter [ 5] = true;
		this.UnlockCharacter [ 3] = true;
		this.UnlockCharacter [ 7] = true;
		this.UnlockCharacter [ 9] = true;
		this.UnlockCharacter [13] = true;
		this.UnlockCharacter [ 6] = true;
		this.UnlockCharacter [18] = true;
		this.UnlockCharacter [19] = true;
		this.UnlockCharacter [21] = true;
		this.UnlockCharacter [16] = true;
		this.UnlockCharacter [ 8] = true;
		this.UnlockCharacter [11] = true;
		this.UnlockCharacter [12] = true;
		this.UnlockCharacter [20] = true;
		this.UnlockCharacter [14] = true;
		this.UnlockCharacter [15] = true;
		this.UnlockCharacter [17] = true;
		this.UnlockCharacter [ 8] = true;
		this.UnlockCharacter [11] = true;
		this.UnlockCharacter [12] = true;
		this.UnlockCharacter [20] = true;
		this.UnlockCharacter [14] = true;
		this.UnlockCharacter [15] = true;
		this.UnlockCharacter [17] = true;
		this.UnlockCharacter [22] = true;
	}

	/// <summary>
	/// Clamps at zero, so overspending leaves 0. With 5 crystals, AddCristal(-8) gives -3, which is
	/// stored as 0.
	/// </summary>
	public static void AddCristal (int cristal)
	{
		i_Cristal += cristal;
		if (i_Cristal<0) {
			i_Cristal=0;
		}
	}

	/// <summary>
	/// Only checks the balance and never subtracts. With 5 crystals, TryUseCristal(5) returns true
	/// and the balance stays 5; deducting takes a separate AddCristal with a negative amount.
	/// </summary>
	public static bool TryUseCristal (int use)
	{
		
		bool enough = false;
		
		if (i_Cristal >= use) {
			
			enough = true;
			
		}
		
		return enough;
		
	}

	/// <summary>
	/// Post-increment, so the first call returns 1000, the next 1001, and so on for the life of the
	/// process.
	/// </summary>
	public static int getNowId ()
	{
		int id = NowId;
		
		NowId++;
		
		return id;
	}

		//キャラのアンロック情報を返します
	public bool isUnlockCharacter (charaBase.NiwatoriType type)
	{

		// Types numbered 23 or above count as unlocked without reading the array.
		bool unlockCharacter = false;
		
		if ((int)type < 23) {
			
			unlockCharacter = this.UnlockCharacter [(int)type];
			
		} else {
			unlockCharacter = true;
		}
		
		return unlockCharacter;
	}

			//選択中のステージを返します
	public int getnowStage ()
	{
		
		// Reads the static selection held by Niwatower, not anything stored in this object.
		return Niwatower.SelectNowStage;
		
	}

	
	public int getnowStageNumber ()
	{
		
		// This method and getnowStageCuto both look up the selected stage in the StageManager
		// singleton's settings, so StageManager.Instance must exist when they run.
		StageSetting stageSetting = StageManager.Instance.Setting;
		
		return stageSetting.get_stageNumbers (Niwatower.SelectNowStage);
	}

	public bool getnowStageCuto ()
	{
		
		StageSetting stageSetting = StageManager.Instance.Setting;
		
		return stageSetting.get_CutoFlag (Niwatower.SelectNowStage);
	}

	/// <summary>
	/// The indexed getters and setters below do no bounds check; an index outside the array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public bool getSaveFlagIdx (int idx)
	{
		return this.SaveFlag [idx];
	}

	public string getSaveValueIdx (int idx)
	{
		return this.SaveValue [idx];
	}

	public bool get_setting_bgm ()
	{
		return this.setting_bgm;
	}
	
	public bool get_setting_se ()
	{
		return this.setting_se;
	}

	public bool get_ClearStage (int idx)
	{
		return this.ClearStage [idx];
	}
	
	public void set_ClearStage (int idx)
	{
		// Only sets true; nothing here unmarks a cleared stage.
		this.ClearStage [idx] = true;
	}

	public void setSaveFlagIdx (int idx, bool flag)
	{
		this.SaveFlag [idx] = flag;
	}
	
	public void setSaveValueIdx (int idx, string values)
	{
		this.SaveValue [idx] = values;
	}
	
	public void set_setting_bgm (bool flag)
	{
		this.setting_bgm = flag;
	}
	
	public void set_setting_se (bool flag)
	{
		this.setting_se = flag;

		// Keeps tk2dButton's no-sound flag as the inverse of setting_se, so turning effects off
		// also mutes buttons. set_setting_bgm has no such side effect.
		if (this.setting_se) {
			tk2dButton.Set_NOSound(false);
		} else {
			tk2dButton.Set_NOSound(true);
		}
	}

	public void SetLastSelectStageNo (int no)
	{
		// Stores the number as decimal text in the shared string slots, through the singleton
		// rather than this instance.
		UserData.Instance.setSaveValueIdx (VALUE_LAST_SEL_STAGE, no.ToString ());

	}

	public int GetLastSelectStageNo ()
	{
		string no = UserData.Instance.getSaveValueIdx (VALUE_LAST_SEL_STAGE);
		int result = 0;

		// TryParse fails on null or non-numeric text, so an unset slot gives 0, while "12" gives
		// 12.
		if (int.TryParse (no, out result)) {
			return result;
		}
		return 0;
	}







}
