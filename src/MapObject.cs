/*
 * Represents one placed object on the map grid. It stores the object's type and cell, maps each
 * type to a prefab loaded from Resources, and answers touch and position queries. setup records
 * the type and cell, then Rebuild moves the transform to that cell's screen position, and
 * checkHitTouch tests a touch against the sprite's bounds and reports the numeric type as its
 * code. Start caches the sprite and, unless the game is stopped, the status and AI components that
 * the getters return, so those getters yield null before Start and after a stopped Start.
 */
using UnityEngine;

public class MapObject : IDUser
{

    /// <summary>
    /// Sprite on the same game object, cached by Start even when the game is stopped; checkHitTouch
    /// reads its bounds, so touches must not be tested before Start has run.
    /// </summary>
    private tk2dAnimatedSprite	mSprite;
	/// <summary>
	/// The object's type; its integer value is the code that getObjectCode reports and
	/// setObjectCode restores, so saved codes depend on the enum's numbering.
	/// </summary>
	private MapData.Cell.ObjectType mType;
    /// <summary>
    /// Grid cell coordinates, written only by setup and read by x, y, isExist and Rebuild; they are
    /// cell indices, not screen units.
    /// </summary>
    private int mCellX;
	private int mCellY;
	public  int m_saveClipId = -1;
	public  MapObject m_BaseMap;
	public  int m_saveIdx; //攻撃UI確認用

	/// <summary>
	/// Cached in Start only when the game is not stopped, so Status stays null otherwise;
	/// FirstStatus looks the component up on every call instead.
	/// </summary>
	private charaStatus mStatus;
	/// <summary>
	/// Both cached by Start from the same game object and returned as they are by the getters at
	/// the end of the class; null if the component is absent or Start returned early.
	/// </summary>
	private AIMapEnemy o_AI_MapEnemy;
	private charaStatus o_charaStatus;

	public MapObject()
	{
	}
	
	/// <summary>
	/// x and y expose the stored cell, not the transform's screen position.
	/// </summary>
	public int x
	{
		get { return mCellX; }
	}
	public int y
	{
		get { return mCellY; }
	}
	
	public MapData.Cell.ObjectType Type
	{
		get { return mType; }
	}

	public charaStatus Status
	{
		get { return mStatus; }
	}

	/// <summary>
	/// Does a fresh GetComponent lookup on each call, so it works before Start or after a stopped
	/// Start, at the cost of a lookup every time.
	/// </summary>
	public charaStatus FirstStatus
	{
		get
		{
			return GetComponent<charaStatus>();
		}
	}

	/// <summary>
	/// カーソルがいるか
	/// </summary>
	/// <returns><c>true</c>, if exist was ised, <c>false</c> otherwise.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public bool isExist(int x, int y)
	{
		// Exact match on the stored cell: for an object set up at (3, 5), isExist(3, 5) is true
		// and isExist(3, 6) is false.
		if (mCellX == x && mCellY == y)
		{
			return true;
		}
		return false;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Taken before the stop check, so mSprite is set even when the rest of Start is skipped.
		mSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		// While the game is stopped, ID registration and the status and AI lookups are skipped,
		// which leaves Status and both getters returning null.
		if (GameManager.isGameStop())
		{
			return;
		}
		mStatus = GetComponent<charaStatus>();
		// Registration runs only on this path, after the stop check.
		RegistryID();
		o_AI_MapEnemy = (AIMapEnemy)gameObject.GetComponent(typeof(AIMapEnemy));
		// Same component type as mStatus, looked up a second time, so both fields point at the
		// same component.
		o_charaStatus = (charaStatus)gameObject.GetComponent(typeof(charaStatus));
	}

	void Update()
	{
	}
	
	/// <summary>
	/// Maps a type to its prefab by loading it from Resources and returns the loaded asset itself,
	/// not a scene instance, so the caller must instantiate it. A type without a case, or a path
	/// that fails to load, gives null, because Resources.Load returns null for a missing path and
	/// casting null succeeds.
	/// </summary>
	public static GameObject ObjectInitiate(MapData.Cell.ObjectType type)
	{
		GameObject o = null;
		switch (type)
		{
			// Tochi and Castle0 fall through to the same castle prefab.
			case MapData.Cell.ObjectType.Tochi:
			case MapData.Cell.ObjectType.Castle0:
				//立派な土地
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/castle");
				break;
			case MapData.Cell.ObjectType.CastalEnemy0:
				//敵城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle");
				break;
			case MapData.Cell.ObjectType.Traning0:
				//修行場
				//Main 
				o = (GameObject)Resources.Load("Stage/Map/house/traning_normal");
				break;
			case MapData.Cell.ObjectType.Farm0:
				//農園
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/farm_00");
				break;
			case MapData.Cell.ObjectType.Factory0:
				//工場
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/factory_normal");
				break;
			case MapData.Cell.ObjectType.Tower1:
				//敵の塔
				//Main
				o = (GameObject)Resources.Load("Stage/Map/towers/Enemy_tower");
				break;
			case MapData.Cell.ObjectType.CastalEnemy1://アイスボスキャッスル
				//敵城
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_Castle_Boss");
				break;
			case MapData.Cell.ObjectType.Enemy_Tower_LV2:
				//敵の塔LV2
				//Main
				o = (GameObject)Resources.Load("Stage/Map/towers/Enemy_tower_LV2");
				break;
			case MapData.Cell.ObjectType.Enemy_Tower_LV3:
				//敵の塔LV3
				//Main
				o = (GameObject)Resources.Load("Stage/Map/towers/Enemy_tower_LV3");
				break;
			case MapData.Cell.ObjectType.Enemy_tower_Net:
				//蜘蛛の巣
				//Main
				o = (GameObject)Resources.Load("Stage/Map/towers/Enemy_tower_Net");
				break;
			case MapData.Cell.ObjectType.Enemy_Tower_Bomber:
				//敵の塔ボマー
				//Main
				o = (GameObject)Resources.Load("Stage/Map/towers/Enemy_tower_Bomber");
				break;
			case MapData.Cell.ObjectType.house_noEnemy:
				//住宅街
				o = (GameObject)Resources.Load("Stage/Map/house/house_noEnemy");
				break; 
			case MapData.Cell.ObjectType.enemy_castle_LV2:
				//敵該LV2
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle_LV2");
				break;
			case MapData.Cell.ObjectType.enemy_castle_SUB:
				//敵城 
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle_SUB");
				break;
			case MapData.Cell.ObjectType.enemy_castle_SUB_Clear_3:
				//敵城 
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle_SUB_Clear_3");
				break;
			case MapData.Cell.ObjectType.enemy_castle_LV3:
				//敵賤LV3
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle_LV3");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderCreate:
				//リーダーボスのシンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderCreate_Clear2:
				//リーダーボスのシンボル 
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreate:
				//ボスのシンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreate_Clear2:
				//ボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Enemy_SniperCreate:
				//狙撃のシンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_SniperCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_SniperCreate_Clear2:
				//狙撃のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_SniperCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Enemy_Skel_Dagger:
				//黒忍シンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Skel_Dagger");
				break;

			case MapData.Cell.ObjectType.taru:
				//たる
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/taru");
				break;
			case MapData.Cell.ObjectType.taru_Tuto:
				//たる tuto
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/taru_Tuto");
				break;

			case MapData.Cell.ObjectType.Skl_castle:
				//黒忍城
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle");
				break;
			case MapData.Cell.ObjectType.Skl_castle_LV2:
				//黒忍城
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_LV2");
				break;
			case MapData.Cell.ObjectType.Skl_castle_LV3:
				//黒忍城
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_LV3");
				break;
			case MapData.Cell.ObjectType.Skl_castle_GUN:
				//銃城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_GUN");
				break;
			
			case MapData.Cell.ObjectType.Enemy_Skel_BOSS:
				//黒忍ボス
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Boss");
				break;
			case MapData.Cell.ObjectType.Skl_castle_Yari:
				//黒忍槍城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Yari");
				break;

			case MapData.Cell.ObjectType.Enemy_BossCreate_hone:
				//骨忍シンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_hone");
				break;
			case MapData.Cell.ObjectType.Skl_castle_SUB:
				//Main 
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_SUB");
				break;


			case MapData.Cell.ObjectType.Gobu_castle_Strong:
				//ゴブ城 うの強し
				//Main  
				o = (GameObject)Resources.Load("Stage/Map/castle/Gobu_castle_Strong");
				break;
			case MapData.Cell.ObjectType.house_noEnemy2:
				//住宅街
				o = (GameObject)Resources.Load("Stage/Map/house/house_noEnemy2");
				break;
			case MapData.Cell.ObjectType.house_noEnemy3:
				//住宅街
				o = (GameObject)Resources.Load("Stage/Map/house/house_noEnemy3");
				break;

			case MapData.Cell.ObjectType.tubo:
				//つぼ
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/tubo");
				break;

			case MapData.Cell.ObjectType.kibako:
				//木箱
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/kibako");
				break;

			case MapData.Cell.ObjectType.Skl_castle_Normal:
				//黒忍城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Normal");
				break;

			case MapData.Cell.ObjectType.Walf_castle:
				//狼城
				//Main 
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle");
				break;
			case MapData.Cell.ObjectType.Walf_castle__Boss:
				//狼BOSS城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle__Boss");
				break;
			case MapData.Cell.ObjectType.Walf_castle_LV2:
				//狼城lv2
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_LV2");
				break;
			case MapData.Cell.ObjectType.Walf_castle_LV3:
				//狼城lv3 
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_LV3");
				break;
			case MapData.Cell.ObjectType.Walf_castle_Normal:
				//狼城Normal  
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_Normal");
				break;
			case MapData.Cell.ObjectType.Walf_castle_SUB:
				//狼城SUB 
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_SUB");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreateGobu2:
				//ゴブボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreateGobu2");
				break;
			case MapData.Cell.ObjectType.Enemy_HoneSniperCreate:
				//HoneSniperCreateのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_HoneSniperCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreate_hone2:
				//ボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_hone2");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderWolfCreate:
				//リーダーボス狼のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderWolfCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderWolfCreate_Clear2:
				//リーダーボス狼のシンボル 
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderWolfCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreateWolf:
				//狼ボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreateWolf");
				break;
			case MapData.Cell.ObjectType.Tuto_castle:
				//チュートリアル城のシンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Tuto_castle");
				break;
			case MapData.Cell.ObjectType.Tuto_castleBoss:
				//チュートリアル城のシンボル
				o = (GameObject)Resources.Load("Stage/Map/castle/Tuto_castleBoss");
				break;

			case MapData.Cell.ObjectType.TutoFlag_Move:
				//移動チュートリアル城のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Tuto/TutoFlag_Move");
				break;

			case MapData.Cell.ObjectType.TutoFlag_Attack:
				//攻撃チュートリアルのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Tuto/TutoFlag_Attack");

				break;
			case MapData.Cell.ObjectType.Tuto_charaWaiting:
				//チュートリアルキャラ
				o = (GameObject)Resources.Load("Stage/Map/Tuto/Tuto_charaWaiting");
				break;
			case MapData.Cell.ObjectType.TutoFlag_Poison:
				//毒チュートリアルのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Tuto/TutoFlag_Poison");
				break;
			case MapData.Cell.ObjectType.Tuto_Tower:
				//チュートリアル 塔のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Tuto/TutoFlag_Tower");
				break;

			case MapData.Cell.ObjectType.Skl_castle_Normal_Clear_2:
				//黒忍城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Normal_Clear_2");
				break;
			case MapData.Cell.ObjectType.Skl_castle_Normal_Clear_4:
				//黒忍城
				//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Normal_Clear_4");
				break;

			case MapData.Cell.ObjectType.Enemy_Skel_Dagger_Clear2:
				//黒忍シンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Skel_Dagger_Clear2");
				break;

			case MapData.Cell.ObjectType.Enemy_HoneSniperCreate_Clear3:
				//HoneSniperCreateのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_HoneSniperCreate_Clear3");
				break;

			case MapData.Cell.ObjectType.Enemy_BossCreate_hone_Clear2:
				//骨忍ボスシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_hone_Clear2");
				break;
			case MapData.Cell.ObjectType.ki:
				//木
				//Main  
				o = (GameObject)Resources.Load("Stage/Map/house/ki2");
				break;
			case MapData.Cell.ObjectType.Enemy_ZakoCreater:
				//雑魚のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ZakoCreater");
				break;
			case MapData.Cell.ObjectType.cristal:
				//水晶
				//Main
				o = (GameObject)Resources.Load("Stage/Map/house/cristal");
                break;
			case MapData.Cell.ObjectType.enemy_Castle_Boss2:
			//敵姫城 ボス
			//Main
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_Castle_Boss2");
				break;
			case MapData.Cell.ObjectType.Enemy_ThunderCreate_Clear2:
			//落雷砲台シンボル
			//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ThunderCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Walf_castle_SUB_Clear3:
				//狼城SUB 
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_SUB_Clear3");
				break;
			case MapData.Cell.ObjectType.Walf_castle_Zako:
				//狼城 雑魚
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_Zako");
				break;
			case MapData.Cell.ObjectType.enemy_castle_SUB_VAR2:
				//敵城 
				o = (GameObject)Resources.Load("Stage/Map/castle/enemy_castle_SUB_VAR2");
				break;
			case MapData.Cell.ObjectType.Skl_castle_SUB_VAR2:
				//黒忍城 
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_SUB_VAR2");
				break;
			case MapData.Cell.ObjectType.Walf_castle_SUB_VAR2:
				//狼城SUB VAR2
				o = (GameObject)Resources.Load("Stage/Map/castle/Walf_castle_SUB_VAR2");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderCreate_VAR2:
				//リーダーボスのシンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderCreate_VAR2");
				break;
			case MapData.Cell.ObjectType.Enemy_Skel_Dagger_VAR2:
				//骸　黒忍シンボル
				//Main
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Skel_Dagger_VAR2");
				break;
			case MapData.Cell.ObjectType.Enemy_ReaderWolfCreate_VAR2:
				//狼リーダーボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ReaderWolfCreate_VAR2");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreate_VAR2:
				//ボス01のシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_VAR2");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreate_hone_VAR2:
				//骨忍ボスシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_hone_VAR2");
				break;
			case MapData.Cell.ObjectType.Skl_castle_Boss2:
				//黒忍ボスVAR2
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Boss2");
				break;
			case MapData.Cell.ObjectType.Skl_castle_Strong_Clear2:
				//黒忍　強し城
				o = (GameObject)Resources.Load("Stage/Map/castle/Skl_castle_Strong_Clear2");
				break;
			
			case MapData.Cell.ObjectType.Enemy_BossCreateWolf_Clear2:
				//ボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreateWolf_Clear3");
				break;


			case MapData.Cell.ObjectType.Chicken_Normal_Castle:
				//とり通常城
				o = (GameObject)Resources.Load("Stage/Map/castle/Chicken_Normal_Castle");
				break;
			case MapData.Cell.ObjectType.Chicken_Castle:
				//とり普通城
				o = (GameObject)Resources.Load("Stage/Map/castle/Chicken_Castle");
				break;
			case MapData.Cell.ObjectType.Chicken_Castle_Boss:
				//とりボス城
				o = (GameObject)Resources.Load("Stage/Map/castle/Chicken_Castle_Boss");
				break;
			case MapData.Cell.ObjectType.Enemy_Chicken_BossCreate:
				//とりボスシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Chicken_BossCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_Chicken_NinjaCreate:
				//とり忍者シンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Chicken_NinjaCreate");
				break;
			case MapData.Cell.ObjectType.Enemy_Chicken_DagerCreate_Clear2:
				//とり雑賀シンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Chicken_DagerCreate_Clear2");
				break;
			case MapData.Cell.ObjectType.Enemy_Chicken_BossCreate_Clear3:
				//とり忍者シンボル クリア3
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_Chicken_BossCreate_Clear3");
				break;
			case MapData.Cell.ObjectType.Zako_castle:
				//ゴブ雑賀 普通
				o = (GameObject)Resources.Load("Stage/Map/castle/Zako_castle");
				break;
			case MapData.Cell.ObjectType.Zako_castle2:
				//ゴブ雑賀 普通
				o = (GameObject)Resources.Load("Stage/Map/castle/Zako_castle2");
				break;
			case MapData.Cell.ObjectType.Zako_castle__Boss:
				//ゴブ雑賀 ボス
				o = (GameObject)Resources.Load("Stage/Map/castle/Zako_castle__Boss");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal2:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal2");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal3:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal3");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal_Clear2:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal_Clear2");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal2_Clear2:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal2_Clear2");
				break;
			case MapData.Cell.ObjectType.zako_castle_Normal3_Clear2:
				//ゴブ 雑賀城　奇数
				o = (GameObject)Resources.Load("Stage/Map/castle/zako_castle_Normal3_Clear2");
				break;	
			case MapData.Cell.ObjectType.Enemy_ZakoCreater_Strong_Clear3:
				//うの強しシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_ZakoCreater_Strong_Clear3");
				break;
			case MapData.Cell.ObjectType.Enemy_Skel_BOSS2_Clear3:
				//骸　骨忍ボスシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreate_hone2_Clear3");
				break;
			case MapData.Cell.ObjectType.Enemy_Wolf_BOSS2_Clear3:
				//狼ボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreateWolf_Clear3");
				break;
			case MapData.Cell.ObjectType.Enemy_BossCreateGobu2_Clear3:
				//ゴブボスのシンボル
				o = (GameObject)Resources.Load("Stage/Map/Enemy/Enemy_BossCreateGobu2_Clear3");
				break;
			case MapData.Cell.ObjectType.PlayerTower:
				//プレイヤー占領拠点
				o = (GameObject)Resources.Load("Stage/Map/towers/Player_tower");
				break;
		}
		// o is still null here when no case matched.
		return o;
	}

	/// <summary>
	/// Places the transform at the screen position of the stored cell, with depth taken from
	/// Niwatower.PriMapObject, then reapplies the stored type through changeObject. Call it after
	/// setup, which changes the cell without moving the transform.
	/// </summary>
	public void Rebuild()
	{
		transform.localPosition = new Vector3(MapGrid.GetScreenFromCellX(mCellX), MapGrid.GetScreenFromCellY(mCellY), Niwatower.PriMapObject);
		changeObject(mType);
	}
	
	/// <summary>
	/// 自分のオブジェクトの変更を行う
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void setup(MapData.Cell.ObjectType type, int x, int y)
	{
		// Only the type and cell are stored; the transform does not move until Rebuild runs.
		changeObject(type);
		mCellX = x;
		mCellY = y;
	}

	/// <summary>
	/// オブジェクトの切り替え
	/// </summary>
	/// <param name="type">Type.</param>
	public void changeObject(MapData.Cell.ObjectType type)
	{
		// mType is the only state changed here; no sprite or prefab is swapped by this method.
		mType = type;
	}
	
	/// <summary>
	/// 指定のオブジェクトの当たり判定を行う
	/// </summary>
	public Pad.TouchResult checkHitTouch(MapObject map, int touchX, int touchY)
	{
		// A touch outside the bounds rectangle returns an empty result, which the caller sees as
		// a miss; a touch inside gets type MAPOBJECT.
		Pad.TouchResult result = new Pad.TouchResult();
		// The rectangle takes the local position as its minimum corner and the sprite's bounds
		// size as width and height, so touch coordinates must be in the same space as
		// localPosition. Example: with position (64, 128) and size 64 by 64, it covers x 64 to 128
		// and y 128 to 192; a touch at (100, 150) hits, while (128, 150) misses because
		// Rect.Contains excludes the maximum edge.
		Rect rect = new Rect(transform.localPosition.x,
		                     transform.localPosition.y,
		                     mSprite.GetBounds().size.x,
		                     mSprite.GetBounds().size.y);
		if( !rect.Contains(new Vector2(touchX, touchY)) ) {
			return result;
		}
		// The code is the numeric type, and mapobj is the map argument rather than this object, so
		// callers pass the object they want reported.
		result.code = getObjectCode();
		result.type = Pad.TouchResult.Type.MAPOBJECT;
		result.coordination = new Vector2(touchX, touchY);
		result.mapobj = map;

		return result;
	}

	public int getObjectCode()
	{
		// Returns the enum's underlying integer; setObjectCode turns it back into a type.
		return (int)mType ;
	}
	
	/// <summary>
	/// 保存うしたタイプをここに入力する
	/// </summary>
	/// <param name="type">Type.</param>
	public void setObjectCode(int type)
	{
		// The code is clamped to 0..105 before the cast, so 200 becomes 105 and -3 becomes 0; a
		// value inside that range that matches no enum member is still stored unchanged.
		this.mType = (MapData.Cell.ObjectType)Mathf.Clamp(type, 0, 105);
	}
	
	/// <summary>
	/// 移動時に隠す
	/// </summary>
	public void Hide()
	{
		// Toggles only this object's renderer; position, type and registration stay as they are,
		// and Show restores visibility.
		renderer.enabled = false;
	}

	/// <summary>
	/// 戻ってきて表示する
	/// </summary>
	public void Show()
	{
		renderer.enabled = true;
	}

	/// <summary>
	/// 消去時の仕様にする。
	/// </summary>
	/// <param name="erase">If set to <c>true</c> erase.</param>
	public void setErase(bool erase)
	{
		// Fetched afresh rather than taken from mSprite, so this does not depend on Start having
		// run.
		var tkObject = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		// Erasing scales the sprite to zero instead of disabling the renderer, so it is
		// independent of Hide and Show: a hidden object stays hidden after setErase(false), and an
		// erased one stays invisible after Show.
		if (erase)
		{
			// 0に縮小
			tkObject.scale = new Vector3(0, 0, 0);
		}
		else
		{
			// 1に元に戻す
			tkObject.scale = new Vector3(1, 1, 1);
		}
	}

	/// <summary>
	/// Null when Start returned early for a stopped game or the component is missing.
	/// </summary>
	public AIMapEnemy get_o_AI_MapEnemy()
	{
		return o_AI_MapEnemy;
	}

	/// <summary>
	/// Same component as Status once Start has completed normally.
	/// </summary>
	public charaStatus get_o_charaStatus()
	{
		return o_charaStatus;
	}
}
