/*
 * Base for keyboard-driven debug edit modes. BeginEdit records the instance in the static
 * LaunchEditter, routes the Pad touch callbacks to it, runs OnBegin and shows its text; EndEdit
 * undoes those steps. Other code checks isLaunchEditter to change its behaviour while a mode is
 * active, and MoveKey reads the keys for one frame.
 */
using UnityEngine;

//基本編集するやつ
public class Editter : MonoBehaviour
{
	//エディットボタン接頭辞
	protected const UnityEngine.KeyCode key_up = KeyCode.UpArrow;
	protected const UnityEngine.KeyCode key_down = KeyCode.DownArrow;
    protected const UnityEngine.KeyCode key_left = KeyCode.LeftArrow;
    protected const UnityEngine.KeyCode key_right = KeyCode.RightArrow;

    //エディタ起動キー
    public KeyCode bootkey;

	//説明文
	public string midashiText;

	//エディット名
	public string jpName;
	public string shortName;

	//編集モードかどうか
	private bool mbEditMode;

	//征服中のエディッタ
	static Editter LaunchEditter;

	//どれか編集中かどうか
	public static bool isLaunchEditter()
	{
		if (LaunchEditter != null)
		{
			return true;
		}
		return false;
	}

	public static Editter RunningEditer
	{
		get{ return LaunchEditter; }
	}

	public static string RunningEditerName
	{
		get{ 
			if (isLaunchEditter())
			{
				return LaunchEditter.shortName;
			}
			return "notfound";
		}
	}
	////////////////////////////////////////////////////////////

	// [W]debugのように虫眼鏡上に表示する略称
	public string LabelText
	{
		get{ return "[" + bootkey.ToString() + "]" + shortName; }
	}

	//デバッグ説明文

	public string EditText
	{
		get{ return "Mode<" + shortName + "> [Esc]Quit\n" + midashiText; }
	}

	//------------------------------------------
	public virtual void MoveKey()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			EndEdit();
		}
		else if (Input.GetKeyDown(bootkey))
		{
			OnPushKeyDown();
		}
		else if (Input.GetKeyUp(bootkey))
		{
			OnPushKeyUp();
		}
		else if (Input.GetKey(bootkey))
		{
			OnPushKey();
		}
	}

	//ボタンが押されているか
	public bool isPushBootKey()
	{
		// True only on the frame the key goes down, not while it is held.
		if (Input.GetKeyDown(bootkey))
		{
			return true;
		}
		return false;
	}

	//EditModeかどうか
	public bool isEditMode()
	{
		return mbEditMode;
	}

	public virtual void OnPushKeyDown()
	{
		// The boot key starts the mode; pressing it again while active does nothing here.
		if( !isEditMode() )		{ BeginEdit(); }
	}

	public virtual void OnPushKey()
	{
	}

	public virtual void OnPushKeyUp()
	{
	}

	//エディットに入ったらやるやつ
	protected virtual void OnBegin()
	{
	}

	//エディット終わったらやるやつ
	protected virtual void OnEnd()
	{

	}

	//現在表示中のテキストを更新
	protected void CommitText()
	{
		// Pushes EditText to the on-screen heading, so a changed midashiText shows only after this
		// call.
		Niwatower.SetTextMidashi(EditText);
	}

	////////////////////////////////////////////////////////////
	protected void BeginEdit()
	{
		// The guard keeps repeated calls from registering callbacks again or re-running OnBegin. A
		// mode already held in LaunchEditter is replaced without its EndEdit running.
		if (!mbEditMode)
		{
			Library.LogTrade("[" + jpName + "]を開始します。");
			Pad.Instance.setCallbackTouchEditter(callbackTouchEditter);
			Pad.Instance.setCallbackTouchEditterDebug(callbackTouchEditterDebug);
			Pad.Instance.setCallbackTouchEditterMove(callbackTouchEditterMoveDebug);
			mbEditMode = true;
			Editter.LaunchEditter = this;
			OnBegin();
			CommitText();
		}
	}

	//編集モードを終了します
	protected void EndEdit()
	{
		if (mbEditMode)
		{
			Library.LogTrade("[" + jpName + "]を終了します。");
			// Restores the heading and unhooks all three Pad callbacks before clearing the static,
			// then calls OnEnd.
			Niwatower.ResetTextMidashi();
			Pad.Instance.setCallbackTouchEditter(null);
			Pad.Instance.setCallbackTouchEditterDebug(null);
			Pad.Instance.setCallbackTouchEditterMove(null);
			mbEditMode = false;
			Editter.LaunchEditter = null;
			OnEnd();
		}
	}

	//タッチしたときに来る場所
	//Pad.InstanceにCallback登録した
	public virtual void callbackTouchEditter(float touchX, float touchY)
	{
	}
	//Pad.Instanceにタッチした場所
	//カメラで計算して変換した地形位置　エディット画面の位置
	public virtual void callbackTouchEditterDebug(float touchX, float touchY)
	{
	}

	public virtual void callbackTouchEditterMoveDebug(float touchX, float touchY, float deltaX, float deltaY)
	{
	}
}
