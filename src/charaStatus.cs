/*
 * Holds the combat state of one map object (a character, castle, trap or building) and runs its
 * per-frame timers. Start registers the ID and reads the tag to pick a side. It then sets life and
 * packs the ATTR_*_FLAG booleans into the mCharaAttr bitmask. Update ticks the buff, status, heal
 * and castle-collapse timers, and LateUpdate forces the z coordinate to sort_get_zPoint. Other
 * components call Damage, which scales the hit by defence, attribute multipliers and a random
 * spread, then hands off to DeadOk; a castle death starts a five-second collapse in Update that
 * ends in StageChanger. Stats come from BaseTable by level, plus StageManager domestic values for
 * the player side or the StageData clear level for the enemy side.
 */
using System;
using UnityEngine;

public class charaStatus : IDUser
{
	//ステータスの内容
	public const int MAX_LV  = 10;				//キャラ最大LV
	/// <summary>
	/// Per-level table; life, speed, range, attack and blow are read from it through get_Level,
	/// which is capped at 9, or get_LevelNature, which is the raw i_LV.
	/// </summary>
	public LevelTable BaseTable;
	public int i_ID;
	
	/// <summary>
	/// Current life; Update and DeadOk treat zero or below as dead.
	/// </summary>
	public int i_life = 200;
	/// <summary>
	/// Zero means getLifeMAX derives the maximum from BaseTable; any value of 1 or more overrides
	/// the table, as castles and side-changed traps set.
	/// </summary>
	public int i_lifeMax = 0;

	public int i_LV = 1;
	public float f_CreateDelay = 5.0f;					//キャラ生成必要時間
	/// <summary>
	/// Charged by attackWaitAdd and reduced by the shock argument of Damage; attackStart fires once
	/// it reaches get_f_attack_wait_Max.
	/// </summary>
	public float f_attack_wait = 0;						//攻撃を溜めるだめのもの
	public float f_attack_wait_Max = 2.0f;				//攻撃を溜める秒数

	public int i_CastleId  = 0;          					//キャラの属している城ID
	public int i_Target_CastleId;

	public float attack_Large;
			
	public string s_ShotName  = string.Empty;                        //発射されるターゲット

	public Vector3 shotEffectBig  = new Vector3(1, 1, 1);          //発射エフェクトの大きさ

	private float f_chara_Width  = 20.1f;               //キャラが何メートルの範囲に入れば敵と認識するか


	public Vector3 move_Target  = new Vector3(0, 0, 0);            //最初は自分のいる場所にセットする(近づいて止まる)
	private Vector3 move_Attack_Target  = new Vector3(0, 0, 0);         //行動スタイルアタックであきらかに動いているとき

	private Vector3 CharaMoveUniquePoint  = new Vector3 (0, 0, 0);

	//キャラクターの行動スタイルのモード
	public const int MOVE_TARGET  = 0;      	//	move_TargetまでAstarで行く
	public const int MOVE_ATTACK  = 1;     	  //  目の前の敵を攻撃 
	public const int MOVE_FREE  = 2;       		//自由に動きまわる
	public const int MOVE_ATTACK_WAIT  = 3;  //攻撃の準備に入る
	public const int MOVE_STOP_ORDER = 4;	//プレイヤーからの指示でここまで動かす
	public const int MOVE_STOP_ORDER_ATTACK = 5;	//プレイヤーからの指示でここまで動かす	攻撃中
	public const int MOVE_STOP_ORDER_ATTACK_WAIT = 6;	//プレイヤーからの指示でここまで動かす	動いているが攻撃
	public const int MOVE_POINT_ORDER = 7;	//プレイヤーからのポイント指示でここまで動かす
	public const int MOVE_EXIT_TURN_RUTE = 8;	//プレイヤーからのポイント指示でここまで動かす

	public const int MOVE_ORDER_ATTACK = 9;	//プレイヤーからの指示でここまで動かす	動いているが攻撃

	public const int MOVE_POINT_ORDER_ATTACK = 10;	//プレイヤーからのポイント指示でここまで動かす

	//charaBaseでの呼び名（上の行動スタイルと同じ値）
	public const int MOVETYPE_FREE = MOVE_FREE;
	public const int MOVETYPE_ATTACK_TARGET = MOVE_ATTACK;
	public const int MOVETYPE_ATTACK = MOVE_ATTACK_WAIT;
	public const int MOVETYPE_STOP = MOVE_STOP_ORDER;
	public const int MOVETYPE_ATTACK_TARGET_ONYARI = MOVE_STOP_ORDER_ATTACK;
	public const int MOVETYPE_ATTACK_ONYARI = MOVE_STOP_ORDER_ATTACK_WAIT;
	public const int MOVETYPE_ORDER = MOVE_POINT_ORDER;
	public const int MOVESTYPE_ORDER_STOP = MOVE_EXIT_TURN_RUTE;
	public const int MOVETYPE_STOP_ORDER_FREE = MOVE_ORDER_ATTACK;
	public const int MOVETYPE_STOP_Order = MOVE_POINT_ORDER_ATTACK;
	public const int MOVESTYPE_CASTLE = 11;	//城が無いので移動しない
	//moveBaseでの呼び名
	public enum MOVETYPE {
		CASTLE_MODE = MOVE_FREE, CASTLE_START_MODE = MOVE_EXIT_TURN_RUTE, ORDER = MOVE_POINT_ORDER, FORAGING = MOVE_TARGET, SERACH = MOVE_ORDER_ATTACK
	}
	//attackWait()の戻り値
	public const int ATTACK_START = 1;
	public const int ATTACK_END = 2;

	public const float NOT_OVER = 0.005f;

	/// <summary>
	/// Length of one attack animation in seconds; attackWait fires the shot at half of it (0.16 s
	/// by default) and ends the attack at the full value.
	/// </summary>
	public float ANIME_ATTACK_TIME  = 0.32f;  //安全策　攻撃の待ち時間

	public string s_name  = string.Empty;							//名前

	public GameObject  armObj;
	public GameObject  weponObj;
	public GameObject  barObj;
	public GameObject  barObjManPower;
	public GameObject  ArrowObj;

	public bool NoDamageFloor  = false;			//土台に乗っかっていてもダメージがあるかどうか

	/// <summary>
	/// Remaining knockback distance; any nonzero value means a knockback is in progress.
	/// </summary>
	private float f_nockBack;
	private float f_nockBack_Value;
	/// <summary>
	/// Resistance that each hit adds to in setNockBack and that AntibodyMainus decays; a hit whose
	/// raw strength is below it is ignored.
	/// </summary>
	private float f_nockBack_Antibody ;

	private float f_nockAngle;						//吹っ飛ぶときの角度
	private float f_nockBack_Max;

	public int attack_TargetId;

	public bool orderAttack  = false;			//攻撃命令移動	プレイヤーが指示して攻撃しながら動く

	public int orderAttack_TargetId;
	
	private bool orderStop  = false;			//まっすぐ移動命令		敵はここで待機

	public MapRoute chara_route  = null;							//通る道
	
	public MapRouteGuid.RouteType chara_route_type;	//通る道のタイプ
	public MapRoute chara_route_Turn  = null;						//たて移動の時に横移動は復活

	/// <summary>
	/// Current behaviour mode, one of the MOVE_* constants; setmoveType and setCharamoveType write
	/// it.
	/// </summary>
	private int moveType;

	public const float WALL_HIT_TIME_MAX = 0.25f;
	public float wallHitMoveTime  = 0;		//壁に当たったときの移動時間
	public float wallHitMoveAngle  = 0;

	private bool chara_moveUnique_RootFlag  = false;		//独自のルートを使うフラグ

	private bool wallMoving  = false;		//壁に動かされているとき

	public float sort_yPoint  = 0;			//depth対策用

	public float sort_get_zPoint  = 0;		//depth対策用
	
	private float deadTime   = 0;					//死ぬまでの時間
	private float deadTimeBirst   = 0;			//爆発し終わるまでの時間
	public int deadType  =0;			//死んだときの種類
	
	private float attack_anime_wait_time  = 0;	//攻撃のアニメーション中に消える計算に使う

	private bool shotEnd  = false;				//攻撃が出てるかどうか
	
	public CHARATYPE charaType  = CHARATYPE.Chara;				//キャラの種類
	/// <summary>
	/// Num follows the four kinds, so it equals 4.
	/// </summary>
	public enum CHARATYPE{
		Chara , Castle , Trap , Building , Num
	}

	public const CHARATYPE TYPE_CHARA = CHARATYPE.Chara;
	public const CHARATYPE TYPE_CASTLE = CHARATYPE.Castle;
	public const CHARATYPE TYPE_TRAP = CHARATYPE.Trap;
	public const CHARATYPE TYPE_BUILDING = CHARATYPE.Building;
		
	private bool isEnemy  = false;

	public int pointCenterX  = 0;
	public int pointCenterY  = 0;
	public float pointShotX  = 0;
	public float pointShotY  = 0;
	public int poindDrawZPluse  = 0;
	
	public int barX  = 0;
	public int barY  = 0;
	
	/// <summary>
	/// Tint strengths on a 0 to 255 scale. A value of 200 decays at 550 per second in DamageColor,
	/// so the flash lasts about 0.36 s.
	/// </summary>
	private float colorDamageRed   = 0;
	private float colorDamageGreen   = 0;
	private float colorOrderBlue   = 0;
	private Vector3 Point  = new Vector3 (0, 0, 0);
	/// <summary>
	/// Buff multipliers that start at 1.0; Update resets the first two to 1.0 every
	/// powerupCheackTime_MAX seconds.
	/// </summary>
	private float f_attack_Change_Rate   = 1.0f;
	private float f_deffence_Change   = 1.0f;
	private float f_attack_Change_Rate_Add   = 1.0f;
	private float f_deffence_Change_Add   = 1.0f;
	private float f_speed_Change_Add   = 1.0f;

	private float BigChange   = 0;

	/// <summary>
	/// Duration that set_now_status gives every status other than STATUS_STOP.
	/// </summary>
	public float MAX_STATUS_TIME   = 10.0f;
	/// <summary>
	/// STATUS_STOP lasts this long on enemies and half as long, 3.25 s, on the player side.
	/// </summary>
	public float MAX_STATUS_TIME_STOP   = 6.5f;
	public static float MAX_NOCK_MOVE   = 20.0f;		//飛ぶ距離
	/// <summary>
	/// Applied last in get_move_speed; ChipMoveDown sets it.
	/// </summary>
	private float ChipMoveDownVal = 1.0f;

	/// <summary>
	/// Multiplier from charaVirtual.DeffenseWeek, saved by the latest positive Damage call and
	/// reused by setNockBack to scale knockback.
	/// </summary>
	private float strongWeek  = 1.0f;		//弱点属性に当てられたかどうか
	
	private bool moveRootOut  = false;
	
	public const float MoveOrderTime_MAX = 13.0f;
	private float MoveOrderTime  = 0;		//orderで移動してるときの停まるまでの時間
	
	private AIMapEnemy o_AI_MapEnemy  = null;

	public float WaitSearch   = 2.5f;

	public int dropRate  = 1;

	private Vector2 StopPoint  = new Vector2(0, 0);
	private Vector2 StopPointFree  = new Vector2(0, 0);

	private Vector2 MovePoint  = new Vector2(0, 0);

	public bool mbPreviewMode;

	public Vector3 deadPointSave  = new Vector3(0, 0, 0);

	/// <summary>
	/// Bitmask of ATTR_* values that firstElmentSet builds from the ATTR_*_FLAG fields.
	/// </summary>
	public int mCharaAttr   = 0;			//キャラの属性
	public int mCharaPriorityAttr   = 0;		//この属性を持つキャラを優先する

	public int m_WaitPaturn   = 0;				//攻撃してからの休むパターン

	/// <summary>
	/// Each attribute is a distinct power of two, so several can share mCharaAttr and each is
	/// tested with a bitwise AND.
	/// </summary>
	public const int ATTR_LONG_RENG     = 1;
	public const int ATTR_RARGE         = 2;
	public const int ATTR_STRONG        = 4;
	public const int ATTR_BOSS          = 8;
	public const int ATTR_BUILDING      = 16;
	public const int ATTR_SKL           = 32;
	public const int ATTR_SLASH         = 64;
	public const int ATTR_IMPUCT        = 128;
	public const int ATTR_SHIELD        = 256;
	
	public const int ATTR_MAGIC_RENG    = 512;
	public const int ATTR_WLF           = 1024;
	public const int ATTR_GOBU          = 2048;
	public const int ATTR_FLAME         = 4096;
	public const int ATTR_FREEZE        = 8192;
	public const int ATTR_WING          = 16384;
	public const int ATTR_THUNDER       = 32768;
	public const int ATTR_HIME          = 65536;

	public bool ATTR_LONG_RENG_FLAG  = false;
	public bool ATTR_RARGE_FLAG  = false;
	public bool ATTR_STRONG_FLAG  = false;
	public bool ATTR_BOSS_FLAG  = false;
	public bool ATTR_BUILDING_FLAG  = false;
	public bool ATTR_SKL_FLAG  = false;
	public bool ATTR_SLASH_FLAG  = false;
	public bool ATTR_IMPUCT_FLAG  = false;
	public bool ATTR_SHIELD_FLAG  = false;
	public bool ATTR_MAGIC_RENG_FLAG  = false;
	public bool ATTR_WLF_FLAG  = false;
	public bool ATTR_GOBU_FLAG  = false;
	public bool ATTR_FLAME_FLAG  = false;
	public bool ATTR_FREEZE_FLAG  = false;
	public bool ATTR_WING_FLAG  = false;
	public bool ATTR_THUNDER_FLAG  = false;
	public bool ATTR_HIME_FLAG  = false;

	/// <summary>
	/// updateBar also uses this 40 as the base height of a bar drawn above the sprite.
	/// </summary>
	public const int MAX_WALLHIT  = 40;

	private bool is_elase  = false;				//移動時エフェクト
	private bool is_elaseFirst  = false;		//生成時エフェクト
	
	public charaVirtual virtualClass  = null;
	
	private float f_attack_wait_Max_Change  = 0;
	private int i_attack_Change   = 0;
	private float f_Status_Change_AddTimer   = 0;


	private int wallHitNum   = 0;


	public const int STATUS_ICE_DOWN   = 1;       // 1:アイスダウンステータス
	public const int STATUS_POIZON   = 2;       // 2:毒ステータス
	public const int STATUS_POWER_UP   = 3;       // 3:攻撃力アップステータス
	public const int STATUS_STOP   = 4;			// 4:STOPステータス
	//AIMapEnemyが見る状態（STATUS_*の後ろ）
	public static class NowStatus { public const int Dead = 5; public const int Chase = 6; }
	/// <summary>
	/// Zero means no status; Update clears it to zero once statusTime runs out.
	/// </summary>
	private int now_status   = 0;		// 現状態
	private float statusTime   = 0;		//状態の持続時間（毒やアイスダウン）
	public const float powerupCheackTime_MAX   = 2.5f;		//現状態の持続時間（毒やアイスダウン）
	/// <summary>
	/// Counts up to powerupCheackTime_MAX, then the buff multipliers reset. The same constant
	/// bounds the explosion phase of a castle collapse.
	/// </summary>
	private float powerupCheackTime   = 0;		//現状態の持続時間（毒やアイスダウン）

	private const float PoizonCheackTime_MAX   = 1.5f;		//現状態の持続時間（毒やアイスダウン）
	private float PoizonCheackTime   = 0;		//現状態の持続時間（毒やアイスダウン）

	/// <summary>
	/// When it is TARGET_RECOVERY, attackStart skips an attack whose target is already at full
	/// life.
	/// </summary>
	public int TargetType   = 0;						//ターゲットにするかしないか		//0:通常　1はかいふくをとりあえず
	public const int TARGET_RECOVERY   = 1;			//回復メイン

	public bool touchBuildeing   = false;

	/// <summary>
	/// Set by DeadOk when a castle dies; while it is true, Update runs only the collapse sequence.
	/// </summary>
	private bool deadCastleFlag   = false;			//死んだとき城ならばtrueになる

	private float DeadCastleTimer   = 0;				//城が死んだときの瞬きのための時間
	
	private float DeadCastleEF_Timer   = 0;				//城が死んだときの爆発せい時間のタイマー

	private const float DEADCASTLEMAX   = 5.0f;				//城が死んだときのタイマー
	/// <summary>
	/// Lets the restore step after the explosion phase run once per collapse.
	/// </summary>
	private bool DEAD_changeOk   = false;

	public int charaPoint   = 0;		//倒したときの点数計算

	public int charaAILV   = 0;				//キャラがAI城を持っているときの計算に使用

	public float waitStopTimer   = 0;				//何かあった時にタイマーを使うもの

	public bool FirstTouchMe   = false;				//始めに出る●チュートリアルのメッセージを出すかどうか

	private const string TouchME_name   = "TutoTouchMe_Taru";
	
	public bool Min_Range_Flag   = false;			//遠距離攻撃キャラが近いとき逃げるかどうか
	public bool NockBack_Gard   = false;			//弱態はきかないかどうか
	public bool NoMOVE   = false;			//移動しない

	public bool no_Target   = false;		//ターゲットにならない
	public bool Invincibility   = false;	//無敵	でダメージも受けない

	public bool No_Attack   = false;			//攻撃しない	

	private float noTargetTimer   = 0;			//やられない時間

	private float HealTimer   = 0;


	private float shack   = 0;					//安全策　振動

	private const float HEAL_MAX   = 2.0f;					//回復のタイマー
	
	private const float SHACK_SMAL   = 0.5f;					//振動	小
	private const float SHACK_BIG   = 1.0f;					//振動	大

	/// <summary>
	/// WeekSaport multiplies by 0.7 for a resisted pair, 1.3 for a weak pair and 3.0 for the single
	/// strong pair.
	/// </summary>
	private const float RAT_VAL_DOWN   = 0.7f;					//属性相性
	private const float RAT_VAL   = 1.3f;
	private const float RAT_VAL_ST   = 3.0f;

	public const int CHARA_NIWATORI   = 0;
	public const int CHARA_NIWATORI_YUMI   = 1;
	public const int CHARA_NIWATORI_YARI   = 2;
	/// <summary>
	/// Lower bound of Random.Range in attackWaitAdd; with the exclusive upper bound 100 and a
	/// division by 50, the charge factor runs from 1.0 to 1.98.
	/// </summary>
	public const int CHARA_KIND   = 50;			//キャラ別多少要素



	public const int BUILED_KIND   = 5;
	
	private bool LifeMacNextStage   = false;
	
	public const int DEAD_NORMAL   = 0;
	public const int DEAD_FLAME   = 1;
	public const int DEAD_BOSS   = 2;
	public const int DEAD_HIME   = 3;
	//charaBaseでの呼び名
	public const int DEADTYPE_ADD = 0;
	/// <summary>
	/// These aliases share values with DEAD_*; DEADTYPE_ADD and DEADTYPE_NOMAL are both 0.
	/// </summary>
	public const int DEADTYPE_NOMAL = DEAD_NORMAL;
	public const int DEADTYPE_SOUL = DEAD_FLAME;
	public const int DEADTYPE_NOMAL_ENEMY = DEAD_BOSS;
	public const int DEADTYPE_JUMP_CRUSH = DEAD_HIME;
	//アニメーションのタイプ
	public const int ANIME_NORMAL   = 0;
	public const int ANIME_DEAD   = 1;
	public const int ANIME_DEAD_MEET   = 2;
	public const int ANIME_ATTACK   = 3;
	public const int ANIME_MAX   = 4;
	/// <summary>
	/// The state values equal the ANIME_* constants, so either can be passed where the other is
	/// expected.
	/// </summary>
	public enum charaState { WORKING = ANIME_NORMAL, DEAD = ANIME_DEAD, DEAD2 = ANIME_DEAD_MEET, ATTACK = ANIME_ATTACK }
	
	/// <summary>
	/// Filled lazily by GetBaseValue on first use.
	/// </summary>
	private StageSetting mSetting  = null;
	private StatusTable mBaseTable  = null;
	// Use this for initialization
	void  Start () {
		// The ID must be registered before it is copied into i_ID. firstLifeSet must run before
		// the castle branch because it sets isEnemy from the tag.
		virtualClass = (charaVirtual)(this.gameObject.GetComponent(typeof (charaVirtual)));
		RegistryID();
		set_i_ID(ID);
		o_AI_MapEnemy = (AIMapEnemy)this.gameObject.GetComponent(typeof (AIMapEnemy));
		firstLifeSet();

		Point = this.gameObject.transform.localPosition;
		//城は最初の設定の計算
		if(charaType == CHARATYPE.Castle && !getisEnemy()){
			i_lifeMax = getCastleFirstLife();
			i_life = getLifeMAX();
		}
		// mCharaAttr must be built here, before any Damage, WeekSaport or DeadOk call reads it.
		firstElmentSet();
		Color setColor = new Color (1.0f, 1.0f, 1.0f);
		this.setColor(setColor);
	}
	
	private void firstElmentSet(){
		
		// Each flag adds its own bit, so the sum equals a bitwise OR; LONG_RENG and BOSS together
		// give 1 + 8 = 9.
		mCharaAttr = 0;
		
		if(ATTR_LONG_RENG_FLAG){
			mCharaAttr += ATTR_LONG_RENG;
		}
		if(ATTR_RARGE_FLAG){
			mCharaAttr += ATTR_RARGE;
		}
		if(ATTR_STRONG_FLAG){
			mCharaAttr += ATTR_STRONG;
		}
		if(ATTR_BOSS_FLAG){
			mCharaAttr += ATTR_BOSS;
		}
		if(ATTR_BUILDING_FLAG){
			mCharaAttr += ATTR_BUILDING;
		}
		if(ATTR_SKL_FLAG){
			mCharaAttr += ATTR_SKL;
		}
		if(ATTR_SLASH_FLAG){
			mCharaAttr += ATTR_SLASH;
		}
		if(ATTR_IMPUCT_FLAG){
			mCharaAttr += ATTR_IMPUCT;
		}
		if(ATTR_SHIELD_FLAG){
			mCharaAttr += ATTR_SHIELD;
		}
		if(ATTR_MAGIC_RENG_FLAG){
			mCharaAttr += ATTR_MAGIC_RENG;
		}
		if(ATTR_WLF_FLAG){
			mCharaAttr += ATTR_WLF;
		}
		if(ATTR_GOBU_FLAG){
			mCharaAttr += ATTR_GOBU;
		}
		if(ATTR_FLAME_FLAG){
			mCharaAttr += ATTR_FLAME;
		}
		if(ATTR_FREEZE_FLAG){
			mCharaAttr += ATTR_FREEZE;
		}
		if(ATTR_WING_FLAG){
			mCharaAttr += ATTR_WING;
		}
		if(ATTR_THUNDER_FLAG){
			mCharaAttr += ATTR_THUNDER;
		}
		if(ATTR_HIME_FLAG){
			mCharaAttr += ATTR_HIME;
		}

		
	}
	
	public void firstLifeSet(){
		// The side must be known first because getLifeMAX picks the player or enemy formula from
		// it.
		CheckIsEnemy();
		setLife(getLifeMAX());
	}

	// Update is called once per frame
	void  Update (){
		// The early returns run in this order; an object with NoMOVE or no_Target does no
		// per-frame work, not even its timers.
		if(NoMOVE){
			return;
		}
		
		if(get_no_Target()){
			return;
		}

		//プチチュートリアル確認中
		if(UserData.Instance.getnowStageCuto() && Niwatower.tutoClass.cuto_ToushBuilding == false && FirstTouchMe && charaStatics.getCharacterNum() >= 1){
			GameObject obj = charaStatics.createTouchMe("UITutoTouchMe");
	    	obj.name = TouchME_name;
			obj.transform.parent = this.transform;
	    	obj.transform.localPosition = new Vector3(48, 62, -5);
	    	
			Niwatower.tutoClass.cuto_ToushBuilding = true;
			FirstTouchMe = false;
		}
		//プレビューのモードならば動きはしない
		if (mbPreviewMode)
		{
			return;
		}

		if(GameManager.isGameStop()){
			return;
		}
		//リザルト中は死ぬことはない
		if (GameManager.isGameResult())
		{
			return;
		}

		// A building or trap within 165 units of the current area's left edge, or past it, is
		// destroyed; one at or beyond the right edge is kept but skips the rest of Update.
		if(charaType == CHARATYPE.Building || charaType == CHARATYPE.Trap){
			if(this.gameObject.transform.localPosition.x <= MapArea.Instance.mCurrentAreaRect.PositionLeft + 165){
				Destroy(this.gameObject);
				return;
			}
		}
		if(charaType == CHARATYPE.Building || charaType == CHARATYPE.Trap){
			if(this.gameObject.transform.localPosition.x >= MapArea.Instance.mCurrentAreaRect.PositionRight){
				return;
			}
		}
		
		//就航したときの動き
		if(deadCastleFlag == true){
			// For the first 2.5 s an explosion spawns every 0.05 s and the castle jitters around
			// deadPointSave. After that the position, sprite and colour are restored once, and at
			// 5 s StageChanger runs and the flag clears.
			DeadCastleTimer += Time.deltaTime;
			DeadCastleEF_Timer += Time.deltaTime;
			if(DeadCastleTimer <= powerupCheackTime_MAX){
			
				if(DeadCastleEF_Timer >= 0.05f){
					DeadCastleEF_Timer = 0;
					Vector3 paricPoint = new Vector3(pointCenterX + Point.x + UnityEngine.Random.Range(64, -64), pointCenterY + Point.y + UnityEngine.Random.Range(64, -64), Point.z + UnityEngine.Random.Range(64, -64));
					charaStatics.createEffect("birst", paricPoint);
					Library.soundPlay("sound_Birst");
					this.gameObject.transform.localPosition = new Vector3(deadPointSave.x + UnityEngine.Random.Range(10, -10), deadPointSave.y + UnityEngine.Random.Range(10, -10), deadPointSave.z);
				}
			}else{
				// DEAD_changeOk keeps this block to one run per collapse; it is cleared again at
				// the 5-second mark.
				if(DEAD_changeOk == false){
					this.gameObject.transform.localPosition = deadPointSave;
					DEAD_changeOk = true;
					
					if(charaType != CHARATYPE.Chara){
						BuildingChange();
					}
					string playSound  = string.Empty;
					if(getisEnemy() == true){
						playSound = "sound_castle_down";
					}else if(getisEnemy() == false){
						playSound = "sound_castle_down2";
					}
					Library.soundPlay(playSound, true);
						
					//色を戻す
					colorDamageRed = 0;
					colorDamageGreen = 0;
					colorOrderBlue = 0;
					Color setColor = new Color (1.0f, 1.0f, 1.0f);
					this.setColor(setColor);
				}
			}
			
			if(DeadCastleTimer >= DEADCASTLEMAX){
				DEAD_changeOk = false;
				DeadCastleTimer = 0;
				// StageChanger picks the next game flow and flips the castle's tag before the
				// collapse flag is cleared.
				StageChanger();
				deadCastleFlag = false;
			}
			
			return;
		}
		
		// During the area result or game over, the object freezes before any status timer runs.
		if(GameManager.Instance.GetFlow() == GameManager.GameFlow.AreaResult || GameManager.Instance.GetFlow() == GameManager.GameFlow.GameOver){
			return;
		}
			
		//デフォルトに戻しておくこと
		if(get_now_status() == 0){
			// With no status active the bar is refreshed every frame, which also moves it above or
			// below the sprite.
			updateBar(false, false);
		}
		
		// Keeps i_ID in step with the ID held by IDUser.
		set_i_ID(ID);
		//depth対策用の計算
		sort_yPoint = this.gameObject.transform.localPosition.y + pointCenterY;

		// Point caches this frame's position; getPoint, getPointScreen, DeadOk and the collapse
		// effects read it.
		Point = this.gameObject.transform.localPosition;
			
		//緑などの状態を戻す動き
		powerupCheackTime += Time.deltaTime;
		// A buff lasts one window: every 2.5 s attack and defence rates return to 1.0 and
		// charaVirtual.charaPowerUp gets the chance to reapply them, so a buff that is not renewed
		// ends at the next reset.
		if(powerupCheackTime > powerupCheackTime_MAX){
			powerupCheackTime = 0;
			set_f_deffence_Change(1.0f);
			set_f_attack_Change_Rate(1.0f);
			//BuildCreateなどパワーアップの情報を削除
			if(Get_virtualClass() != null){
				Get_virtualClass().charaPowerUp(this);
			}

			//アニメーションを終わらせてバーも消す
			if(get_StatusIcon() >= 1){
				CheckbarCreate(true, false);
			}
				
		}
		
		// Counts the additive-buff timer down and clamps it at zero.
		if(get_f_Status_Change_AddTimer() <= 0){
			set_f_Status_Change_AddTimer(0);
		}else{
			f_Status_Change_AddTimer -= Time.deltaTime;
		}	
		//poisnの確認
		if(get_now_status() == STATUS_POIZON){
			poizonCheck();
				
		}
		// get_statusTime(true) subtracts the frame time as it reads, so this call is what makes a
		// status expire; it runs even when no status is set.
		if(get_statusTime(true) <= 0){
			set_now_status(0);
		}
		
		//死んでしまっていたら	関数抜ける
		if(getLife() <= 0){
			// A dead object loses its bars and tint and skips the colour, bar, heal and
			// resistance-decay steps below.
			barInit();
			
			colorDamageRed = 0;
			colorDamageGreen = 0;
			colorOrderBlue = 0;
			return;
		}
		
		
	
		colorMoveTypeChange();	
		
		// While the object's point is in view, castles, and objects whose AI has a manpower
		// maximum of 1 or more, get their bar created or refreshed.
		if(MapArea.Instance.isExistSightView(getPointScreen())){
			
			bool manPow = false;
			if(o_AI_MapEnemy != null && o_AI_MapEnemy.getManPowerMax()>=1){
				manPow = true;
			}
			if(get_charaType() == CHARATYPE.Castle || manPow){
				CheckbarCreate(false, false);
			}
			
		}
		
		// A player-side character without the ATTR_HIME bit regains getLifeMAX()/125 every 2 s,
		// capped at the maximum. With a maximum of 250 that is 2 life per tick; below 125 it is 0.
		if(getisEnemy() == false && charaType == CHARATYPE.Chara){
			
			int hime = (get_mCharaAttr() & ATTR_HIME);
			if(hime < 1){
				HealTimer += Time.deltaTime;
				if(HealTimer >= HEAL_MAX){
					HealTimer = 0;
					if(getLife() >= 1){
						setLife(getLife() + this.getLifeMAX()/125);
						if(getLife() >= this.getLifeMAX()){
							setLife(this.getLifeMAX());
						}
					}
				}
			}
		}
		
		AntibodyMainus();
		
	}
	
	
	/// <summary>
	/// Runs after every Update, so any z written during movement is replaced by sort_get_zPoint
	/// from setsort_get_zPoint; preview objects keep their own z.
	/// </summary>
	void  LateUpdate (){
		if (mbPreviewMode)
		{
			return;
		}
		
		Vector3 sortedPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, sort_get_zPoint);
		this.gameObject.transform.localPosition = sortedPosition;				//無理やりsort処理　大事
	}
	
	
	//破壊された時にjobsのIDを戻す
	void  OnDestroy (){
		// Releases the ID registered in Start.
		UnregistryID();
	}
	
	
	
	
	//HPバーを削除する用のやつ（デッドした時）
	private void barInit(){
		// Removes the HP bar, the manpower bar and the selection arrow, whichever exist.
		if(barObj != null){
			Destroy(barObj);
		}
		if(barObjManPower != null){
			Destroy(barObjManPower);
		}
		if(ArrowObj != null){
			Destroy(ArrowObj);
		}
	}
	
	
	//backcamから位置をイマイチ信用できない敵のbuildingを受け取ってtouchにする
	private void orderTargetBuildeing(){

		// Only an enemy non-character that is still alive can be toggled; each touch on its centre
		// flips touchBuildeing and plays a confirm or a cancel sound.
		if(get_touchBuildeingOk() == false){
			return;
		}

		Vector2 center = new Vector2(this.transform.transform.localPosition.x + pointCenterX , this.transform.transform.localPosition.y + pointCenterY);
		//２つのTUCHが出なくするようにクリアしとこう
		if(charaStatics.getTouchEnemyBuilding(center)){
			if(get_touchBuildeing() == false){
				Library.soundPlay("sound_ok");
				set_touchBuildeing(true);
			}else{
				Library.soundPlay("sound_cancell");
				set_touchBuildeing(false);
			}
		}
	}
	
	//敵か味方かチェック
	private void  CheckIsEnemy (){
		// A tag not listed here leaves isEnemy as it was.
		if(this.gameObject.tag == "PlayerCastle" || this.gameObject.tag == "PlayerTrap" || this.gameObject.tag == "Player")
			{//味方
			setisEnemy(false);
		}else if(this.gameObject.tag == "EnemyCastle" || this.gameObject.tag == "EnemyTrap"|| this.gameObject.tag == "EnemyBuilding"|| this.gameObject.tag == "enemy"){
			//敵
			setisEnemy(true);
		}
	}
	//毒の時のダメージと確認
	private void poizonCheck(){
		// Every 1.5 s poison deals 1/25 of current life through Damage, so the hit shrinks as life
		// drops. At 200 life the base hit is 8; below 25 life it is 0.
		PoizonCheackTime += Time.deltaTime;
		if(PoizonCheackTime > PoizonCheackTime_MAX){
			PoizonCheackTime = 0;
			Damage(getLife()/25, 0, 0);
			
		}
		
	}
	
	public void clearTouchMe(){
		// Finds the marker by the name Update gave it and destroys the one found.
		GameObject obj = GameObject.Find(TouchME_name);
		Destroy(obj);
	}
	
	//Arrow作成
	public void arrowCreate(){
		// Created only once; later calls keep the existing arrow.
		if(ArrowObj == null){
			GameObject markerPrefab = (GameObject)Resources.Load("effect/selectIcon");
			GameObject marker = (GameObject)GameObject.Instantiate(markerPrefab);
			///親子関係の樹立
			marker.transform.parent = this.gameObject.transform;
			//バーの座標設定
			Vector3 point2 = new Vector3(0, 50, -40);
			point2.x += barX;
			point2.y += barY;
			marker.transform.localPosition = point2;
			ArrowObj = marker;
		}
	}
	
	//衝撃ゲージをマイナスしていくのに使用	あたりすぎると動けないのはアタマワルイ
	private void AntibodyMainus(){
		// Resistance decays by one tenth of a unit per second and stops at zero.
		if(f_nockBack_Antibody > 0){
			f_nockBack_Antibody -= Time.deltaTime/10;
			if(f_nockBack_Antibody < 0){
				f_nockBack_Antibody = 0;
			}
		}	
	}
	
	//ダメージを受けた時と正しい行動が取れた時の色の変化
	private void  DamageColor (){
		// Each tint loses 550 per second. The first nonzero tint in the order green, red, blue
		// picks the colour, so a heal flash hides a damage flash.
		colorDamageRed -= Time.deltaTime * 550;
		colorDamageGreen -= Time.deltaTime * 550;
		colorOrderBlue -= Time.deltaTime * 550;
		
		if(colorDamageRed <= 0){
			colorDamageRed = 0;
		}else if(colorDamageRed >= 255){
			colorDamageRed = 255;
		}
			
		if(colorDamageGreen <= 0){
			colorDamageGreen = 0;
		}else if(colorDamageGreen >= 255){
			colorDamageGreen = 255;
		}else if(colorOrderBlue >= 255){
			colorOrderBlue = 255;
		}
		
		//色の設定
		Color setColor = new Color (1.0f, 1.0f, 1.0f);
		// Green lowers red and blue, red lowers green and blue, and blue lowers red and green; a
		// tint of 200 takes about 0.78 off each of those channels.
		if(colorDamageGreen > 0){
			setColor.r -= (colorDamageGreen / 255);
			if(setColor.r <= 0){
				setColor.r = 0;
			}
			setColor.b -= (colorDamageGreen / 255);
			if(setColor.b <= 0){
				setColor.b = 0;
			}

		}else if(colorDamageRed > 0){
			setColor.g -= (colorDamageRed / 255);
			if(setColor.g <= 0){
				setColor.g = 0;
			}
			setColor.b -= (colorDamageRed / 255);
			if(setColor.b <= 0){
				setColor.b = 0;
			}
		
		}else if(colorOrderBlue > 0){
			setColor.r -= (colorOrderBlue / 255);
			if(setColor.r <= 0){
				setColor.r = 0;
			}
			setColor.g -= (colorOrderBlue / 255);
			if(setColor.g <= 0){
				setColor.g = 0;
			}			
		}
		
		
		this.setColor(setColor);
		
		
	}
	
	//色を設定
	public void setColor (Color baseColor){
		
		// Expects a tk2dAnimatedSprite on the same GameObject; the arm sprite, when present, gets
		// the same colour.
		tk2dAnimatedSprite bodySprite = (tk2dAnimatedSprite)this.gameObject.GetComponent(typeof (tk2dAnimatedSprite));
		bodySprite.color = baseColor;
		if(armObj != null){
			tk2dAnimatedSprite armSprite = (tk2dAnimatedSprite)armObj.GetComponent(typeof (tk2dAnimatedSprite));
			armSprite.color = baseColor;
		}
	}
	//色を赤くする
	public void  set_colorDamageRed (){
		colorDamageRed = 200;
	}
	
	//敵か味方のエフェクトの出現させて動く
	public void  ElaseSet (){
		is_elase = true;
	}
	//生成時のエフェクト出現
	public void  ElaseFirstSet (){
		is_elaseFirst = true;
	}
	
	//岩盤やバリケードに入ったときのための行動を遅くするためのもの
	public void ChipMoveDown(float val){
		ChipMoveDownVal = val;
	}
	
	/// <summary>
	/// Shorthand with no status, no extra weak types and no per-type rates.
	/// </summary>
	public void Damage(int damage, int attckType, float shock){
		Damage(damage, attckType, shock, 0, null, null);
	}
	
	//ダメージを受ける		//ノックバックは別の関数へうつそう
	public void  Damage (int damage, int attckType, float shock, int badStatus, int[] attackElementWeekType, float[] attackElementWeekTypeRate){

		// A hit on an object already at zero life is ignored, so DeadOk runs only for hits that
		// land while the object is alive.
		bool IsNotDead = false;
		if(getLife() >= 1){
			IsNotDead = true;
		}else{
			return;
		}

		strongWeek = 1.0f;
		// Only positive damage passes through defence and charaVirtual. For example, 100 with
		// defence 0.8 and add 1.0 gives 80, floored at 1, then scaled by DeffenseWeek; zero or
		// negative damage skips this step.
		if(damage >= 1){
			damage = (int)(damage * get_f_deffence_Change() * get_f_deffence_Change_Add());
			if(damage <= 1){
				damage = 1;
			}
			
			if(Get_virtualClass() != null){
				strongWeek = Get_virtualClass().DeffenseWeek(this, attckType);
				damage = (int)(damage*strongWeek);
			}
			
			// Each real hit takes half a second off waitStopTimer.
			waitStopTimer -= 0.5f;
		}
		//城に黒い床ダメージはないかもしれないが一応確認
		if(attackElementWeekType != null){
			// Each entry that shares a bit with mCharaAttr multiplies damage by the rate at the
			// same index, so attackElementWeekTypeRate must be at least as long as
			// attackElementWeekType.
			for(int i = 0 ; i <attackElementWeekType.Length ; i++){
				
				if((mCharaAttr & attackElementWeekType[i]) >= 1){
					damage = (int)(damage*attackElementWeekTypeRate[i]);
				}
				
			}
			
		}
		
		// Attack-type multiplier against this object's attributes; a slash on a target with GOBU
		// and RARGE gives 1.3*1.3 = 1.69, turning 100 into 169.
		damage = (int)((float)damage * WeekSaport(attckType));

		// Random spread from two thirds to three halves of the value, so 150 lands between 100 and
		// 225 before truncation.
		damage = (int)UnityEngine.Random.Range((float)damage/3*2, (float)damage*3/2);
		setLife(getLife() - damage);

		// DeadOk runs only when the object was alive before this hit.
		if(IsNotDead){
			DeadOk(attckType);
		}


		if(charaType == CHARATYPE.Chara){			//攻撃キャラのみ攻撃時間の短縮
			// For characters, shock drains the attack charge and can push it below zero, which
			// delays the next attack.
			f_attack_wait -= shock;
		}
		
		
		// Statuses are numbered from 1; a value of 0 leaves the current status in place.
		if(badStatus >= 1){
			set_now_status(badStatus);
			
		
		}
		
		// A negative result is a heal: life is capped at the maximum and a green flash is used in
		// place of red.
		if(damage <= -1){
			
			//回復時
			//ダメージを超えて回復しない関連
			if(getLife() >= this.getLifeMAX()){
				setLife(this.getLifeMAX());
			}

			colorDamageGreen = 200;
	
		}else{
			//ダメージ時
			float weekType = WeekSaport(attckType);
			
			// A weak-point hit tints 200 and a neutral hit 100. Only hits with a multiplier below
			// 1.0 leave the red tint untouched.
			if(weekType >= RAT_VAL){
				colorDamageRed = 200;
			}
			else if(weekType >= 1.0f){
				colorDamageRed = 100;
				
			}
		}
		
		//城の場合
		if(charaType == CHARATYPE.Castle){
			//AIの場合
			if(getisEnemy()){
				// A hit on an enemy castle adds manpower to its AIMapEnemy. At clear level 2 it
				// adds 2, or 20 at half life or below; at clear level 0 half of the hits add 1
				// plus 5 or 1. A hit on the player castle feeds the UI and the bonus counter
				// instead.
				float lifeRatio = (float)getLife() / (float)getLifeMAX();
				
				if(StageData.getClearLv() >= 1){
					AIMapEnemy AI = (AIMapEnemy)this.gameObject.GetComponent(typeof (AIMapEnemy));
					if(lifeRatio <= 0.5f){
						AI.setManPower(AI.getManPower() + StageData.getClearLv() * 10);
					}else{
						AI.setManPower(AI.getManPower() + StageData.getClearLv());
						
					}
				
				}else if(UnityEngine.Random.Range(0, 2) == 0){
					//加算pointは他と違って1/2
					AIMapEnemy AI = (AIMapEnemy)this.gameObject.GetComponent(typeof (AIMapEnemy));
					AI.setManPower(AI.getManPower() + 1);
					if(lifeRatio <= 0.5f){
						AI.setManPower(AI.getManPower() + 5);
					}else{
						AI.setManPower(AI.getManPower() + 1);
					}
				
				}
			}else{
				UICreateSlideUnder.AddManPowerDamage();
				charaStatics.AddBounusCastleDamage();
			}
			
		}
		
		// The first hit creates the bar; later hits refresh it.
		CheckbarCreate();
			
	}
	
	//属性相性を計算
	private float WeekSaport(int week){
		// Starts at 1.0 and multiplies in a factor for every attack bit in week that meets a
		// listed attribute in mCharaAttr, so factors stack. A LONG_RENG attack on a target with
		// LONG_RENG and BOSS gives 1.3*0.7 = 0.91; attack type 0 returns 1.0.
		float rate = 1;
		
		int attackBit;
		attackBit = (week & ATTR_LONG_RENG);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_LONG_RENG) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_BUILDING) >= 1){
				rate *= RAT_VAL_DOWN;
			}
			if((mCharaAttr & ATTR_BOSS) >= 1){
				rate *= RAT_VAL_DOWN;
			}
		}
		attackBit = (week & ATTR_RARGE);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_BUILDING) >= 1){
				rate *= RAT_VAL_DOWN;
			}
		}
		attackBit = (week & ATTR_SLASH);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_GOBU) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr& ATTR_SKL) >= 1){
				rate *= RAT_VAL_DOWN;
			}
			if((mCharaAttr & ATTR_BUILDING) >= 1){
				rate *= RAT_VAL_DOWN;
			}
			if((mCharaAttr & ATTR_RARGE) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_MAGIC_RENG) >= 1){
				rate *= RAT_VAL;
			}
			
		}
		attackBit = (week & ATTR_IMPUCT);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_SKL) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr& ATTR_SHIELD) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_SLASH) >= 1){
				rate *= RAT_VAL_DOWN;
			}
		}
		attackBit = (week & ATTR_MAGIC_RENG);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_SHIELD) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_BUILDING) >= 1){
				rate *= RAT_VAL_DOWN;
			}
		}
		attackBit = (week & ATTR_FLAME);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_SKL) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_SHIELD) >= 1){
				rate *= RAT_VAL;
			}
		}
		attackBit = (week & ATTR_FREEZE);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_WLF) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_SLASH) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_SKL) >= 1){
				rate *= RAT_VAL_DOWN;
			}
		}
		attackBit = (week & ATTR_WING);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_GOBU) >= 1){
				// WING against GOBU is the only pairing that uses 3.0.
				rate *= RAT_VAL_ST;
			}
			if((mCharaAttr & ATTR_IMPUCT) >= 1){
				rate *= RAT_VAL;
			}
		}
		attackBit = (week & ATTR_THUNDER);
		if(attackBit >= 1){
			if((mCharaAttr & ATTR_BOSS) >= 1){
				rate *= RAT_VAL;
			}
			if((mCharaAttr & ATTR_STRONG) >= 1){
				rate *= RAT_VAL;
			}
		}

		return rate;
	}
	//バーの情報の生成
	private void CheckbarCreate(){
		CheckbarCreate(false, false);
	}
	//バーの情報の生成
	private void  CheckbarCreate (bool noDamage, bool manPower){
		// The first call creates the HP bar; later calls only refresh it.
		if(barObj == null){
			createBar(noDamage, manPower);
		}else{
			updateBar(noDamage, manPower);
		}
	}
	
	//HPバーを作成する関数
	public void createBar(bool noDamage, bool manPower){


		// A character's bar flips below the sprite when its y is 390 or more, and other types flip
		// at 320; updateBar reuses the values set here.
		if(charaType == CHARATYPE.Chara){
			barChangeY = 390;
			mainusuBarY = 70;
		}else{
			barChangeY = 320;
			mainusuBarY = 35;
		}
		
		GameObject barPrefab;
		// An enemy gets the enemy bar, or the manpower bar when manPower is set; the player side
		// always uses the plain bar.
		if(getisEnemy()){
			if(manPower){
				barPrefab = (GameObject)Resources.Load("effect/bar_enemyManPower");
			}else{
				barPrefab = (GameObject)Resources.Load("effect/bar_enemy");
			}
			
		}else{
			barPrefab = (GameObject)Resources.Load("effect/bar");
		}

		GameObject bar = (GameObject)GameObject.Instantiate(barPrefab);
		///親子関係の樹立
		bar.transform.parent = this.gameObject.transform;
		//バーの座標設定
		Vector3 point2 = new Vector3(0, 40, 0);
		if(manPower){
			point2 = new Vector3(0, 28, 0);
		}
		point2.x += barX;
		point2.y += barY;
		
		// When the object sits at or above barChangeY, the bar goes below the sprite at
		// -mainusuBarY.
		if(this.gameObject.transform.localPosition.y >= barChangeY){
			point2.y = -mainusuBarY;
		}
		
		bar.transform.localPosition = point2;
		
		// The new bar is stored by kind and then filled by updateBar.
		if(manPower){
			barObjManPower = bar;
		}else{
			barObj = bar;
		}
		updateBar(noDamage, manPower);
	}
	
	/// <summary>
	/// Defaults used until createBar sets them by charaType.
	/// </summary>
	private int barChangeY   = 320;
	private int mainusuBarY   = 60;
			
	//HPバーの更新
	public void updateBar(bool noDamage, bool manPower){
	
		// Returns until the HP bar exists, even for a manpower update, so a manpower bar is only
		// refreshed after an HP bar has been made.
		if(barObj == null){
			return;
		}
		life hpBar = null;
		if(manPower){
			if(barObjManPower != null){
				hpBar = (life)barObjManPower.GetComponent(typeof (life));
			}else{
				hpBar = null;
				return;
			}
		}else{
			hpBar = (life)barObj.GetComponent(typeof (life));
		}
		
		if(manPower){
			AIMapEnemy AI = (AIMapEnemy)this.gameObject.GetComponent(typeof (AIMapEnemy));
			// Manpower is a float percentage; the HP branch uses integer math, so 150 life out of
			// 200 gives 75.
			hpBar.setPar(AI.getManPower()*100f/AI.getManPowerMax());
		}else{
			hpBar.setPar(i_life*100/getLifeMAX());
		}
		hpBar.time = powerupCheackTime_MAX;
		hpBar.statusType = get_now_status();
		if(get_now_status() == STATUS_STOP){
			hpBar.statusType = STATUS_ICE_DOWN;
		}
		
		hpBar.noDamege = noDamage;
		// The final statusType is 0 for a manpower bar and get_StatusIcon for an HP bar.
		if(manPower){
			hpBar.statusType = 0;
		}else{
			hpBar.statusType = get_StatusIcon();
		}
		
		// The height is rechecked on every refresh, so an object that crosses barChangeY moves its
		// bar between -mainusuBarY and 40 plus barY.
		if(this.gameObject.transform.localPosition.y >= barChangeY){
			if(manPower){
				barObjManPower.transform.localPosition = new Vector3(barObjManPower.transform.localPosition.x, -mainusuBarY, barObjManPower.transform.localPosition.z);	
			}else{
				barObj.transform.localPosition = new Vector3(barObj.transform.localPosition.x, -mainusuBarY, barObj.transform.localPosition.z);	
			}
		
		}else{
			float barYA = MAX_WALLHIT + barY;
			if(manPower){
				barObjManPower.transform.localPosition = new Vector3(barObjManPower.transform.localPosition.x, barYA, barObjManPower.transform.localPosition.z);	
			}else{
				barObj.transform.localPosition = new Vector3(barObj.transform.localPosition.x, barYA, barObj.transform.localPosition.z);	
			}
			
		}

	}
	
	//状態を見て表示アイコンをかえる
	public int get_StatusIcon(){
		// A negative status is reported as it is. With none, an attack rate above 1, a defence
		// multiplier below 1 or an additive attack rate above 1 reports STATUS_POWER_UP; otherwise
		// 0.
		int icon = 0;
		
		icon = get_now_status();
		//プラスの効果の確認
		if(icon == 0){
			
			bool castChange = false;
			if(get_attackChange_Rate() > 1.0){
				castChange = true;
			
			}else if(get_f_deffence_Change() < 1.0f){
				//盾
				castChange = true;
				
			}else if(get_f_deffence_Change_Add() < 1.0f){
				//ミラー
				castChange = true;
				
			}else if(get_f_attack_Change_Rate_Add() > 1.0f){	//mirror　AND　magic
				//magic
				castChange = true;
				
			}
			
			if(castChange){
				icon = STATUS_POWER_UP;
			}
			
		}
		return icon;
	}
	
	
	
	
	//死んだか死んでないかのチェック
	public void DeadOk (int attackType){
		// Called from Damage after a hit; does nothing while life is above zero.
		if(getLife() <= 0){	
			
			// The status is cleared before HimeSearch, which can restore this object and end the
			// death handling early.
			set_now_status(0);
			if(HimeSearch()){
				return;
			}
			
			Color setColorX = new Color (1.0f, 1.0f, 1.0f);
			this.setColor(setColorX);
			
			deadPointSave = Point;
			//味方城は除く
			if(charaType != CHARATYPE.Castle){

				// Castles play no sound here because the collapse in Update plays one. Enemy
				// sounds depend on type and on the BOSS or STRONG bits, and DEAD_HIME leaves the
				// name empty.
				string playSound = string.Empty;
				if(getisEnemy()){
					if(getdeadType() == DEAD_HIME){

					}else if(charaType == CHARATYPE.Castle || charaType == CHARATYPE.Trap){
						playSound = "sound_castle_down2";
					}else if(charaType == CHARATYPE.Building){
						playSound = "sound_BuilBreak";
					}else{
						if((mCharaAttr & ATTR_BOSS) >= 1){
							playSound = "sound_down2";
						}else if((mCharaAttr & ATTR_STRONG) >= 1){
							playSound = "sound_down2-2";
						}else{
							playSound = "sound_down2-1";
						}
					}
				}else if(getisEnemy() == false){
					playSound = "sound_down";
					if(charaType == CHARATYPE.Castle || charaType == CHARATYPE.Trap){
						playSound = "sound_castle_down";
					}
				}
				Library.soundPlay(playSound);
			}	
			
			
			//宝箱などの箱計算
			//罠の時はボックス作成しない	budcastも計算しない
			if(charaType != CHARATYPE.Trap){
				// Traps skip this step. An enemy death drops items and adds score; a player-side
				// death adds to the chicken counters.
				if(getisEnemy()){
					
					//敵を倒した時回復するボーナス
					float Bunus_rate = 1.0f;
					
					// For castles, the bonus is scored from four counters and then bucketed. Timer
					// 40 (+2), no chickens (+2), 150 enemy deaths (+1) and no castle damage (+1)
					// make 7, which becomes 3; totals of 2 or 3 become 2, and anything lower
					// becomes 1.
					if(charaType == CHARATYPE.Castle){
						//ボーナス計算
						if(charaStatics.GetBounusTimer() <= 45){
							Bunus_rate +=2;
						}else if(charaStatics.GetBounusTimer() <= 100){
							Bunus_rate ++;
						}
						
						if(charaStatics.GetBounusChicken() == 0){
							Bunus_rate +=2;
						}else if(charaStatics.GetBounusChicken() <= 7){
							Bunus_rate ++;
						}else if(charaStatics.GetBounusChicken() >= 60){
							Bunus_rate --;
						}
						
						if(charaStatics.GetBounusEnemyDead() >= 300){
							Bunus_rate +=2;
						}else if(charaStatics.GetBounusEnemyDead() >= 100){
							Bunus_rate ++;
						}
						
						if(charaStatics.GetBounusCastleDamage() == 0){
							Bunus_rate ++;
						}
						
						if(Bunus_rate >= 4){
							Bunus_rate = 3.0f;
						}else if(Bunus_rate >= 2){
							Bunus_rate = 2.0f;
						}else{
							Bunus_rate = 1.0f;
						}
						
					}
						dropCreate(Bunus_rate);
				
						// Score adds charaPoint plus 200 per clear level, times the bonus;
						// charaPoint 50 at clear level 1 with bonus 2 adds 500.
						StageData.setResultPoint(StageData.getResultPoint() + (this.charaPoint + StageData.getClearLv() * 200)*(int)Bunus_rate);
						charaStatics.AddBounusEnemyDead();
						
				}else{
					StageData.addChicken();
					
					charaStatics.AddBounusChicken();
				}
			}
			
			// Castles and traps change sides through changeCastle, and traps also get fresh life
			// there.
			if(charaType == CHARATYPE.Castle){
				changeCastle(this.gameObject.tag, true);
				
			}else if(charaType == CHARATYPE.Trap){
				changeCastle(this.gameObject.tag, false);
			}
			if(charaType == CHARATYPE.Building){
				// A destroyed building spawns six bursts at random offsets around its centre.
				for(int i = 0;i < 6;i++){
					Vector3 paricPoint = new Vector3(pointCenterX + Point.x + UnityEngine.Random.Range(32, -32), pointCenterY + Point.y + UnityEngine.Random.Range(32, -32), Point.z + UnityEngine.Random.Range(32, -32));
					charaStatics.createEffect("birst", paricPoint);
				}
			}
			//味方キャラも城崩壊のループ対処がいるだろ
			//城だったら全滅
			if(charaType == CHARATYPE.Castle){
				// Setting deadCastleFlag hands control to the collapse sequence in Update; all
				// characters are removed and unit creation stops.
				deadCastleFlag = true;
				//戦闘終了
				Niwatower.Set_BattleEnd(true);
				//色を白くする
				colorDamageRed = 0;
				colorDamageGreen = 0;
				colorOrderBlue = 0;
				//全キャラ除去
				if(getisEnemy()){
					charaStatics.deadCharacterAll (true);
				}else{
					//味方キャラはエフェクトを減らしておく
					charaStatics.deadCharacterAll (false);
				}
				//生成を開始しないようにしておく
				GameManager.Instance.setNoCreate();
			}else if(charaType != CHARATYPE.Chara){
				// Other non-character types change sprite at once, and those without ATTR_BUILDING
				// are destroyed.
				BuildingChange();

			}
		}
	}
	
	
	public void StageChanger(){
		
		// The three StageManager checks are tried in order and the first match sets the next flow;
		// the tag change below runs in every case.
		if(StageManager.isCreateNiwatoriObject(base.tag))
		{
			GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.GameOver);
		}else if (StageManager.isStageClearObject(myKey)) 
		{
			GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.StageResult);
		}else if (StageManager.isAreaClearObject(base.tag)) 
		{
			GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.AreaResult);
		}
		
		// A dead player castle becomes an enemy castle, and any other castle becomes the player's
		// with fresh life from getCastleFirstLife.
		if(this.gameObject.tag == "PlayerCastle"){
	    	//相手の城へ変える
	    	ChangeEnemyCastle();
	    	
	    }else{
	    	
	    	//自分の城へ変える
	    	ChangePlayerCastle();
		    }
	}
	
	//何かを落とさせる
	private void dropCreate(){
		dropCreate(1.0f);
	}
	//何かを落とさせる
	private void dropCreate(float Bunus_rate){
		GameObject boxObj = null;
		
		// The budget is the drop rate plus an eighth of it per clear level, times the bonus. Each
		// pass tries a treasure box (budget above a roll under 20000, cost 700), then gold (roll
		// under 600, cost 150), then a coin (roll under 150, cost 25).
		int dropBudget = (int)(getdropRate() * 1.0f + StageData.getClearLv() * getdropRate() / 8 )* (int)Bunus_rate;
		float boxSpeed = 5;
		bool soundPlay = false;
		Library.LogTrade("baseRate" + dropBudget);
		int i = 0;
		// After each pass the budget becomes seven eighths of itself minus 30. A budget of 800
		// passes the gold roll unless the box roll hits first, leaving 650 and then 650*7/8-30 =
		// 538. The loop ends at zero or after 15 passes.
		while(dropBudget >= 1){
			
			boxObj = null;
			
			int roll = UnityEngine.Random.Range(0, 20000);
			if(dropBudget > roll){
				Library.LogTrade("Cristal  rate" + roll);
				boxObj = StageManager.CreateBonusItem(StageManager.BonusType.TreasureBox);
				boxSpeed = 5;
				
				dropBudget -= 700;
			}
			
			if(boxObj == null){	
				roll = UnityEngine.Random.Range(0, 600);
				if(dropBudget > roll){
					Library.LogTrade("Kane  rate" + roll);
					boxObj = StageManager.CreateBonusItem(StageManager.BonusType.Gold);
					boxSpeed = 3;
					
					dropBudget -= 150;
					
				}
			}
			
			if(boxObj == null){	
				roll = UnityEngine.Random.Range(0, 150);
				if(dropBudget > roll){
					Library.LogTrade("Coin  rate" + roll);
					boxObj = StageManager.CreateBonusItem(StageManager.BonusType.Coin);
					boxSpeed = 1;
					
					dropBudget -= 25;
				}
			}
			
			if(boxObj != null){
				// Each item lands near the object's centre at a random offset, with a speed of 5,
				// 3 or 1 by kind.
				Vector3 cristalPoint = new Vector3(this.gameObject.transform.localPosition.x + pointCenterX + UnityEngine.Random.Range(16, -16), this.gameObject.transform.localPosition.y + pointCenterY + UnityEngine.Random.Range(16, -16), this.gameObject.transform.localPosition.z);
				boxObj.transform.localPosition = cristalPoint;
				BonusItem bonusItem = boxObj.GetComponent<BonusItem>();
				bonusItem.speed = boxSpeed;
				soundPlay = true;
			}	
			
			dropBudget = dropBudget * 7/8 - 30;
			if(dropBudget <= 0){
				break;
			}
			
			i++;
			
			if(i >= 15){
				break;
			}
		}
		// One sound plays for the whole drop.
		if(soundPlay){
			Library.soundPlay("sound_Item");
		}
		
	}
	
	//城を作った時の初期のライフ
	private int getCastleFirstLife(){
		
		// The Defense value counts as a percent of 2000 on top of 1500, so Defense 0 gives 1500.
		int def = GetBaseValue(StageManager.DomesticStatus.Defense);
		int BaseLife  = 2000;
		
		return 1500 + (BaseLife * def/100);	
	}
	
	//城を取得した時に色やタグ答を変える								castleなら城を変える
	private void changeCastle(string tag, bool castle){
		// Castles only change sides. Traps also get new life and a new BaseTable.RangeRate: full
		// 1500 when they were the enemy's, 500 of 1500 when they were the player's.
		if(castle){
		}else{
			if(getisEnemy()){
				i_lifeMax = 1500;
				i_life = 1500;
				BaseTable.RangeRate = 4.5f;
		
			
			}else{
				i_lifeMax = 1500;
				i_life = 500;
				BaseTable.RangeRate = 3.5f;
			}
		}
		
		// The side flips after the life change, so the branch above reads the old side.
		if(getisEnemy()){
			setisEnemy(false);
			
		}else{
			setisEnemy(true);
		}
		
	}
	
	//ノックバックの計算
	public void nockBackMainus(float moveSpeed){
		
		// 大体12でゼロになる計算値
		float step = f_nockBack_Max/12;
		// Each step is one twelfth of the starting knockback. The remaining distance drops by
		// moveSpeed per call, and at zero or below all three values reset.
		f_nockBack -= moveSpeed;
		
		f_nockBack_Value = step;
		
		
		if(f_nockBack <= 0){
			
			//ノックバックの値ゼロ
			f_nockBack = 0;
			f_nockBack_Max = 0;
			f_nockBack_Value = 0;
		}
	}
	
	//死ぬ時の暫定タイマー
	public void  deadTimeAdd (){
		// Both death timers advance together; deadTimeBirstInit restarts only the burst timer.
		deadTime += Time.deltaTime;
		deadTimeBirst += Time.deltaTime;
	}
	
	//死んだときのBirstイフェクトのタイマー
	public void  deadTimeBirstInit (){
		deadTimeBirst = 0;
	}
	//攻撃のための時間取得のためのタイマー　UNITSごとに違う数値で計算結果が風邪な僕吹くるのでそれを補正
	public void attackWaitAdd(){
		// Charge per frame is scaled by a random factor from 1.0 to 1.98, so units charge at
		// differing rates; it is capped at the maximum.
		f_attack_wait += Time.deltaTime * UnityEngine.Random.Range(CHARA_KIND, 100)/50;
		if(f_attack_wait >= get_f_attack_wait_Max()){
			
			f_attack_wait = get_f_attack_wait_Max();
		}
	}
	//攻撃の待機時間を最大に
	public void SetAttackWaitMax(){
		f_attack_wait =  get_f_attack_wait_Max();
	}
	
	//攻撃する前のやつ
	public void  attackStart (){
		// Nothing happens until the charge is full.
		if(f_attack_wait >= get_f_attack_wait_Max()){
			
			//回復の場合の特殊行動
			if(get_TargetType() == TARGET_RECOVERY){
				// A healer's target is looked up by ID; if it is at full life the attack is
				// skipped and the charge is kept.
				charaStatus chaStatus = charaStatics.getIdObject_charaStatusCastam(get_attack_TargetId());
				if(chaStatus.getLifeMAX() == chaStatus.getLife()){
					
					return;
				}
			}
			
			//タイマーはじめから
			f_attack_wait = 0;
			// Resets the clock that attackWait measures.
			attack_anime_wait_time = 0;
			animeBase.ChangeAnimeation (this.gameObject, ANIME_ATTACK, this);
				
			// While the attack plays, the mode moves to its waiting variant: MOVE_ATTACK to
			// MOVE_ATTACK_WAIT, and any stop-order mode to MOVE_STOP_ORDER_ATTACK_WAIT; other
			// modes are left alone.
			if(getmoveType() == MOVE_ATTACK){
				setmoveType(MOVE_ATTACK_WAIT);		//攻撃中のロック処理
				
			}else if(getMoveOrder()){
				setmoveType(MOVE_STOP_ORDER_ATTACK_WAIT);		//攻撃中のロック処理				向先の味方の位置で止まる
				
			}
			
		}
	}
	
	//攻撃をした後の処理 //特殊バナシはvirecalで処理しているので省略
	public int attackWait (){
		
		// Called each frame during an attack. shotEnd makes ATTACK_START fire once, and ATTACK_END
		// restores the normal animation and clears shotEnd for the next attack.
		attack_anime_wait_time += Time.deltaTime; 
		//弾発射
		if(shotEnd == false && attack_anime_wait_time >= ANIME_ATTACK_TIME/2){
			shotEnd = true;
			return ATTACK_START;
		//消える
	
		}else if(attack_anime_wait_time >= ANIME_ATTACK_TIME){ 
			//値初期化
			animeBase.ChangeAnimeation (this.gameObject, ANIME_NORMAL, this);
			shotEnd = false;
			return ATTACK_END;
		}
		return 0;
	}
	
	public AIMapEnemy get_o_AI_MapEnemy(){
		return o_AI_MapEnemy;
	}
	
	public MapRoute getchara_route(){
		// In MOVE_EXIT_TURN_RUTE the turn route is used unless its List is empty.
		if(getmoveType() == MOVE_EXIT_TURN_RUTE){
			if(chara_route_Turn.List.Length == 0){
				return chara_route;
			}else{
				return chara_route_Turn;
			}
		}
		return chara_route;
	}
	
	public void AttackExAction(charaBase charabase){
		Get_virtualClass().attackExAction(charabase, this);
	}
	
	
	
	//無理やりN滝私用
	public void set_i_ID(int id){
		i_ID = id;
	}
	
	
	
	public void setLife(int life){
		// No clamping here; callers cap life at getLifeMAX where needed, and zero or negative
		// values mark death.
		i_life = life;
	}
	
	///ノックバック関係もろもろ////
	//ノックバックを設定
	// setNockBack			後ろからのノックバック対策の関数を噛ります　値が大小両方あると大が優先
	//back				ノックバックの値	
	//angle				ノックバックの方向　現在は使用していない	一応残してる
	public void setNockBack(float back, float angle){
		setNockBack(back, angle, false);
	}
	//back				ノックバックの値	
	//angle				ノックバックの方向　現在は使用していない	一応残してる
	//Noanitibody	抗体を用いないかどうか　城などの対策でも利用
	public void setNockBack(float back, float angle, bool Noanitibody){	//Antibody 値が大きいと敵からは小さいと吹っ飛ぶ
		
		// A hit whose raw strength is below the resistance is ignored. Otherwise it is multiplied
		// by 4.5, reduced by the resistance unless Noanitibody is set, and scaled by strongWeek,
		// and it raises the resistance by a twelfth (a quarter with NockBack_Gard). From zero
		// resistance, back 2 gives 9 and resistance 0.75, so a following hit of 0.5 is ignored.
		if(f_nockBack_Antibody > back){
			return;
		}
		back *= 4.5f;
		float backb = (back - f_nockBack_Antibody);
		//secial　Noancitbodyがtrueならスピードが上がる	もしくはHPが少ないほど上がる。
		if(Noanitibody){
			backb = back;
		}
		//各属性ノックバック
		
		backb *= strongWeek;
		
		
		if(Noanitibody == false){
			//ノックバック通過の時　同時に重なったらテンセイとする　値がでかいのは小さいのに勝つ
			if(NockBack_Gard){
				f_nockBack_Antibody += back/4;
			}else{
				f_nockBack_Antibody += back/12;
			}
		}
		
		
		// A new knockback replaces any one in progress.
		f_nockBack = backb;
		
		f_nockAngle = angle;
		f_nockBack_Max = backb;
	}
	
	// 動き方の変更
	public void setmoveType(int type){
		
		// Switching to MOVE_POINT_ORDER drops the attack and stop orders; setCharamoveType writes
		// the mode without doing this.
		if(type == MOVE_POINT_ORDER){
			set_orderAttack(false);
			set_orderStop(false);
		}
		moveType = type;
	}
	
	//移動先の変更　	チャアらリサ移動時のターゲット位置を指定
	public void set_move_Target(Vector3 target){
		move_Target = target;
	}
	
	//動いてる間の移動先と攻撃先をハンドル　lockonされたとかの場合では飛ばない（トラップアイスや・プチバリケードは飛ぶ)
	public void set_move_Attack_TargetEnemy(Vector3 target){
		move_Attack_Target = target;
	}
	
	//移動目的の人の変更 プレイヤーが				attackorderか	move_STOPorderで声かけられたとき
	public void  set_attack_TargetId (int id){
		attack_TargetId = id;
	}
		
	///オーダー関係		手動で移動と攻撃対象を指定してその動きをするフラグはここ
	//攻撃オーダー
	public void set_orderAttack(bool flag){
		orderAttack = flag;
	}
	
	//移動しながら攻撃先のtargetから味方のID番号を貰う
	public void set_orderAttack_TargetId(int ID){
		orderAttack_TargetId = ID;
	}
	
	//移動オーダー
	public void set_orderStop(bool flag){
		orderStop = flag;
	}
	
	//オーダー時のストップポイント座標を決める				//ストップ,安全対策の帯状のランダム
	public void set_OrderStopPoint(Vector2 point){
		StopPoint = point;
		set_OrderStopPoint();
	}
	
	public void set_OrderStopPoint(){
		// The free stop point is jittered by up to a fifteenth of Niwatower.CellSize on each axis,
		// so units sent to one point spread out.
		float CELL_RANGE = Niwatower.CellSize/15;
		StopPointFree = new Vector2(StopPoint.x + UnityEngine.Random.Range(CELL_RANGE, -CELL_RANGE), StopPoint.y + UnityEngine.Random.Range(CELL_RANGE, -CELL_RANGE));
	}
	
	//移動目的の座標を指定
	public void set_OrderMovePoint(Vector2 point){
		MovePoint = point;
	}
	
	
	public void setWallHitMove(float angle){
		// Starts a 0.25 s bump that getwallHitMoveTime counts down as it is read.
		wallHitMoveTime = WALL_HIT_TIME_MAX;
		wallHitMoveAngle = angle;
	}
	//壁にあたったかどうか
	public void setwallMoving(bool flag){
		wallMoving = flag;
	}
	
	//max_mapCreation.csの近い順に並べるのに使用
	public void setsort_get_zPoint(float z){
		sort_get_zPoint = z;
	}
	//敵か味方かの設定
	public void setisEnemy(bool flag){
		isEnemy = flag;
	}
	   
	//プレビューに使うキャラのため移動や攻撃などしない
	public void setmbPreviewMode(bool flag){
		mbPreviewMode = flag;
	}
	
	//キャラの移動のスタイルをきめる
	public void setCharamoveType(int type){
		moveType = type;
	}
	
	//あらかじめ決定された動きスタイルに近づく
	public void setCharaMoveUniquePoint(Vector3 point){
		CharaMoveUniquePoint = point;
	}
	//フラグトルー　->　速度倍増　あらじめ決められたキャラ様のルートを使用する	ジエンバトル時
	public void setchara_moveUnique_RootFlag(bool flag){
		chara_moveUnique_RootFlag = flag;
	}
	
	public void set_moveRootOut(bool flag){
		moveRootOut = flag;
	}
	//MoveOrderTime　の時間を加算　orderで移動してるとき
	public void add_MoveOrderTime(){
		MoveOrderTime += Time.deltaTime;
	}
	//MoveOrderTime　の時間を初期化
	public void init_MoveOrderTime(){
		MoveOrderTime = 0;
	}
	
	public void set_MoveOrderTime(float time){
		MoveOrderTime = time;
	}
	
	public void set_Level(int lv){
		i_LV = lv;
	}
	public void set_i_attack_Change (int f_value){
		i_attack_Change = f_value;
	}
	public void set_f_attack_Change_Rate (float f_value){
		f_attack_Change_Rate = f_value;
	}
	public void set_f_deffence_Change (float f_value){
		f_deffence_Change = f_value;
	}
	public void set_f_attack_Change_Add (float f_value){
		f_attack_Change_Rate_Add = f_value;
	}
	public void set_f_deffence_Change_Add (float f_value){
		f_deffence_Change_Add = f_value;
	}
	public void set_f_speed_Change_Add (float f_value){
		f_speed_Change_Add = f_value;
		
	}
	
	/// <summary>
	/// Resets all three additive multipliers to 1.0 before starting the timer, so callers must set
	/// the multipliers after this call.
	/// </summary>
	public void set_f_Status_Change_AddTimer (float f_value){
		//一應の初期化
		set_f_attack_Change_Add(1.0f);
		set_f_deffence_Change_Add(1.0f);
		set_f_speed_Change_Add(1.0f);
		
		f_Status_Change_AddTimer = f_value;
	}
	
	
	
	public void Set_no_Target (bool flag){
		no_Target = flag;
	}
	
	public void set_wallHitNum(int setNUm){
		wallHitNum = setNUm;
	}
	
	//状態を変える
	public void set_now_status (int status){
		//建物は毒にかからない
		if(status == STATUS_POIZON && (mCharaAttr & ATTR_BUILDING) >= 1){
			return;
		}
		
		
		// Objects with ATTR_BUILDING ignore poison. Any other status, including 0, restarts
		// statusTime: STATUS_STOP runs 6.5 s on enemies and 3.25 s on the player side, and
		// everything else runs 10 s.
		now_status = status;
		if(status == STATUS_STOP){
			
			if(getisEnemy()){
				statusTime = MAX_STATUS_TIME_STOP;	//敵だったら長め
			}else{
				statusTime = MAX_STATUS_TIME_STOP/2;	
			}
		}else{
			statusTime = MAX_STATUS_TIME;
		}
	}
	
	//道を初期化
	public void set_RemoveRoot (){
		// The current route becomes the turn route and the mode becomes MOVE_EXIT_TURN_RUTE, which
		// getchara_route checks.
		setmoveType(MOVE_EXIT_TURN_RUTE);
		chara_route_Turn = chara_route;
		
		if(chara_route_Turn == null){
			chara_route_Turn = chara_route;
		}
	}
	public void set_colorOrderBlue ()
	{
		colorOrderBlue = 200;
	}
	
	public void set_BigChange(){
		BigChange = 0.5f;
		
	}
	
	//カルーセルとかの建物と会話する
	public void set_touchBuildeing(bool flag){
		// Turning the flag on requires an enemy non-character that is alive and in view; turning
		// it off has no conditions.
		if(flag){
			//味方キャラはフラグを立てない
			if(getisEnemy() == false){
				return;
			}
			
			//キャラは起動させない
			if(get_charaType() == CHARATYPE.Chara){
				return;
			}
			
			//離島に閉じ込められた状態の罠は起動を拒否
			if(getLife() <= 0){
				return;
			}
			
			if(!MapArea.Instance.isExistSightView(getPointScreen())){
				return;
			}
			touchBuildeing = true;
		}else{
			touchBuildeing = false;
		}
	}
	
	public void set_waitStopTimer(float val){
		waitStopTimer = val;
	}
	
	public void setnoTargetTimer(float Timer){
		noTargetTimer = Timer;
	}
	
	//idを返す
	public int get_i_ID(){
		// Returns the IDUser ID, which Update copies into i_ID each frame.
		return ID;		
	}
	
	//ライフを返す
	public int getLife(){
		return i_life;
	}
	//LIFEのMAX値
	public int getLifeMAX(){
		
		// The player side adds table life times the Defense percent, so 200 with Defense 50 gives
		// 300. The enemy side adds EnemyPowerUp's difference, so table life 200 becomes 160 at
		// clear level 0 and 220 at level 2.
		float lifeBonus = 0;
		if(i_lifeMax >= 1){
			return i_lifeMax;
		}
		
		if(!getisEnemy()){
			lifeBonus = (BaseTable.GetLife(get_LevelNature()) * GetBaseValue(StageManager.DomesticStatus.Defense) / 100);
			lifeBonus = PlayerPowerUp(lifeBonus);
		}else{
			lifeBonus = (int)EnemyPowerUp(BaseTable.GetLife(get_LevelNature())) - BaseTable.GetLife(get_LevelNature());
		}
			
		return (BaseTable.GetLife(get_LevelNature()) + (int)lifeBonus);
	}
	
	public int getdropRate(){
		// Adds a tenth of dropRate per clear level with integer division; dropRate 10 at level 3
		// gives 13, while dropRate 1 gains nothing until level 10.
		return dropRate + dropRate * StageData.getClearLv() /10;
	}
	
	public bool get_touchBuildeing(){
		return touchBuildeing;
	}
	/// <summary>
	/// Same rules as set_touchBuildeing except the view check.
	/// </summary>
	public bool get_touchBuildeingOk(){

		if(getisEnemy() == false){
			return false;
		}
		//キャラは起動できない
		if(get_charaType() == CHARATYPE.Chara){
			return false;
		}
			
		//離島に閉じ込められた場合起動できない
		if(getLife() <= 0){
			return false;
		}

		return true;
	}

	
	
	
	
	
	
	//ノックバックはいるかどうか	0がノックバック中以外　0以外がノックバック中
	public float getNockBack(){
		return f_nockBack;
	}
	//ノックバックの値を返す
	public float getNockBackVal(){
		// Returns one step; when the step covers what is left, it returns the remainder and ends
		// the knockback.
		if(f_nockBack_Value >= f_nockBack){
			f_nockBack_Value = f_nockBack;
			f_nockBack = 0;
		}
		return f_nockBack_Value;
	}
	//ノックバックの方向のやつ
	public float get_f_nockAngle(){
		return f_nockAngle;
	}
	//deadのタイプを返す
	public int getdeadType(){
		return deadType;
	}
	//deadのタイマーを返す
	public float getdeadTime(){
		return deadTime;
	}
	//deadのタイマーを爆発エフェクトのために返す
	public float getdeadTimeBirst(){
		return deadTimeBirst;
	}
	
	//今の行動スタイルを返す
	public int getmoveType(){
		return moveType;
	}
	
	public bool getMoveOrder(){
		if(getmoveType() == MOVE_STOP_ORDER || getmoveType() == MOVE_STOP_ORDER_ATTACK || getmoveType() == MOVE_STOP_ORDER_ATTACK_WAIT){
			return true;
		}
		return false;
	}
	//ターゲットが選好出来るか出来ないか
	public bool get_no_Target(){
		return no_Target;
	}
	//無敵の処理を返す
	public bool get_Invincibility(){
		return Invincibility;
	}
	//攻撃しない
	public bool get_No_Attack(){
		return No_Attack;
	}
	//目的地を返す
	public Vector3 get_move_Target(){
		return move_Target;
	}
	//move_Attack_TargetEnemyを返す
	public Vector3 get_move_Attack_Target(){
		return move_Attack_Target;
	}
	
	//attack指定の時、targetId
	public int get_attack_TargetId(){
		return attack_TargetId;
	}
	//オーダーで移動してるかどうかの返信
	public bool get_orderAttack(){
		return orderAttack;
	}
	//	orderAttackで移動中のidを返す
	public int get_orderAttack_TargetId(){
		return orderAttack_TargetId;
	}
	
	//移動命令で移動しているかどうかの返信
	public bool get_orderStop(){
		return orderStop;
	}
	
	public float get_pointShotX(){
		return pointShotX;
	}
	public float get_pointShotY(){
		return pointShotY;
	}
	
	//速度を返す
	public float get_move_speed(){
		
		// Example: base speed 3 halved by ice-down to 1.5, times an additive speed buff of 1.5 is
		// 2.25; a player Factory value of 40 adds 0.5, and ChipMoveDownVal 0.5 halves the total to
		// 1.375.
		float Speed = BaseTable.GetSpeed(get_Level());
		
		if(get_now_status() == STATUS_STOP){
			Speed = 0;
		}
		if(get_now_status() == STATUS_ICE_DOWN){
			Speed /= 2;
		}
		
		if(get_f_speed_Change_Add() > 1.0f){
			Speed *= get_f_speed_Change_Add();
		}
		
		if(getisEnemy() == false){
			
			Speed += GetBaseValue(StageManager.DomesticStatus.Factory)/80f;
		}
		
		Speed *= ChipMoveDownVal;
		
		return Speed;
	}
	//ターゲットを捕らえる範囲
	public float get_Watch_Range (){
		
		// A range under 175 is raised to 175, or to 275 while a red damage tint shows; longer
		// ranges pass through unchanged.
		float range = BaseTable.GetRange(get_Level());
		
		if(range < 175){
			if(colorDamageRed > 0){
				return 275;
			}
			return 175;
		}else{
			return range;
		}
	}
	
	//それ以上近づいたら攻撃を開始するという		CHARABASEを使わない
	public float get_attack_Range (){
	
		return BaseTable.GetRange(get_Level());
	}
	
	//攻撃するまでの時間　だんだんと加算　あらかじめセットしてる値以上で攻撃
	public float get_f_attack_wait_Max (){
		// The wait is floored at 0.3 s however negative the change is.
		float waitMax = f_attack_wait_Max + f_attack_wait_Max_Change;
		
		if(waitMax <= 0.3f){
			waitMax = 0.3f;
		}
		
		return waitMax;
	}
	
	public void set_f_attack_wait_Max_Change(float f_value){
		f_attack_wait_Max_Change = f_value;
	}
	
	//攻撃範囲の最小値を返す
	public float get_attack_Range_Min (){
		
		//Flag
		if(Min_Range_Flag){
			// With Min_Range_Flag set, the minimum range is two thirds of the attack range, so 300
			// gives 200.
			return BaseTable.GetRange(get_Level())/3f * 2f;
		}else{
			return 0;
		}
	}
	
	
	
	//Virtualに値を取得して	仮想関数を使用してパッシブ計算
	private charaVirtual Get_virtualClass(){
		return virtualClass;
	}
	
	//AI設定時、なおかつ強化値が１以上ならパワーを上げる　			通常敵ならlv 1アップ」
	//BOUNSE強化
	private float EnemyPowerUp(float powerValue){
		// Scales by 0.8 plus 0.15 per clear level, so level 0 gives 80% and level 2 gives 110%.
		int bunusLV = StageData.getClearLv();
		float powerUpAdd = -0.2f; 
		
		if(mSetting != null && mSetting.get_Difficulty(StageManager.Instance.StageIndex) >= 4){
			
		}
		return powerValue + (powerValue *(powerUpAdd + (float)bunusLV * 0.15f));
	}
	//城の値でプレイヤーパワーアップ
	private float PlayerPowerUp(float powerValue){
		return (powerValue*1);
	
	}
	
	//
	//ゲッター
	//
	
	public int get_attack(int Attr){
		// The steps run in order: table attack, then the side bonus (Training percent or
		// EnemyPowerUp), the charaVirtual weak factor for Attr, two thirds under ice-down, both
		// rate multipliers, and finally the flat i_attack_Change. For example, 100 with Training
		// 20 gives 120, and with rates 1.5 and 1 and a change of 5 the result is 185.
		int attack = BaseTable.GetAttack(get_LevelNature());
		
		if(getisEnemy() == false){
			attack += attack * GetBaseValue(StageManager.DomesticStatus.Traning)/100;
			attack = (int)PlayerPowerUp(attack);
		}else{
			attack = (int)EnemyPowerUp(attack);
		}

		charaStatus cc = (charaStatus)this.gameObject.GetComponent(typeof (charaStatus));
		//弱点属性値取得
		
		attack = (int)(attack*Get_virtualClass().getAttackWeak(cc, Attr));
		
		//状態変化
		if(get_now_status() == STATUS_ICE_DOWN){
			attack = attack*2/3;
		}
		
		return (int)((float)attack*get_attackChange_Rate() * get_f_attack_Change_Rate_Add()) + get_attackChange();
	}
	public int get_attackChange(){
		return i_attack_Change;
	}
	public float get_attackChange_Rate(){
		return f_attack_Change_Rate;
	}
	public float get_f_attack_Change_Rate_Add(){
		return f_attack_Change_Rate_Add;
	}
	public float get_f_deffence_Change_Add(){
		return f_deffence_Change_Add;
	}
	public float get_f_speed_Change_Add(){
		return f_speed_Change_Add;
	}
	
	public float get_f_Status_Change_AddTimer(){
		return f_Status_Change_AddTimer;
	}
	
	public float get_f_deffence_Change(){
		return f_deffence_Change;
	}
	public float get_attack_Large(){
		int largeBonus = 0;
		// The Large bonus applies only when the table's LVUP_TYPE is Large.
		if(BaseTable.LVUP_TYPE == StatusTable.StatusType.Large){
			largeBonus = BaseTable.GetValue(StatusTable.StatusType.Large, get_Level());
		}
		return attack_Large + largeBonus;
	}
	public float get_attack_Blow(){
		
		return BaseTable.GetBlow(get_Level());
	}
	public string get_charaName(){
		return s_name;
	}


	public int  get_attackBad(){
		return Get_virtualClass().getAttackBadStatus();
	}
	
	public StatusBox get_SpecalAttack(){
		return Get_virtualClass().getCreateSpecial(this);
	}
	
	public string get_s_ShotName(){
		return s_ShotName;
	}
	
	public Vector3 get_shotEffectBig(){
		return shotEffectBig;
	}
	
	
	public float get_f_chara_Width(){
		// Every call resets the width to 20.0 before returning it.
		f_chara_Width = 20.0f;
		return f_chara_Width;
	}
	
	public GameObject get_armObj(){
		return armObj;
	}
	public GameObject get_weponObj(){
		return weponObj;
	}
	
	public GameObject  get_barObj (){
		return barObj;
	}
	
	//バンプ処理で変更された移動時間を取得
	public float getWallHitMoveAngle(){
		return wallHitMoveAngle;
	}

	//バンプ処理で変更された移動時間を取得
	public float getwallHitMoveTime(){
		
		// Each read subtracts the frame time, so it should be read once per frame.
		if(wallHitMoveTime > 0){
			wallHitMoveTime -= Time.deltaTime;
			return wallHitMoveTime;
		}else{
			return 0;
		}
	}
	//バンプ処理の動きだと知らせる	移動速度DOWN
	public bool getwallMoving(){
		return wallMoving;
	}
	

	//ポジションのYを上げて前じゃない後ろにに出すためのもの
	public float getsort_yPoint(){
		return sort_yPoint;
	}
	//上下のdepth比較用
	public float getsort_get_zPoint(){
		return sort_get_zPoint;
	}
	//敵か味方かの判定を行う
	public bool getisEnemy(){
		return isEnemy;
	}
	//ポジションを返す
	public Vector3 getPoint(){
		return Point;
	}
	//ポジションを返す
	public Vector3 getPointScreen(){
		return Point;
	}
	
	
	//時間
	public float getnoTargetTimer(){
		return noTargetTimer;
	}
	
	public bool getNoDamageFloor(){
		
		// An invincible object always reports true.
		if(Invincibility){
			return true;
		}
		return NoDamageFloor;
	}
	//敵がプレイヤーを見つける時間
	public float getWaitSearch(){
		return WaitSearch;
	}
	

	//プレビューのモードならかのフラグを返す
	public bool getmbPreviewMode(){
		return mbPreviewMode;
	}
	
	//あらかじめ決定された動きスタイルに近づく
	public Vector3 getCharaMoveUniquePoint(){
		return CharaMoveUniquePoint;
	}
	//フラグトルー　->　速度倍増　あらじめ決められたキャラ様のルートを使用する	ジエンバトル時
	public bool getchara_moveUnique_RootFlag(){
		return chara_moveUnique_RootFlag;
	}

	
	//オーダーの座標を返す
	public Vector2 get_OrderStopPoint(){
		return StopPoint;
	}
	//オーダーの不特定場座標を返す
	public Vector2 get_OrderStopPointFree(){
		return StopPointFree;
	}
	
	//オーダー移動の座標を返す
	public Vector2 get_OrderMovePoint(){
		return MovePoint;
	}
	
	//velocityから離れるかどうか  大体はいいが例もあるかも
	public bool get_moveRootOut(){
		return moveRootOut;
	}
	//orderで移動してるときの移動し終わるまでの時間を返す
	public float get_MoveOrderTime(){
		return MoveOrderTime;
	}
	
	public int get_Level(){
		// Capped at 9 for table lookups; get_LevelNature returns i_LV unchanged.
		if(i_LV >= 10){
			return 9;
		}
		return i_LV;
	}
	
	public int get_LevelNature(){
		return i_LV;
	}
	
	public float get_waitStopTimer(){
		return waitStopTimer;
	}
	
	
	//キャラクターの能力を返す
	public int get_mCharaAttr(){
		return mCharaAttr;
	}
	//攻撃してからの休むパターン
	public int get_m_WaitPaturn(){
		return m_WaitPaturn;
	}
	public int get_mCharaPriorityAttr(){
		return mCharaPriorityAttr;
	}
	
	//キャラ生産の必要時間	Generatorによって各LVで変化
	public float get_f_CreateDelay(){
		// The player side subtracts the Factory value directly in seconds, floored at 0.01 s;
		// CheckIsEnemy runs first, so the result is right even before Start.
		float delay = f_CreateDelay;
		CheckIsEnemy();
		if(getisEnemy() == false){
			delay -= GetBaseValue(StageManager.DomesticStatus.Factory);
		}
		
		if(delay <= 0.01f){
			delay = 0.01f;
		}
		return delay;
	}
	public CHARATYPE get_charaType(){
		return charaType;
	}
	
	
	//生成BIRSTイフェクト表示しようとしてるかRTW
	public bool get_is_elase(){
		return is_elase;
	}
	public bool get_is_elaseFirst(){
		return is_elaseFirst;
	}
	

	public int get_wallHitNum(){
		
		return wallHitNum;

	}
	
	public int get_now_status (){
		return now_status;
	}
	public float get_statusTime (bool decreases){
		// Reading with true subtracts the frame time first; Update does this once per frame.
		if(decreases){
			statusTime -= Time.deltaTime;
		}
		return statusTime;
	}
	
	public int get_TargetType (){
		return TargetType;
	}

	public StatusBox createSpecialEffect()
	{
		return virtualClass.getCreateSpecial(this);
	}

	//自分の城へ変える
	private void ChangePlayerCastle(){
		// Switches the MapObject category to PlayerBase when that component exists, then resets
		// life from getCastleFirstLife.
		this.gameObject.tag = "PlayerCastle";
		
		MapObject script = this.GetComponent<MapObject>();							
		if(script){
			script.myCategory = IDUser.IDCategory.PlayerBase;
		}
		
		i_lifeMax = getCastleFirstLife();
		i_life = getLifeMAX();
		
	}
	
	//復帰後の行動
	public void ChangeContinueCastle()
	{
		///敵の城を取ってたらK
		if(getisEnemy())
		{
			// Only an enemy-held castle is returned: changeCastle flips the side,
			// ChangePlayerCastle resets tag and life, and BuildingChange plus the sprite calls
			// reset the art.
			changeCastle(this.gameObject.tag, true);
			
			ChangePlayerCastle ();
			
			//ボロ家の変更情報
			BuildingChange ();
			
			tk2dAnimatedSprite sprite = (tk2dAnimatedSprite)this.gameObject.GetComponent(typeof (tk2dAnimatedSprite));

			sprite.spriteId = sprite.GetSpriteIdByName("Castle0");
			sprite.clipId = sprite.GetClipIdByName("Castle");
			
		}
	}

	//相手の城へ変える
	private void ChangeEnemyCastle(){
		this.gameObject.tag = "EnemyCastle";
	}
	
	//Buildingの時の破壊されたときの変化			２段階のやつ
	private void BuildingChange(){
		
		// Characters are left alone and other types without ATTR_BUILDING are destroyed. The rest
		// swap clip and sprite by type, side or current sprite name, fall back to the gareki clip,
		// and then play.
		if(charaType == CHARATYPE.Chara){
			return;
			
		}

		if((mCharaAttr & ATTR_BUILDING) <= 0){
			Destroy(this.gameObject);
			return;
		}
		
		tk2dAnimatedSprite sprite = (tk2dAnimatedSprite)this.gameObject.GetComponent(typeof (tk2dAnimatedSprite));
		
		//攻撃城対策
		if(get_charaType() == CHARATYPE.Castle && getisEnemy()){
			sprite.clipId = sprite.GetClipIdByName("gareki");

		}else if(get_charaType() == CHARATYPE.Castle  && getisEnemy() == false){
			sprite.clipId = sprite.GetClipIdByName("Castle");
			sprite.spriteId = sprite.GetSpriteIdByName("Castle0");
			
		}else if(get_charaType() == CHARATYPE.Building){
			sprite.clipId = sprite.GetClipIdByName("gareki");

		}else if(sprite.spriteId == sprite.GetSpriteIdByName("CastalEnemy0")){
			
			sprite.clipId = sprite.GetClipIdByName("Castle");
			
			sprite.spriteId = sprite.GetSpriteIdByName("Castle0");
		
		}else if(sprite.spriteId == sprite.GetSpriteIdByName("CastleEnemy1")){
			
			sprite.clipId = sprite.GetClipIdByName("Castle");
			
			sprite.spriteId = sprite.GetSpriteIdByName("Castle0");
			
		}else if(sprite.spriteId == sprite.GetSpriteIdByName("Castle0")){
			
			sprite.clipId = sprite.GetClipIdByName("CastalEnemy1");
			
			sprite.spriteId = sprite.GetSpriteIdByName("CastleEnemy2");
			
		}else if(sprite.spriteId == sprite.GetSpriteIdByName("Tower1")){
			sprite.clipId = sprite.GetClipIdByName("tou");
			
			sprite.spriteId = sprite.GetSpriteIdByName("Tower0");
			
		}else if(sprite.spriteId == sprite.GetSpriteIdByName("Tower0")){
			sprite.clipId = sprite.GetClipIdByName("Tou_Enemy");
			
			sprite.spriteId = sprite.GetSpriteIdByName("Tower1");
		}else{
			
			sprite.clipId = sprite.GetClipIdByName("gareki");

		}
		
		sprite.Play();
		
	}
	
	//大きさの変更を扱う
	private void BigChangeMove(){
	}
	
	
	//移動の種類に応じて色を変化
	private void colorMoveTypeChange(){
		// Status colours win over damage tints: stop is grey, ice-down blue and poison magenta.
		// Only when none of these is active do the tints decay through DamageColor.
		Color setColor = new Color (1.0f, 1.0f, 1.0f);
		//アイス
		if(get_now_status() == STATUS_STOP){
			setColor = new Color (0.45f, 0.45f, 0.45f);
			this.setColor(setColor);
			
			return;
		}
			
		if(get_now_status() == STATUS_ICE_DOWN){
			setColor = new Color (0.45f, 0.45f, 1.0f);
			this.setColor(setColor);
			
			
		}else if(get_now_status() == STATUS_POIZON){
			setColor = new Color (1.0f, 0.45f, 1.0f);
			this.setColor(setColor);
			
		//ダメージ
		}else if(colorDamageRed >= 1 || colorDamageGreen >= 1 || colorOrderBlue >= 1){
			DamageColor();
		}
		
	}
	
	private int GetBaseValue(StageManager.DomesticStatus type)
	{
		// Caches the StageManager setting and base table on the first call, then returns the table
		// value at the domestic level for type.
		if(mSetting == null)
		{
			mSetting = StageManager.Instance.Setting;
		}
		
		if(mBaseTable == null)
		{
			mBaseTable = StageManager.Instance.BaseTable;
		}
		
		int lv = mSetting.GetDomesticLevels(type);
		return mBaseTable.GetValue(type, (StatusTable.BaseIndex)lv);
	}
	
	
	private bool HimeSearch(){

		
		// Only characters can be restored. Within 200 units, the first living neighbour with
		// ATTR_HIME returns this object to full life with a heal effect and takes
		// BaseTable.i_CreateCost*4 damage; the scan stops at the first null entry.
		if(get_charaType() == CHARATYPE.Chara){
			bool enemy = getisEnemy();
			float searchRange = 200;
			Vector3 targetPoint = this.gameObject.transform.localPosition;
			
			charaStatus[] cCharastatus = charaStatics.nearObjLarge(enemy, targetPoint, get_i_ID(), searchRange, false, false, true);
			foreach(charaStatus cc in cCharastatus){
				//もうないこーど
				if(cc == null){
					break;
				}	
				
				int hime = (cc.get_mCharaAttr() & ATTR_HIME);
				if(hime >= 1 && cc.getLife() >= 1){
					//蘇生時のダメージ処理
					Damage(-getLifeMAX(), 0, 0);
					setLife(this.getLifeMAX());
					charaStatics.createEffect("kaihukuEf", getPoint());
					cc.Damage(this.BaseTable.i_CreateCost * 4, 0, 0);
					return true;
				}
			}
		}
		return false;
	}
	

	private void setshack(float val){
		shack = val;
	}
}
