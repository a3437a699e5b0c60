/*
 * Keeps one shared table of IDNetwork entries keyed by ID, hands out new IDs from a rising
 * counter, and answers queries over that table by category, key or type. It also caches the object
 * arrays found under the player and enemy castle tags. Start, Update and Rebuild mark both caches
 * stale, so the next GetObjects call repeats the tag search once. The first instance to wake
 * becomes Instance, and CreateNewID relies on it being set.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

///<summary>
///ステージキャッシュ
///
///ステージ上で複数回参照する個体をキャッシュして
///検索を最適化する
///</summary>
public class StageCasher : MonoBehaviour
{
#region パブリック変数

	///<summary>
	///IDエラー
	///</summary>
	public const int IDError = -1;

	///<summary>
	///IDカウンタスタート番号
	///</summary>
	public const int IDCounterStart = 0;

	//管理人（static）
	static StageCasher		mInstance;

#endregion

#region プライベート変数

	///<summary>
	///IDテーブル開始番号
	///</summary>
	private		int				mIDCounterStart;

	///<summary>
	///IDテーブル
	///</summary>
	private		Hashtable		mHashtableID;

	///<summary>
	///プレイヤー拠点情報:更新可能か
	///</summary>
	public bool						mbUpdatePlayerBase = false;

	///<summary>
	///プレイヤー拠点情報集合
	///</summary>
	private		GameObject[]	mListPlayerBase;

	///<summary>
	///エネミー拠点情報:更新可能か
	///</summary>
	public bool						mbUpdateEnemyBase = false;

	///<summary>
	///エネミー拠点情報集合
	///</summary>
	private		GameObject[]	mListEnemyBase;

#endregion


#region パブリック関数

	///<summary>
	///インスタンス管理（static）
	///</summary>
	public static StageCasher Instance {
		get {
			return mInstance;
		}
	}


#endregion

#region プライベート関数

	///<summary>
	///目覚めた時
	///</summary>
	void Awake() {
		firstReset();
	}

	///<summary>
	///初期化１
	///</summary>
    void firstReset()
    {
        //インスタンス管理
        if (mInstance == null) {
			mInstance = this;
		} else {
			// A second StageCasher removes only this component, and the rest of firstReset still
			// runs and builds its own table.
			Destroy(this);
		}

		//IDテーブル初期化
		mIDCounterStart = IDCounterStart;
		mHashtableID = new Hashtable();
	}

	///<summary>
	///初回更新処理
	///</summary>
	void Start() {
		mbUpdatePlayerBase = true;
		mbUpdateEnemyBase = true;
	}

	///<summary>
	///更新処理
	///</summary>
	void Update() {
		// Both caches go stale every frame, so each castle array is searched for by tag at most
		// once per frame after this runs.
		mbUpdatePlayerBase = true;
		mbUpdateEnemyBase = true;
	}

	///<summary>
	///再構築
	///</summary>
	public void Rebuild() {
		//全部クリア
		ClearIDAll();

		//標的デフォルト
		mbUpdatePlayerBase = true;
		mbUpdateEnemyBase = true;
	}

	///<summary>
	///ID登録
	///</summary>
	public void AddID(IDNetwork idn)
	{
		// Hashtable.Add throws if an entry with the same ID is already registered.
		mHashtableID.Add(idn.ID, idn);
	}
	
	///<summary>
	///ID削除
	///</summary>
	public int DeleteID(IDNetwork idn)
	{
		mHashtableID.Remove(idn.ID);
		// Returns IDError whether or not the ID was present; removing an unknown ID changes
		// nothing.
		return IDError;
	}
	
	///<summary>
	///クリア
	///</summary>
	public void ClearIDAll()
	{
		Library.LogTrade("ステージキャッシュをクリア");
		// The null check lets this run before firstReset has created the table.
		if (mHashtableID != null) {
			mHashtableID.Clear();
		}
	}

	///<summary>
	///新規ID作成（静的インスタンスあり限定）
	///</summary>
	public static IDNetwork CreateNewID(object body, IDUser.IDCategory category)
	{
		IDNetwork idn = new IDNetwork(body, category);
		// Instance is used without a check, so a StageCasher must have woken first. If the counter
		// is exhausted, the entry gets IDError as its ID.
		idn.SetID(Instance.GetNewID());
		return idn;
	}

	///<summary>
	///新規ID取得
	///</summary>
	public int GetNewID()
	{
		// At int.MaxValue no ID is issued and IDError (-1) is returned, so the counter never wraps
		// to negatives. Otherwise the current value is returned before it is incremented, giving
		// 0, 1, 2 and so on.
		if (mIDCounterStart == int.MaxValue) {
			Library.LogError("ID Max over");
			return IDError;
		}

		return mIDCounterStart ++;
	}

	///<summary>
	///カテゴリ情報をもとにオブジェクト収集
	///</summary>
	public GameObject[] SearchGameObjectsWithCategory(IDUser.IDCategory category)
	{
		//重複少なめ
		var listGameObject = new System.Collections.Generic.List<GameObject>(30);

		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.Category == category select idn;
		foreach (IDNetwork idn in idnIdle) {

			//ゲームオブジェクト回収
			GameObject found = idn.gameObject;
			// Entries whose GameObject is null are skipped, so the result can be shorter than the
			// number of matching entries.
			if (found != null) {
				listGameObject.Add(found);
			}
		}

		return listGameObject.ToArray();
	}

	///<summary>
	///オブジェクト条件検索
	///</summary>
	public T[] SearchObjects<T>()
	{
		//重複少なめ
		var list = new System.Collections.Generic.List<T>(30);
		
		// Only entries that pass TypeCheck for T are converted, unlike the category and key
		// searches below, which call GetObject<T> on every match.
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.TypeCheck<T>() select idn;
		foreach (IDNetwork idn in idnIdle) {
			list.Add(idn.GetObject<T>());
		}
		
		return list.ToArray();
	}

	///<summary>
	///オブジェクト条件カテゴリ検索
	///</summary>
	public T[] SearchObjectsWithCategory<T>(IDUser.IDCategory category)
	{
		//重複少なめ
		var list = new System.Collections.Generic.List<T>(30);
		
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.Category == category select idn;
		foreach (IDNetwork idn in idnIdle) {
			list.Add(idn.GetObject<T>());
		}


		return list.ToArray();
	}

	///<summary>
	///オブジェクト条件キー検索
	///</summary>
	public T[] SearchObjectsWithKey<T>(string key)
	{
		//重複少なめ
		var list = new System.Collections.Generic.List<T>(30);
		
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.Key == key select idn;
		foreach (IDNetwork idn in idnIdle) {
			list.Add(idn.GetObject<T>());
		}

		return list.ToArray();
	}

	///<summary>
	///オブジェクト条件カテゴリ＆キー検索
	///</summary>
	public T[] SearchObjectsWithCategoryAndKey<T>(IDUser.IDCategory category, string key)
	{
		//重複少なめ
		var list = new System.Collections.Generic.List<T>(30);
		
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where (idn.Category == category && idn.Key == key) select idn;
		foreach (IDNetwork idn in idnIdle) {
			list.Add(idn.GetObject<T>());
		}

		return list.ToArray();
	}

	///<summary>
	///オブジェクト検索（ID）
	///</summary>
	public T SearchObject<T>(int id)
	{
		// Indexing a Hashtable with a missing key yields null, so an unknown ID returns
		// default(T).
		IDNetwork idn = (IDNetwork)mHashtableID[id];
		if (idn == null) {
			return default(T);
		}
		
		return idn.GetObject<T>();
	}

	///<summary>
	///オブジェクト検索（カテゴリ）
	///</summary>
	public T SearchObjectWithCategory<T>(IDUser.IDCategory category)
	{
		//重複少なめ
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn != null && idn.Category == category select idn;
		// Returns the first match in the Hashtable's enumeration order, which carries no
		// guarantee. Only this query filters out null entries.
		foreach (IDNetwork idn in idnIdle) {
			return idn.GetObject<T>();
		}
		
		return default(T);
	}

	///<summary>
	///オブジェクト検索（キー）
	///</summary>
	public T SearchObjectWithKey<T>(string key)
	{
		//重複少なめ
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.Key == key select idn;
		foreach (IDNetwork idn in idnIdle) {
			return idn.GetObject<T>();
		}
		
		return default(T);
	}

	///<summary>
	///オブジェクト検索（キー&カテゴリ）
	///</summary>
	public T SearchObjectWithCategoryAndKey<T>(IDUser.IDCategory category, string key)
	{
		//重複少なめ
		var idnIdle	= from IDNetwork idn in mHashtableID.Values where idn.Category == category && idn.Key == key select idn;
		foreach (IDNetwork idn in idnIdle) {
			return idn.GetObject<T>();
		}
		
		return default(T);
	}

	///<summary>
	///キャッシュのタイプ.
	///</summary>
	public enum CashDataType
	{
		Unknown = 0,
		PlayerBase,
		EnemyBase,
		Num,
	}

	/// <summary>
	/// Only the two castle tags map to cached types; any other tag gives Unknown.
	/// </summary>
	public CashDataType ConvertTagToType (string tag)
	{
		CashDataType type = CashDataType.Unknown;

		if (tag == "PlayerCastle")
			type = CashDataType.PlayerBase;
		else if (tag == "EnemyCastle")
			type = CashDataType.EnemyBase;

		return type;
	}
	
	private void UpdatePlayerBaseInfo (string tag)
	{
		// The tag search runs only when the flag is set, and clearing it keeps returning the same
		// array until Update or Rebuild sets it again.
		if (mbUpdatePlayerBase == true) {
			mListPlayerBase = GameObject.FindGameObjectsWithTag (tag);
			mbUpdatePlayerBase = false;
		}
	}

	private void UpdateEnemyBaseInfo (string tag)
	{
		if (mbUpdateEnemyBase == true) {
			mListEnemyBase = GameObject.FindGameObjectsWithTag (tag);
			mbUpdateEnemyBase = false;
		}
	}

	public GameObject[] GetObjects (CashDataType type)
	{
		GameObject[] resultList = null;
		switch (type) {
		case CashDataType.PlayerBase:
			UpdatePlayerBaseInfo ("PlayerCastle");
			resultList = mListPlayerBase;
			break;
		case CashDataType.EnemyBase:
			UpdateEnemyBaseInfo ("EnemyCastle");
			resultList = mListEnemyBase;
			break;
		default:
			// Unknown or Num fall back to an uncached search using this object's own tag rather
			// than a requested one.
			resultList = GameObject.FindGameObjectsWithTag (this.tag);
			break;
		}
		
		return resultList;
	}

	public GameObject[] GetObjectsFromTag (string tag)
	{
		CashDataType type = ConvertTagToType(tag);
		// Tags other than the two castle tags are not cached, so they are searched directly.
		if (type == CashDataType.Unknown)
			return GameObject.FindGameObjectsWithTag (tag);
		return GetObjects (type);
	}

	#endregion
}
