/*
 * Base component that turns mouse and first-finger touch input into overridable callbacks each
 * frame: OnTouch on press, OnMoveTouch while held with the movement since the previous frame, and
 * OnReleaseTouch on release. The press point, the current point and last frame's point are kept in
 * shared fields. Each frame also moves the map cursor to the mouse position and routes keys to the
 * running map editor, or boots one. On Android, menu, escape and home keys are forwarded to
 * OnBackKeyTouch. Subclasses add behaviour by overriding the empty virtual handlers.
 */
using UnityEngine;

public class VirtualTouchScreen : MonoBehaviour
{
	private const float LongTapTime = 100.0f;
	private const float ScrollLength = 5.0f;
	
	public const KeyCode KEY_DEBUG = KeyCode.Alpha0;
	private GameObject BlackScreen;
	
	private float mScreenW;
	private float mScreenH;
	
	private float mVirtualW;
	private float mVirtualH;
	
	public float mTouchTimer;
	
	private bool mScrollFlag;
	private bool mLongTapFlag;
	
	public Vector2 PixelSize;
	public Vector2 ScreenSize;
	
	private Vector2 mScrollBasePos;
	private Vector2 mScrollNowPos;
	private Vector2 mScrollOldPos;
	
	//---------------------------------
	// Mono
	//---------------------------------

	void Start()
	{
		setup ();
	}

	/// <summary>
	/// Screen size comes from Niwatower and the virtual size is fixed at 1. The position mappers
	/// below return coordinates unchanged, so callbacks receive raw pixel positions.
	/// </summary>
	protected void setup()
	{
		mScreenW = Niwatower.ScreenWidth;
		mScreenH = Niwatower.ScreenHeight;
	
		mVirtualW = 1.0f;
		mVirtualH = 1.0f;
		Library.LogWarning("START VirtualAscreen" + mScreenW + " v " + mVirtualW);
	}

	public float getScreenPositionX(float posx)
	{
		return(posx);
	}

	public float getScreenPositionY(float posy)
	{
		return(posy);
	}
	
	void Update()
	{
		float screen_x = 0;
		float screen_y = 0;
		
		// Copying the current point before reading input makes the old point last frame's value,
		// so the deltas are per frame: moving from x 100 to x 112 between frames gives deltaX 12.
		mScrollOldPos.x = mScrollNowPos.x;
		mScrollOldPos.y = mScrollNowPos.y;
		
		if(Input.GetMouseButtonDown(0))
		{
			// A new press resets the timer and the scroll and long-tap flags.
			mTouchTimer = 0;
			mScrollFlag = false;
			mLongTapFlag = false;
			
			screen_x = getScreenPositionX(Input.mousePosition.x);
			screen_y = getScreenPositionY(Input.mousePosition.y);
			mScrollBasePos.x = screen_x;
			mScrollBasePos.y = screen_y;
			mScrollNowPos.x = screen_x;
			mScrollNowPos.y = screen_y;
			OnTouch(screen_x, screen_y);
		}else if(Input.GetMouseButtonUp(0))
		{
			screen_x = getScreenPositionX(Input.mousePosition.x);
			screen_y = getScreenPositionY(Input.mousePosition.y);
			
			mScrollNowPos.x = screen_x;
			mScrollNowPos.y = screen_y;
			OnReleaseTouch(screen_x, screen_y);
		}else if(Input.GetMouseButton(0))
		{
			screen_x = getScreenPositionX(Input.mousePosition.x);
			screen_y = getScreenPositionY(Input.mousePosition.y);
			
			mScrollNowPos.x = screen_x;
			mScrollNowPos.y = screen_y;
			
			float dx = mScrollNowPos.x - mScrollOldPos.x;
			float dy = mScrollNowPos.y - mScrollOldPos.y;
			
			OnMoveTouch(screen_x, screen_y, dx, dy);
		}
		
		//スマフォタップ
		if(Input.touchCount > 0){
			// Touch phases mirror the mouse branches: Began records the base and current point,
			// Moved reports the delta from last frame's point, and Ended releases. Stationary and
			// Canceled trigger nothing.
			switch(Input.GetTouch(0).phase){
			case TouchPhase.Began:
				//--- 押した瞬間
				screen_x = getScreenPositionX(Input.GetTouch(0).position.x);
				screen_y = getScreenPositionY(Input.GetTouch(0).position.y);
				mScrollBasePos.x = screen_x;
				mScrollBasePos.y = screen_y;
				mScrollNowPos.x = screen_x;
				mScrollNowPos.y = screen_y;
				OnTouch(screen_x, screen_y);
			break;
			case TouchPhase.Moved:
				//--- ドラッグ
				screen_x = getScreenPositionX(Input.GetTouch(0).position.x);
				screen_y = getScreenPositionY(Input.GetTouch(0).position.y);
				mScrollNowPos.x = screen_x;
				mScrollNowPos.y = screen_y;

				OnMoveTouch(screen_x, screen_y, mScrollNowPos.x - mScrollOldPos.x, mScrollNowPos.y - mScrollOldPos.y);
			break;
			case TouchPhase.Ended:
				//--- 離した
				screen_x = getScreenPositionX(Input.GetTouch(0).position.x);
				screen_y = getScreenPositionY(Input.GetTouch(0).position.y);
				mScrollNowPos.x = screen_x;
				mScrollNowPos.y = screen_y;
				OnReleaseTouch(screen_x, screen_y);
				break;
			}
		}
		
		// The cursor follows the mouse every frame, even without a press, so MapGrid.Instance must
		// exist before the first Update.
		MapGrid.Instance.showCursor(getScreenPositionX(Input.mousePosition.x), getScreenPositionY(Input.mousePosition.y));
		
		
		// A running editor gets the keys itself; otherwise OnKey boots the editor whose key is down.
		if (Input.anyKey || Editter.isLaunchEditter ())
		{
			OnKey();
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			// Held keys are tested, not just newly pressed ones, so OnBackKeyTouch fires on every
			// frame the key stays down.
			if (Input.GetKey(KeyCode.Menu)
				|| 	Input.GetKey(KeyCode.Escape)
				|| 	Input.GetKey(KeyCode.Home))
			{
				OnBackKeyTouch();
			}
		}
	}
	
	//キーイベント
	void OnKey()
	{
		// While an editor runs, all key handling goes to its MoveKey and no other editor can boot.
		if (Editter.isLaunchEditter ())
		{
			Editter.RunningEditer.MoveKey();
			return;
		}
		
		GameObject editTool = GameObject.Find(Niwatower.EditToolObjectName);
		if(editTool)
		{
			// Only the first Editter, in GetComponents order, whose boot key is down is started,
			// so when two boot keys are held the earlier component wins.
			Editter[] editList = editTool.GetComponents<Editter>();
			foreach(Editter edit in editList)
			{
				if(edit.isPushBootKey())
				{
					edit.OnPushKeyDown();
					break;
				}
			}
		}
	}
	
	public void MoveKeyEvent(KeyCode code)
	{
		// GetKeyDown is true only on the frame the key goes down, so holding the key calls
		// OnPushKey once.
		if(Input.GetKeyDown(code))
		{
			OnPushKey(code);
		}
	}
	
	//-----------------------------------
	// OVERNIDE
	//-----------------------------------
	protected virtual void OnPushKey(KeyCode code)
	{
	}
	
	/// <summary>
	/// Receives the press position on mouse-down or on touch Began.
	/// </summary>
	protected virtual void OnTouch(float x, float y)
	{
	}
	
	/// <summary>
	/// deltaX and deltaY are the change since the previous frame, not since the press.
	/// </summary>
	protected virtual void OnMoveTouch(float x, float y, float deltaX, float deltaY)
	{
	}
	
	/// <summary>
	/// Receives the last pointer position on mouse-up or on touch Ended.
	/// </summary>
	protected virtual void OnReleaseTouch(float x, float y)
	{
	}
	
	protected virtual void OnLongTouch(float baseX, float baseY)
	{
	}
	
	protected virtual void OnMoveLongTouch(float nowX, float nowY)
	{
	}
	
	protected virtual void OnReleaseLongTouch()
	{
	}
	
	protected virtual void OnTouchDebug(float x, float y)
	{
	}
	
	protected virtual void OnMoveTouchDebug(float x, float y, float deltaX, float deltaY)
	{
	}
	
	protected virtual void OnReleaseTouchDebug(float x, float y)
	{
	}
	
	protected virtual void OnBackKeyTouch()
	{
	}
}
