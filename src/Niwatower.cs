/*
 * Holds game-wide constants and static state shared across scenes: stage and cell sizes,
 * draw-depth values, sound and file names, tag and UI object names, creation counters for enemies
 * and shots, pre-battle selections and battle-result totals. Every member is static or const, so
 * values last for the whole run until something resets them. The creation counters follow one
 * pattern: get_*CreateOk reserves a slot, decreases_* releases it and init_* zeroes it. The debug
 * heading helpers find a named text object once, cache it, and rewrite its text only when it
 * changes.
 */
using UnityEngine;
public class Niwatower : MonoBehaviour
{
	//固定値定数
	//--------------------------
	//効果音の数
	public const int SOUND_MAX = 3;
	//mCharaAttrのビット（charaStatus.ATTR_*の上）
	public enum TARGET { Bonus = 1 << 17, Giant = 1 << 18, NotStop = 1 << 19 }
	
	/// <summary>
	/// Cache for the debug heading object. SetTextMidashi fills it by name lookup while it is null.
	/// Unity's null check also reports a destroyed object as null, which triggers a fresh lookup.
	/// </summary>
	public static UnityEngine.GameObject DebugMidashText;
	
	/// <summary>
	/// Depth values ordered from map chips (0) and map objects (-0.1) through UI (-300) and objects
	/// (-600.1) to effects (-620.1).
	/// </summary>
	public static float PRI_MAPCHIP    {get{return    +0f;}}
	public static float PRI_MAPOBJECT  {get{return  -0.1f;}}
	public static float PRI_UI         {get{return -300f;}}
	public static float PRI_EFFECT     {get{return -620.1f;}}
	public static float PRI_OBJECT     {get{return -600.1f;}}
	
	public const int   BaseManpowerFirstMax	= 70;	//初期マン惑星
	public const int   BaseManpower			= 6;	//基本マン惑星
	public const int   AddManpower			= 1;	//増分
	public const float ManpowerTurnTime 	= 5f;	//何秒毎に増やすか
	public const int   ManPowerMax			= 9999;	//最大値
	public const int   Cristal2Money        = 450;   //１マナいくらか
	
	public const float CameraScaleMax = 1f;		//大きさ最大
	public const float CameraScaleMin = 0.6f;	//大きさ最小

	public const int	DefSoldierNum	= 6;	//初期兵士数
	
	public const int MaxLevelNiwatori = 9;				//	二ワトリの最大レベル
	public const int MaxLevelEnemy = 9;
	public const int MaxLevelDomestic = 9;
	
	// マップチップ関係
	public const int ENEMY_MAX_NUM = 100;
	public const int SHOT_MAX_NUM = 20;
	
	/// <summary>
	/// Live counts behind the creation gates below; they are private, so only the get_*,
	/// decreases_* and init_* methods change them.
	/// </summary>
	private static int enemy_Num = 0;
	private static int shot_Num = 0;
	
	public static Color UI_ROUTE_COLOR = Color.gray;		//ルート表示の色

	
	/// <summary>
	/// The single shared tutorial-state object. Tutorial's step getter and setter read and write
	/// this instance, not whichever instance they are called on.
	/// </summary>
	public static Tutorial tutoClass = new Tutorial();
	//--------------------------
	
	//　効果音名を定数化　めったに変更しない
	public const string SOUND_SELECT = "sound_sel";
	public const string SOUND_OK   = "sound_ok";
	public const string SOUND_DOWN = "sound_down";
	public const string SOUND_DOWN2 = "sound_down2";
	public const string SOUND_CASTLE_DOWN = "sound_castle_down";
	public const string SOUND_CASTLE_DOWN2 = "sound_castle_down2";
	public const string SOUND_CANCELL = "sound_cancell";
	public const string SOUND_BUILBREAK = "sound_BuilBreak";
	public const string SOUND_ITEM = "sound_Item";
	public const string SOUND_CREATE = "sound_create";
	public const string SOUND_DOWN2_1 = "sound_down2-1";
	public const string SOUND_DOWN2_2 = "sound_down2-2";
	public const string SOUND_VICTORY = "sound_victory";
	public const string SOUND_ORDER = "sound_sel";
	public const string SOUND_BIRST = "sound_Birst";
		
	// ファイル名を定数化
	public const string FILENAME_MAP = "UserMap";		//	マップチップ情報

	public const string FILENAME_USERDATA = "UserSave";	//	ユーザーデータ

	// タグを定数化
	public const string TAG_DIRECTER = "Directer";
	public const string TAG_CHIPMANAGER = "ChipManager";
	public const string TAG_ONCHIPMANAGER = "OnChipManager";
	public const string TAG_UI = "UIWindow";
	
	// ファブで紐付けた　UI制御用の名前
	public const string UI_CLOSEBUTTON   = "CloseButton";
	public const string UI_TWITTERBUTTON = "Twitter";
	public const string UI_FACEBOOKBUTTON = "Facebook";
	public const string UI_HOMEBUTTON = "Home";
	
	// ステージサイズ
	public static Vector2 StageMaxSize //フィールド幅
	{
		get
		{
			// Stage extent in units; with the 64-unit cell this gives 312 cells across and 15
			// down.
			return new Vector2(20000.0f, 960.0f);
		}
	}
	public static uint StageMaxCellWidth  //セルでの幅
	{
		get
		{
			// This is float division followed by truncation: 20000 / 64 = 312.5, and the cast to
			// uint gives 312, so a partial last column is dropped.
			return (uint)(StageMaxSize.x / Niwatower.CellSize);
		}
	}
	public static uint StageMaxCellHeight //セルでの高さ
	{
		get
		{
			// 960 / 64 = 15 exactly, so no cell is lost vertically.
			return (uint)(StageMaxSize.y / Niwatower.CellSize);
		}
	}
	// スクリーンサイズ
	public static float ScreenWidth // 幅
	{
		// Resolution configured on the tk2d camera, which needs tk2dCamera.inst to exist.
		// PixelWidth and PixelHeight instead ask the main camera for its screen size.
		get { return tk2dCamera.inst.resolution.x; }
	}
	public static float ScreenHeight // 高さ
	{
		get { return tk2dCamera.inst.resolution.y; }
	}
	// ピクセルサイズ
	public static float PixelWidth // 幅
	{
		get { return Camera.mainCamera.GetScreenWidth(); }
	}
	public static float PixelHeight // 高さ
	{
		get { return Camera.mainCamera.GetScreenHeight(); }
	}
	
	public static uint CellSize
	{
		get { return 64; }
	}
	
	public static float MapChipSize
	{
		get { return 64; }
	}
	
	public static float TouchSafeLeft //安全度(画面左フリック入った)
	{
		get { return 80.0f; }
	}
	
	public static float PriMapChip
	{
		get { return 0.0f; }
	}
	
	public static float PriMapObject
	{
		get { return -1.0f; }
	}

	public static string EditToolObjectName
	{
		get { return "EditTool"; }
	}

	public static string DebugMidashiTextObjectName
	{
		get { return "debug_Midashi"; }
	}
	
	public static string DebugMidashiDefaultString
	{
		get
		{
			// Built on each read from the current display resolution, so the default heading shows
			// the resolution at the moment ResetTextMidashi runs.
			return "DebugMenu" + UnityEngine.Screen.currentResolution.width + "," + UnityEngine.Screen.currentResolution.height + "\n" +
					"[1]Console" + " [TAB]SortcutList";
		}
	}
	
	public static void SetTextMidashi(string text)
	{
		if (DebugMidashText == null)
		{
			DebugMidashText = GameObject.Find(DebugMidashiTextObjectName);
		}
		
		GameObject obj = DebugMidashText;
		if (obj)
		{
			tk2dTextMesh tm = obj.GetComponent<tk2dTextMesh>();
			// Identical text is skipped to avoid a Commit, which rebuilds the tk2d mesh. A missing
			// object or a missing text mesh makes the call do nothing.
			if( tm && tm.text != text )
			{
				tm.text = text;
				tm.Commit();
			}
		}
	}
	public static void ResetTextMidashi()
	{
		SetTextMidashi(DebugMidashiDefaultString);
	}

	public static int   i_soundNum = 0;
	
	/// <summary>
	/// Passing true raises the count of playing sounds and passing false lowers it; SoundOK reads
	/// the same counter.
	/// </summary>
	public static void SoundNumChange( bool addNum )
	{
		if( addNum ){
			i_soundNum++;
		}else{
			i_soundNum--;
		}
	}
	/// <summary>
	/// Returns true while fewer than SOUND_MAX (3) are counted: at 2 it returns true, at 3 it
	/// returns false.
	/// </summary>
	public static bool SoundOK()
	{
		if( i_soundNum < SOUND_MAX ){
			return true;
		}else{
			return false;
		}
	}
	/// <summary>
	/// A true result also increments enemy_Num, reserving a slot, so each true result should be
	/// matched by a later decreases_EnemyCreate. A false result changes nothing.
	/// </summary>
	public static bool get_EnemyCreateOk()
	{
		if( enemy_Num > ENEMY_MAX_NUM ){
			return false;
		}else{
			enemy_Num++;
			return true;
		}
	}
	public static void decreases_EnemyCreate()
	{
		enemy_Num--;
	}
	/// <summary>
	/// Zeroes the count outright, discarding any outstanding reservations.
	/// </summary>
	public static void init_EnemyCreate()
	{
		enemy_Num = 0;
	}
	//魔法
	public static bool get_ShotCreateOk()
	{
		// Same reserve-on-true pattern as the enemy gate, with SHOT_MAX_NUM as the limit.
		if( shot_Num > SHOT_MAX_NUM ){
			return false;
		}else{
			shot_Num++;
			return true;
		}
	}
	public static void decreases_ShotCreate()
	{
		shot_Num--;
	}
	public static void init_ShotCreate()
	{
		shot_Num = 0;
	}
	////////////////////////////////////////////////////////////
	///////////////////////バトル開始前/////////////////////////
	////////////////////////////////////////////////////////////
	public static int[] nowSelect_Create_chara = new int[2]; //UI上で選択したキャラを行動キャラに入れるための変数
    public static int nowSelect_Root = 0;			//これを見ることでキャラをだす状態か、移動状態かが分かる
	/// <summary>
	/// Null until assigned from outside this class.
	/// </summary>
	public static MapRoute[] EnemyRoute = null;		//エネミーが出るルート候補
	public static int Farm_Num = 0;					//畑カウント
	public static int Smith_Num = 0;				//鍛冶屋カウント
	public static int Traning_Num = 0;
	
	public static Color Player_Base_Color = new Color(255f/255f,255f/255f,255f/255f);		//Player色
	/// <summary>
	/// The player colour is plain white. The enemy colour lowers only the green channel, to 155/255
	/// ≈ 0.61, giving a magenta tint.
	/// </summary>
	public static Color Enemy_Base_Color = new Color(255f/255f,155f/255f,255f/255f);		//Enemey色
	
	public static bool isNowFirstClear = false;		//最初にクリアかどうか
	public static int SelectNowStage = 0;		//今選んでるステージ　0,1,2
	
	////////////////////////////////////////////////////////////
	///////////////////////バトル開始前/////////////////////////
	////////////////////////////////////////////////////////////
	
	////////////////////////////////////////////////////////////
	///////////////////////バトル結果/////////////////////////
	////////////////////////////////////////////////////////////
	private static int Result_ConglaCristal = 0;				//何個マナいくら貰えたか
	private static int Result_ConglaCristal_Now = 0;			//累計数
	private static int Result_Cristal = 0;					//何個マナ貰えたか
	private static int Result_Cristal_Now = 0;				//累計数
	private static int Result_Gold = 0;						//何個ゴールド貰えたか
	private static int Result_Gold_Now = 0;					//累計数
	private static bool BattleEnd = false;					//バトル終わってるかどうか
	
	/// <summary>
	/// Plain accessors over static fields, so results written after a battle stay readable after a
	/// scene change until they are overwritten.
	/// </summary>
	public static int Get_Result_ConglaCristal() {return Result_ConglaCristal;}
	public static int Get_Result_ConglaCristal_Now(){return Result_ConglaCristal_Now;}
	public static int Get_Result_Cristal() {return Result_Cristal;}
	public static int Get_Result_Cristal_Now(){return Result_Cristal_Now;}
	public static int Get_Result_Gold() {return Result_Gold;}
	public static int Get_Result_Gold_Now(){return Result_Gold_Now;}
	public static bool Get_BattleEnd() {return BattleEnd;}
	
	public static void Set_Result_ConglaCristal(int val) {Result_ConglaCristal = val;}
	public static void Set_Result_ConglaCristal_Now(int val) {Result_ConglaCristal_Now = val;}
	public static void Set_Result_Cristal(int val) {Result_Cristal = val;}
	public static void Set_Result_Cristal_Now(int val) {Result_Cristal_Now = val;}
	public static void Set_Result_Gold(int val) {Result_Gold = val;}
	public static void Set_Result_Gold_Now(int val) {Result_Gold_Now = val;}
	public static void Set_BattleEnd(bool val) {BattleEnd = val;}
	////////////////////////////////////////////////////////////
	///////////////////////バトル結果/////////////////////////
	////////////////////////////////////////////////////////////
}
