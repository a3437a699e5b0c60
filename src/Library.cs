/*
 * Static helpers shared by the game: reading a press from the mouse or the first touch, sending
 * debug text to the on-screen console, spawning sound-effect and BGM prefabs loaded from
 * Resources, pausing or resuming tk2d sprite animation, and opening web pages or share links.
 * BgmPlay keeps the last requested track name in a static field, so a repeated request for the
 * same track leaves the playing object alone. The share helpers build an escaped URL and pass it
 * to openWebSite, which uses an Android intent on Android and Application.OpenURL elsewhere.
 */
using UnityEngine;
using SystemLibrary3;

public class Library : MonoBehaviour
{
	public const bool DEBUG_KEY = false;
	public const bool DEBUG_MAPEDIT = false;
	public const bool DEBUG_LOG = false;
	public const bool DEBUG_LOG_LV2 = false;
	/// <summary>
	/// LogNumber prints only messages whose channel number equals this value; with 4,
	/// LogNumber(text, 4) prints and LogNumber(text, 3) is dropped.
	/// </summary>
	public const int DEBUG_LOG_NUMBER = 4;
	public const bool DEBUG_TIMER = false;
	public const bool DEBUG_SOUND_MUTE = false;
	public const bool DEBUG_ALL_UNLOCK = false;
	public const bool MANEY_DEBUG = false;
	public const bool DEBUG_WEB_PLAYER = false;
	public const bool SMAFO_MODE = true;
	public const bool SMAFO_BROWSER = true;
	public const bool DEBUG_SPEC_TEST = false;
	public const bool DEBUG_SHOP = false;
	public const bool MODE_AMAZON = false;
	public const bool MAP_OUTAREA_HIDE = true;
	public const bool ENGLISHBER = true;
	
	public const int ATTACK_NORMAL_TYPE = 1;
	public const int ATTACK_FLAME_TYPE = 2;
	
	public const string TAG_ENEMY = "enemy";
	public const string TAG_PLAYER = "Player";
	
	public const string TAG_ENEMY_ATTACK = "enemy_attack";
	public const string TAG_PLAYER_ATTACK = "player_attack";
	public const string TAG_ENEMY_BOSS = "EnemyBoss";
	public const string TAG_ENEMY_CASTLE = "EnemyCastle";
	public const string TAG_ENEMY_BUILDING = "EnemyBuilding";
	public const string TAG_PLAYER_CASTLE = "PlayerCastle";
	public const string TAG_ENEMY_TRAP = "EnemyTrap";
	public const string TAG_PLAYER_TRAP = "PlayerTrap";
	public const string TAG_ENEMY_VACANT = "EnemyVacant";
	public const string TAG_PLAYER_VACANT = "PlayerVacant";
	public const string TAG_EFFECT = "Effect";
	public const string TAG_TARGET_ICON = "target_Icon";
	
	public static string WEB_URL = "http://sylavo.example/ChickenWars/ChickenWarsWeb.html";
	public static string ANDROID_URL = "https://play.google.com/store/apps/details?id=chickenwars.sytarel";
	public static string IPHONE_URL = "";
	
	/// <summary>
	/// Name of the last track passed to BgmPlay; it starts empty, so a first request with any
	/// non-empty name passes the same-name check.
	/// </summary>
	private static string oldBgm = string.Empty;
	
	/// <summary>
	/// A held mouse button 0 counts on every frame it is down, but a touch counts only on the frame
	/// its first finger begins. Holding the mouse therefore reports true continuously, while
	/// holding a finger reports true once. Touches are examined only when the mouse button is up.
	/// </summary>
	public static bool getToush()
	{
		bool pressed = false;
		
		if(Input.GetMouseButton(0))
		{
			pressed = true;
		}else if(Input.touchCount >= 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				pressed = true;
			}
		}
		
		return pressed;
	}
	
	public static void OnPushDebug()
	{
		DebugConsole.IsOpen = !DebugConsole.IsOpen;
	}
	public static void ClearLogs()
	{
		DebugConsole.Clear();
	}
	
	public static void LogError(string text)
	{
	}
	
	public static void LogNumber(string text, int number)
	{
		if(number == DEBUG_LOG_NUMBER)
		{
			DebugConsole.Log(text, Color.red);
			LogConsole(text);
		}
	}
	
	public static void LogWarning(string text)
	{
			DebugConsole.Log(text, Color.yellow);
			LogConsole(text);
	}
	
	public static void LogTrade(string text)
	{
	}
	
	public static void LogConsole(string text)
	{
	}
	//------------------------------------------------
	// サウンドを鳴らす
	//------------------------------------------------
	public static void soundPlay(string soundName)
	{
		soundPlay(soundName, false);
	}
	
	/// <summary>
	/// Plays only when Niwatower.SoundOK() allows it, unless special forces it. Each call
	/// instantiates a fresh copy of the prefab under Resources/sound/se/ and then reports the new
	/// instance through Niwatower.SoundNumChange(true).
	/// </summary>
	public static void soundPlay(string soundName, bool special)
	{
		if(Niwatower.SoundOK() || special)
		{
			string sePath = "sound/se/"+soundName;
			GameObject sound = (GameObject)Resources.Load(sePath);
			Object.Instantiate(sound);
			
			Niwatower.SoundNumChange(true);
		}
	}
	//------------------------------------------------
	// BGMを鳴らす
	//------------------------------------------------
	public static void BgmPlay(string BgmName)
	{
		// Returning here keeps the current BGM object playing uninterrupted, so two
		// BgmPlay("bgm_title") calls in a row spawn only one player.
		if(oldBgm == BgmName)
			return;
		
		// The name is recorded before the old object is destroyed, so bgm_Void is remembered too
		// and a second bgm_Void call returns early.
		oldBgm = BgmName;
		
		// 前のBGMを切る
		GameObject oldBGM = GameObject.Find("BGM");
		// The running track is found by the object name BGM, the name given to each instance
		// spawned below, so one BGM object is expected at a time.
		if(oldBGM != null){	Destroy(oldBGM); }
		// bgm_Void means silence: the old track has been removed and nothing new is spawned.
		if(BgmName == "bgm_Void"){	return; }
		
		string BgmPath = "sound/bgm/"+BgmName;
		GameObject Bgm = (GameObject)Resources.Load(BgmPath);
		GameObject AudioObj = (GameObject)Instantiate(Bgm);
		// Renaming the clone to BGM lets the next call find and destroy it.
		AudioObj.name = "BGM";
	}
	
	/// <summary>
	/// アニメを止めたり再生したりする
	/// </summary>
	/// <param name='stop'>
	/// Stop.
	/// </param>
	/// <param name='gameObject'>
	/// Gameobj.
	/// </param>
	public static void AnimeStop(bool stop, GameObject gameObject)
	{
		var anime = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		// playAutomatically doubles as the running flag: the sprite is stopped only if the flag
		// was set and played only if it was clear. Repeated calls with the same stop value
		// therefore do nothing after the first.
		if(stop == true){
			if(anime.playAutomatically == true){
				anime.playAutomatically = false;
				anime.Stop();
			}
		}else{
			if(anime.playAutomatically == false){
				anime.playAutomatically = true;
				anime.Play();
			}
		}		
	}
	
	/// <summary>
	/// WEBサイトに飛ばす
	/// </summary>
	public static void openWebSite(string url)
	{
		// On Android the page is opened by starting a VIEW intent on the current Unity activity
		// through JNI. Each Java proxy created is then disposed to release its reference.
		if(SystemInfo.operatingSystem.Contains("Android"))
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");  
		
			AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");  
			AndroidJavaObject javaObject = uri.CallStatic<AndroidJavaObject>("parse", url);
			AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", javaObject);
			currentActivity.Call("startActivity", intent);
			
			intent.Dispose();
			javaObject.Dispose();
			uri.Dispose();
			currentActivity.Dispose();
			up.Dispose();		
		}else{
			Application.OpenURL(url);
		}
	}
	
	/// <summary>
	/// ツイートへ行く
	/// </summary>
	public static void tweetGo()
	{
		// Calls a JavaScript function on the hosting web page, so it has an effect only when the
		// game runs inside a page.
		Application.ExternalCall("gotoUrlTwitter", "");
	}
	
	//ツイート
	public static void tweetForWebPlayer(int point, int chicken)
	{
		string url;
		// With point 120 and chicken 8, the message embeds 120 and 8. The store link and hashtags
		// are then appended, and the whole text is URL-escaped into the tweet intent query.
		string txtTweet = "チキンウォーズで点数" + point + "点獲得！"+ chicken + "匹の鶏がフライドチキンにされてしまった！";
		
		txtTweet = txtTweet + " " + ANDROID_URL;
		txtTweet += " #sytarel @SytaRel";
		url = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(txtTweet);
		
		openWebSite (url);
	}
	
	//初ツイート
	public static void tweetForWebPlayerFirst()
	{
		// Hands the prepared tweet URL to the page's set_gotoUrlTwitter function instead of
		// opening it here.
		Application.ExternalCall("set_gotoUrlTwitter", "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL("チキンウォーズプレイしました。  " + Library.WEB_URL + "\n\nフォローよろしくお願いします。https://twitter.com/SytaRel"));
		
	}
	
	//facebocを開く
	public static void facebockForWebPlayer()
	{
		string txtFacebook = "";
		
		txtFacebook = txtFacebook + ANDROID_URL;
		
		// The store link is appended unescaped as the sharer's u parameter.
		openWebSite ("http://www.facebook.com/sharer/sharer.php?u=" + txtFacebook);
	}
	
	public static void gotoHome()
	{
		// Passes the home page address to the hosting page's script.
		Application.ExternalCall("set_gotoUrlHp", "http://sytarel.example/index.html");
	}
}
