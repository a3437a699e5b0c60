/*
 * A singleton that moves its own GameObject to scroll the stage and sets the tk2d camera scale.
 * mScrollX, mScrollY and mScale hold the committed scroll, and the mReal values hold what is
 * shown. SetTargetPoint starts an interpolation of mCompEndTime seconds toward TargetPoint when
 * the target is more than 64 units away, Update advances it, and the target is committed at the
 * end. Changes only set mbUpdate; UpdateScroll writes the transform once on the next update while
 * the game is playing, with Y fixed at ConstScrollY.
 */
using UnityEngine;

/*
	ステージスクローラークラス
 */
public class StageScroller : MonoBehaviour {

	public const float mCompEndTime = 0.8f;
	public const float mCompTriggerMagnitude = 96.0f;
	public const float OffsetLeft = 0.0f;
	public const float OffsetLower = 0.0f;
	public const float ConstScrollY = -40.0f;

	/*
		シングルトン化
	 */
	private static StageScroller mInstance;
	/*
		シングルトンインスタンス取得
	 */
	public static StageScroller Instance
	{
		get{ return mInstance; }
	}
	private bool mbUpdate;

	//スクロールの位置
	public float mScrollX, mScrollY, mScale;
	//本当のスクロールの位置
	public float mRealScrollX, mRealScrollY, mRealScale;

	//補完を行うかどうか
	public bool mbCompletion;
	//補完の為のタイマー
	public float mCompTimer;
	
	public Vector2 TargetPoint;
	public float TargetScale;
	
	
	public void GotoScrollEnd()
	{
		// The jump sets the timer to the end and commits the target, so t is 1 and each Lerp below
		// returns the target.
		mCompTimer = mCompEndTime;
		mScrollX = TargetPoint.x;
		mScrollY = TargetPoint.y;
		mScale = TargetScale;
		mbCompletion = false;
		mRealScrollX = Mathf.Lerp( mScrollX, TargetPoint.x, mCompTimer/mCompEndTime );
		mRealScrollY = ConstScrollY;
		mRealScale = Mathf.Lerp( mScale, TargetScale, mCompTimer/mCompEndTime );
		
		UpdateScroll();
		// These clamps run after UpdateScroll, so they affect only the next applied update.
		if( mScrollX < 0 ){
			mScrollX = 0.0f;
		}
		if( mRealScrollX < 0 ){
			mRealScrollX = 0.0f;
		}
		
	}
	
	public void Init()
	{
		mCompTimer = 0.0f;
		
		mRealScrollX = 0.0f;
		mRealScrollY = 0.0f;
		mRealScale = 1.0f;
		
		mbCompletion = false;
	}
	
	
	/*
		Awake
	 */
	void Awake() {
		if( mInstance == null ) mInstance = this;
		else Destroy(this);
	}

	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		// While the game isn't playing nothing moves, and a pending mbUpdate waits until it is.
		if( !GameManager.Instance.isPlayGame() ) return;
		if( !Editter.isLaunchEditter() ) {
			if( mbCompletion ){
				mCompTimer += Time.deltaTime;
				if( mCompTimer > mCompEndTime ){
					mCompTimer = mCompEndTime;
					
					mScrollX = TargetPoint.x;
					mScrollY = TargetPoint.y;
					mScale = TargetScale;
					
					mbCompletion = false;
				}
				// The start value mScrollX stays fixed during the move. For example, from 0 toward
				// 200, after 0.4 s t is 0.5 and the shown X is 100.
				mRealScrollX = Mathf.Lerp( mScrollX, TargetPoint.x, mCompTimer/mCompEndTime );
				mRealScrollY = ConstScrollY;
				mRealScale = Mathf.Lerp( mScale, TargetScale, mCompTimer/mCompEndTime );
				SetUpdate( true );
			}
		}
		
		if( mbUpdate ){
			UpdateScroll();
			SetUpdate( false );
		}
	}
	
	private void UpdateScroll()
	{
		//スクロールの更新
		Rect rect = MapArea.Instance.AreaRect;
		if( Editter.isLaunchEditter() ){
			// In the editor, X is clamped to [0, StageMaxSize.x] and shown at once, with no
			// interpolation.
			mScrollX = Mathf.Clamp(mScrollX, OffsetLeft, (int)Niwatower.StageMaxSize.x );
			mRealScrollX = mScrollX;
			mRealScrollY = ConstScrollY;
		}
		if( UIManager.Instance.isCreateSlideOpen() ){
		}
		gameObject.transform.localPosition = new Vector3(GetCurrentX(), GetCurrentY(), 0);
		tk2dCamera.inst.ReqForceScale = GetCurrentScale();
	}
	
	public void ScrollFirst()
	{
		gameObject.transform.localPosition = new Vector3(mScrollX, ConstScrollY, 0);
	}
	
	private float AdjustScrollX { get{ return 0; } }
	private float AdjustScrollY { get{ return 0; } }
	
	private float GetCurrentX()
	{
		// Flooring keeps the view on whole units: 100.7 becomes 100.
		return Mathf.Floor(mRealScrollX) + AdjustScrollX;
	}
	
	private float GetCurrentY()
	{
		return ConstScrollY;
	}
	
	private float GetCurrentScale()
	{
		return mRealScale;
	}
	
	
	/*
		手動スクロール
	 */
	public Vector2 GetScrolledPosition( Vector2 origin )
	{
		// This adds the committed scroll, not the shown one, so during an interpolation touches
		// are converted with the pre-move values.
		return origin + GetScroll();
	}
	
	/*
		スクロール取得
	 */
	public Vector2 GetScroll() { return new Vector2( mScrollX, mScrollY ); }

	public void AddScroll( float x, float y )
	{
		AddScrollX( x );
		AddScrollY( y );
	}

	public void AddScrollX( float x ) {
		mScrollX += x;
		SetUpdate( true );
	}

	public void AddScrollY( float y ) {
		mScrollY += y;
		SetUpdate( true );
	}
	
	public void SetTargetPoint( Vector2 target, float scale )
	{
		if( Editter.isLaunchEditter() ){
			return;
		}
		
		TargetPoint = target;
		TargetScale = scale;
		
		Vector2 real = new Vector2( mRealScrollX, mRealScrollY );
		Vector2 offset = real - target;
		float distance = offset.magnitude;
		// A target within 64 units only records TargetPoint and TargetScale; the view moves only
		// if an interpolation is already running.
		if( distance>64.0f ){
			mCompTimer = 0;
			mbCompletion = true;
			
			// The shown values are committed as the start, so the move begins where the view is
			// now.
			mScrollX = mRealScrollX;
			mScrollY = mRealScrollY;
			mScale = mRealScale;
		}
		SetUpdate(true);
	}
	
	public void SetUpdate( bool v ) { mbUpdate = v; }
}
