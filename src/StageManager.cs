/*
 * Holds the scene's single stage manager, which owns the stage settings, status tables, delay
 * timer and drop records. It also offers static helpers that sort object tags and create bonus
 * pickups. Awake registers the first instance and builds the DelayTimer from Setting and a new
 * DropData. Update then advances the timer by each frame's delta time. CreateBonusItem and the
 * drop helpers reach the drop records through Instance, so they need an awake StageManager.
 */
using UnityEngine;

/// <summary>
/// ステージ管理クラス.
/// バトルフロー内包・ステージ初期化・終了対応
/// </summary>
public class StageManager : MonoBehaviour
{
#region パブリック変数

	//管理人（static）
	static StageManager		mInstance;	

	//ステージ情報　ニワトリエディタ上から指定する
	public		StageSetting							Setting;
	
	//各種ステータスの初期値テーブル
	public		StatusTable								BaseTable;
	
	//遅延システムシステムクラス
	public DelayTimer Delay = null;

	//キャラクター情報テーブル
	public		CharacterDescription					CharaDesc;

	//国内情報テーブル（反映待ちの値を持っている、搾取率が低い等）
	public		DomesticDescription						DomesticDesc;

	public		AreaInfo								CurrentAreaInfo = null;

	// ドロップ処理
	public DropData dropDataBase = null;

	public enum Difficulty
	{
		Easy = 0,
		Normal,
		Hard,
		Nightmera,
	}

	//出撃枠ごとの遅延
	public enum DelayType { Slot0, Slot1, Slot2, Slot3, Slot4, Slot5, Num }

	public enum DomesticStatus
	{
		Traning,
		Factory,
		Defense,
		Farming,
		Soldier,
		Num,
	}

	public enum BonusType
	{
		None,
		Coin,
		Gold,
		TreasureBox,
		Num,
	}

	///<summary>
	///インスタンス管理（static）
	///</summary>
	public static StageManager Instance {
		get {
			return mInstance ;
		}
	}

	//帝國兵配置上限数
	public int UnitMax
	{
		get{ return Setting.mAllowUnitMax;}
	}

	//ステージ数をIndexで取得.
	public int StageIndex
	{
		get{
			int index = -1;
			// The loop does not stop at a match, so if mStageNo appears more than once the last
			// index wins; it returns -1 when the number is absent.
			for(int i=0; i<Setting.stageNumbers.Length; i++){
				if(Setting.mStageNo == Setting.stageNumbers[i]){
					index = i;
				}
			}
			return index;
		}
	}

	//ステージ名
	public string StageName
	{
		get{
			// StageIndex is zero-based, so index 0 shows as Stage1 and a missing stage shows as
			// Stage0.
			return "Stage" + (StageIndex+1) + " " + Setting.mStageName;
		}
	}

	//エリア名
	public string StageAreaName
	{
		get{
			string clearText = string.Empty;
			// The clear level is appended only from 1 upward, for example " Clear 2". The area
			// number is ViewArea plus one.
			if (StageData.getClearLv() >= 1)
			{
				clearText = " Clear " + StageData.getClearLv();
			}
			return StageName + "  Area" + (MapArea.Instance.ViewArea + 1) + clearText;
		}
	}

	/// <summary>
	/// BonusTypeから帝國兵かドロップオブジェクトを取得します.
	/// ※インスタンス化が複雑のため一旦StageManagerへ実装
	/// </summary>
	/// <returns>The bonus item.</returns>
	/// <param name="type">StageManager.BonusType.</param>
	public static GameObject CreateBonusItem(BonusType type)
	{
		string effect_path = string.Empty;

		// ドロップ登録できなければ生成しない
		if (!Instance.dropDataBase.addDropData(type))
		{
			return null;
		}

		switch (type) {
		case BonusType.Coin:
			effect_path = "Stage/Effect/Coin";
			break;
		case BonusType.Gold:
			effect_path = "Stage/Effect/Gold";
			break;
		case BonusType.TreasureBox:
			effect_path = "Stage/Effect/TresureBox";
			break;
		}

		if (effect_path.Length > 0)
		{
			GameObject res = (GameObject)Resources.Load(effect_path);
			if (res)
			{
				return (GameObject)Object.Instantiate(res);
			}
		}

		// 可算箇所なし
		return null;
	}

	/// <summary>
	/// プレイヤー側で生成するオブジェクトか
	/// </summary>
	public static bool isCreateNiwatoriObject(string objtag)
	{
		bool result = false;
		switch (objtag) {
		case "PlayerCastle":
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// 敵拠点オブジェクトか
	/// </summary>
	public static bool isEnemyBaseObject(string objtag)
	{
		bool result = false;
		switch (objtag) {
		case "EnemyCastle":
		case "EnemyBoss":
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// 敵側で生成するオブジェクトか
	/// </summary>
	public static bool isCreateEnemyObject(string objtag)
	{
		bool result = false;
		switch (objtag) {
		case "EnemyCastle":
		case "EnemyTrap":
		case "EnemyBuilding":
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// エリアクリア対象のオブジェクトか
	/// </summary>
	public static bool isAreaClearObject(string objtag)
	{
		bool result = false;
		switch (objtag) {
		case "EnemyCastle":
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// ステージクリア対象のオブジェクトか
	/// </summary>
	public static bool isStageClearObject(string objtag)
	{
		return objtag == "EnemyBoss";
	}

#endregion

#region プライベート関数

	/// <summary>
	/// 目覚めた時. 
	/// </summary>
	void Awake()
	{
		//インスタンス管理
		if (mInstance == null) {
			mInstance = this;
		} else {
			// A duplicate manager removes only this component, yet still builds its own Delay and
			// drop data below.
			Destroy(this);
		}

		//ステージ内で使われるクラスインスタンス.
		Delay = new DelayTimer(this.Setting);
		dropDataBase = new DropData();
	}

	/// <summary>
	/// 更新処理. 
	/// </summary>
	void Update()
	{
		float deltaTime = Time.deltaTime;

		Delay.Update(deltaTime);
	}

	///<summary>
	/// ステージ開始
	///</summary>
	public void StageBegin()
	{
		//キャラ選択のチュートリアルは初回のみ
		if (!Niwatower.tutoClass.First_CharaSelect)
		{
			UIManager.Instance.CreateUI_Tutowindow("Tuto_CharaSelect");
			Niwatower.tutoClass.First_CharaSelect = true;
		}

		//キャラ選択画面
		UIManager.Instance.CreateUICharacterSelect();
		UIManager.Instance.CreateUIFadeOut();
	}

	///<summary>
	///ステージ条件を初期化する
	///</summary>
	public void initManpower()
	{
		// 兵力計算テーブルの初期化
		CurrentAreaInfo.Reset();

		// 遅延実行管理テーブルの初期化
		Delay.Init();
	}

	///<summary>
	///外部要素で帝国兵数を更新させたい時に使用.
	///外部にパブリックに設定している値のみ更新できます.
	///</summary>
	public void updateUnitMax()
	{
		Setting.updateUnitMax();
	}

	/// <summary>
	///ドロップ情報のリセット・読込み直後に実行する.
	/// </summary>
	public void dropInit() {
		dropDataBase.Reset();
	}

	/// <summary>
	/// 指定したドロップ種別の獲得数を取得します
	/// </summary>
	public int dropGetNum(int index) {
		// The index is used directly on DropNum, so a value outside that array's bounds throws.
		return dropDataBase.DropNum[index];
	}
#endregion
}
