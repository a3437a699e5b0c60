/*=========================================================
*	ステージ・キャラクター　セッティング
===========================================================*/
using UnityEngine;
using System.Collections.Generic;

/*=========================================
 *  ステージデータ
 ==========================================*/
[System.Serializable]
public class StageSetting
{
	public int 		 mAreaNum = 1;
	/// <summary>
	/// Added to the Soldier table value in updateUnitMax to form the unit limit.
	/// </summary>
	public const int UnitTypeMax = 6;
	public const int ExtendFrameMax = 2;
	/// <summary>
	/// Length of every per-stage array. The get_ accessors index without checks, so idx must be
	/// 0..39 or they throw IndexOutOfRangeException.
	/// </summary>
	public const int MAX_STAGE = 40;
	
	public string mStageName;
	public int	  mStageNo;
	public StageManager.Difficulty mDifficulty;
	
	public float mEfAttackSpeed = 1.0f;
	public float mEfMoveSpeed = 1.0f;
	public float mEfManpowerSpeed = 1.0f;
	public float mEfCreateSpeed = 1.0f;
	
	public List<charaBase.NiwatoriType> mListUseNiwatori;
	public int mAllowUnitTypeNum;
	public int mAllowUnitMax;
	
	/// <summary>
	/// Levels indexed by the enum's integer value. StageDataInit allocates these arrays.
	/// </summary>
	private int[] mNiwatoriLevels;
	private int[] mEnemyLevels;
	public int[] mDomesticLevels;
	
	public AreaDirecter.Level mDefaultLevelOffence;
	public AreaDirecter.Level mDefaultLevelDiffence;
	public AreaDirecter.Level mDefaultLevelTechnology;
	public AreaDirecter.Level mDefaultLevelDomestic;
	public AreaDirecter.Level mDefaultLevelSabotage;
	
	public bool mbTutorialGameStart;
	public bool mbTutorialTouchCastle;
	public bool mbTutorialScroll;
	
	public int mLoopCount;
	
	/// <summary>
	/// Per-stage tables of length MAX_STAGE, read through the get_ methods by stage index.
	/// </summary>
	public bool[] CutoFlags = new bool[MAX_STAGE];
	public int[] stageNumbers = new int[MAX_STAGE];
	public int[] clistalNums = new int[MAX_STAGE];
	public string[] stageNames = new string[MAX_STAGE];
	public float[] stageManeyRate = new float[MAX_STAGE];
	public int[] stageManey = new int[MAX_STAGE];
	public int[] Difficulty = new int[MAX_STAGE];
	public int[] clistalFirstGets = new int[MAX_STAGE];
	public int[] clistalNextGets = new int[MAX_STAGE];
	private int[] mCostTableNiwatori;
	private int[] mCostTableEnemy;
	/**
	 * 初期化
	 */
	public StageSetting()
	{
    	// Allocates the level arrays, so the level setters and getters work straight after
    	// construction.
    	StageDataInit();
	}
	
	//****************************
	//ゲッター
	//****************************
	
	public bool get_CutoFlag(int idx)
	{
		return CutoFlags[idx];
	}
	
	public int get_stageNumbers(int idx)
	{
		return stageNumbers[idx];
	}
	
	public int get_clistalNums(int idx)
	{
		return clistalNums[idx];
	}
	
	public string get_stageNames(int idx)
	{
		// The stored names are keys, and each call passes the name through Language.Get.
		return Language.Get(stageNames[idx]);
	}
	
	public int get_clistalFirstGets(int idx)
	{
		return clistalFirstGets[idx];
	}
	
	public int get_clistalNextGets(int idx)
	{
		return clistalNextGets[idx];
	}
	
	public float get_stageManeyRate(int idx)
	{
		return stageManeyRate[idx];
	}
	
	public int get_Difficulty(int idx)
	{
		return Difficulty[idx];
	}
	
	public int get_StartManey(int idx)
	{
		return stageManey[idx];
	}
	
	/*=====================================
	*	ステージのデータを保存/ロードする配列
	======================================*/
	public void StageDataInit()
	{
		// Reallocating zeroes every level and cost entry, so calling this again wipes any progress
		// held here.
		mNiwatoriLevels = new int[(int)charaBase.NiwatoriType.Num];
		mEnemyLevels = new int[(int)charaBase.EnemyType.Num];
		mDomesticLevels = new int[(int)StageManager.DomesticStatus.Num];
		mCostTableNiwatori = new int[(int)charaBase.NiwatoriType.Num];
		mCostTableEnemy = new int[(int)charaBase.EnemyType.Num];
		
		mAllowUnitTypeNum = 3;			// 配置可能なユニットの種類 : 3
		mAllowUnitMax = 10;				// 配置可能なユニット総数	: 10
	}
	
	/*=====================================
	*	ローダーと配列を繋ぐ
	======================================*/
	public void setLoadingCharactersData()
	{
		// The loop bound is the loaded array's length: a shorter array leaves the remaining levels
		// unchanged, and a longer one than this array throws. Enemy levels are not copied.
		for(int i = 0; i < StageData.unit_lv.Length; ++i )
		{
			mNiwatoriLevels[i] = StageData.unit_lv[i];
		}
		for(int i = 0; i < StageData.build_lv.Length; ++i )
		{
			mDomesticLevels[i] = StageData.build_lv[i];
		}
	}
	
	/*=====================================
	*	セーバーと配列を繋ぐ
	======================================*/
	public void setSaveCharactersData()
	{
		// Sizes come from StageManager's description lists. When those lists come from their
		// constructors, the lengths are NiwatoriType.Num and DomesticStatus.Num, matching the
		// local arrays.
		StageData.unit_lv = new int[StageManager.Instance.CharaDesc.mDescList.Length];
		StageData.build_lv = new int[StageManager.Instance.DomesticDesc.mDescList.Length];
		for(int i = 0; i < StageData.unit_lv.Length; ++i )
		{
			StageData.unit_lv[i] = mNiwatoriLevels[i];
		}
		for(int i = 0; i < StageData.build_lv.Length; ++i )
		{
			StageData.build_lv[i] = mDomesticLevels[i];
		}
	}
	
	/*=====================================
	*	ユニット数MAX更新
	======================================*/
	public void updateUnitMax()
	{
		// For example, a Soldier table value of 4 gives UnitTypeMax 6 + 4 = 10 units.
		StatusTable statusTable = StageManager.Instance.BaseTable;
		int level = GetDomesticLevels(StageManager.DomesticStatus.Soldier);
		int max = statusTable.GetValue(StageManager.DomesticStatus.Soldier, (StatusTable.BaseIndex)level);
		mAllowUnitMax = StageSetting.UnitTypeMax + max;
	}
	
	/*=====================================
	 *   ニワトリのレベルをセットする
	 *   マップ決定画面等で直接指定したい場合
	 *   利用する。
	 ======================================*/
	public void SetLevelNiwatori(charaBase.NiwatoriType type, int level)
	{
		if(type < charaBase.NiwatoriType.Num)
		{
			// Direct setting caps at 9, while LevelupNiwatori can go up to
			// StatusTable.MAX_CHARA_LV.
			mNiwatoriLevels[(int)type] = Mathf.Clamp(level, 0, 9);
		}
	}
	
	/*=====================================
	 *  ニワトリのレベルを上げる。
	 *  戻り値 : レベルアップ
	 ======================================*/
	public bool LevelupNiwatori(charaBase.NiwatoriType type)
	{
		bool bLevelUp = false;
		
		// The success sound plays only on level up; a refusal is silent here.
		if( TryLevelupNiwatori(type) )
		{
			mNiwatoriLevels[(int)type]++;
			bLevelUp = true;
			Library.soundPlay("sound_castle_down2");
		}
		
		return bLevelUp;
	}
	
	/*=====================================
	 *  ニワトリのレベルが上げられるのか
	 *  戻り値 : レベルアップ可能
	 ======================================*/
	public bool TryLevelupNiwatori(charaBase.NiwatoriType type)
	{
		bool bLevelUp = false;
		if(type < charaBase.NiwatoriType.Num)
		{
			int index = (int)type;
			// A strict comparison, so level 97 may rise to 98, and 98 is the highest level
			// reached.
			if(mNiwatoriLevels[index] < StatusTable.MAX_CHARA_LV)
			{
				bLevelUp = true;
			}
		}
		
		return bLevelUp;
	}
	
	/*=====================================
	 *   敵のレベルをセットする
	 *   マップ決定画面等で直接指定したい場合
	 *   利用する。
	 ======================================*/
	public void SetLevelEnemy(charaBase.EnemyType type, int level)
	{
		if(type < charaBase.EnemyType.Num)
		{
			mEnemyLevels[(int)type] = Mathf.Clamp(level, 0, 9);
		}
	}
	
	/*=====================================
	 *  敵のレベルを上げる。
	 *  戻り値 : レベルアップ
	 ======================================*/
	public bool LevelupEnemy(charaBase.EnemyType type)
	{
		bool bLevelUp = false;
		
		if( TryLevelupEnemy(type) )
		{
			mEnemyLevels[(int)type]++;
			bLevelUp = true;
		}
		
		return bLevelUp;
	}
	
	/*=====================================
	 *  敵・ラストボスのレベルが上げられるのか
	 *  戻り値 : レベルアップ可能
	 ======================================*/
	public bool TryLevelupEnemy(charaBase.EnemyType type)
	{
		bool bLevelUp = false;
		if(type < charaBase.EnemyType.Num)
		{
			int index = (int)type;
			// Hard cap of 9, the same bound SetLevelEnemy clamps to.
			int max = 9;
			if(mEnemyLevels[index] < max)
			{
				bLevelUp = true;
			}
		}
		
		return bLevelUp;
	}
	
	/*=====================================
	 *  内政のレベルをセットする
	 ======================================*/
	public void SetLevelDomestic(StageManager.DomesticStatus type, int level)
	{
		if(type < StageManager.DomesticStatus.Num)
		{
			// Clamped to 0..9, even where StatusTable.MAX_STATUS_LV allows more for that type.
			mDomesticLevels[(int)type] = Mathf.Clamp(level, 0, 9);
		}
	}
	
	/*=====================================
	 *  内政のレベルを上げる。
	 *  戻り値 : レベルアップ
	 ======================================*/
	public bool LevelupDomestic(StageManager.DomesticStatus type)
	{
		bool bLevelUp = false;
		
		if( TryLevelupDomestic(type) )
		{
			mDomesticLevels[(int)type]++;
			bLevelUp = true;
			// Feedback sound comes from here in both branches, the cancel sound when the cap is
			// reached.
			Library.soundPlay("sound_castle_down2");
		}
		else
		{
			Library.soundPlay("sound_cancell");
		}
		
		return bLevelUp;
	}
	
	/*=====================================
	 *  内政のレベルが上げられるのか
	 *  戻り値 : レベルアップ可能
	 ======================================*/
	public bool TryLevelupDomestic(StageManager.DomesticStatus type)
	{
		bool bLevelUp = false;
		if(type < StageManager.DomesticStatus.Num)
		{
			int index = (int)type;
			// MAX_STATUS_LV is indexed by the enum's integer value, so its five entries follow
			// DomesticStatus order. For example, the entry at index 4 is 17, so level 16 may rise
			// once more.
			if(mDomesticLevels[index] < StatusTable.MAX_STATUS_LV[index])
			{
				bLevelUp = true;				
			}
		}
		return bLevelUp;
	}
	
	//*=====================================
	// * 1ターン毎の武力回復値を返す
	// *=====================================/
	public int GetManpowerOneTurn()
	{
		// The level is cast straight to BaseIndex. For example, a table value of 3 gives 9
		// manpower per turn.
		StatusTable statusTable = StageManager.Instance.BaseTable;
		// Recovery is 6 plus the Farming table value at the Farming level.
		return 6 + statusTable.GetValue(StageManager.DomesticStatus.Farming, (StatusTable.BaseIndex)mDomesticLevels[(int)StageManager.DomesticStatus.Farming]);
	}
	
	/*=====================================
	 * ステージのニワトリ使用数を考慮したIDを返す
	 *=====================================*/
	public int GetNiwatoriTypeIndex(charaBase.NiwatoriType type)
	{
		// Position of the type in this stage's chicken list, or -1 if it is absent. With
		// duplicates the first match wins.
		for(int i = 0; i < mListUseNiwatori.Count; ++i)
		{
			if(mListUseNiwatori[i] == type)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/*=====================================
	 *  ニワトリのレベル取得
	 *  戻り値 : レベル
	 ======================================*/
	public int GetNiwatoriLevel(charaBase.NiwatoriType type)
	{
		int index = (int)type;
		// A type past the array length returns -1 as not found.
		if(index < mNiwatoriLevels.Length)
		{
			return mNiwatoriLevels[index];
		}
		
		return -1;
	}
	
	/*=====================================
	 *  敵・ラストボスのレベル取得
	 *  戻り値 : レベル
	 ======================================*/
	public int GetEnemyLevel(charaBase.EnemyType type)
	{
		int index = (int)type;
		if(index < mEnemyLevels.Length)
		{
			return mEnemyLevels[index];
		}
		
		return -1;
	}
	
	/*=====================================
	 *  内政のレベル取得
	 *  戻り値 : レベル
	 ======================================*/
	public int GetDomesticLevels(StageManager.DomesticStatus type)
	{
		int index = (int)type;
		if(index < mDomesticLevels.Length)
		{
			return mDomesticLevels[index];
		}
		
		return -1;
	}
	
	/*=====================================
	 *  現在の難易度プロパティ
	 *  戻り値 : 現在の難易度
	 ======================================*/
	public StageManager.Difficulty CurrentDifficulty
	{
	    get { return mDifficulty; }
	}
}
