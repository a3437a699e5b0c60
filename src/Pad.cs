/*
 * A singleton built on VirtualTouchScreen that sends touch events to registered callbacks and to
 * character orders. OnTouch gives priority to the editor callback, then the UI callback, then the
 * map callback; a map touch is resolved by MapGrid into a TouchResult and passed on only when it
 * succeeds. During gameplay, and when not over the UI, a touch gives its world point to
 * charaStatics.setMoveOrderCharacterPointBase, and a release issues a move order or else a stop
 * order. Each setter replaces its previous callback, and null clears it.
 */
using UnityEngine;

/*
	パッドクラス
	タッチを監視
	Pad.Instance.setCallBackTouchMap 
 */
public class Pad : VirtualTouchScreen
{
	//シングルトンインスタンス
	private static Pad mInstance;
	//シングルトンインスタンス取得
	public static Pad Instance{ get { return mInstance; } }
	
	public delegate void OnTouchMap( TouchResult res );
	public delegate void OnTouchEditer( float touchX, float touchY );
	public delegate void OnTouchEditerMove( float touchX, float touchY, float deltaX, float deltaY );
	
	private OnTouchMap mCallbackTouchMap;
	private OnTouchEditer mCallbackTouchUI;
	private OnTouchEditer mCallbackTouchEditter;
	private OnTouchEditer mCallbackTouchEditterDebug;
	
	private OnTouchEditerMove mCallbackTouchEditerMove;
	
	private GameObject m_UIObject;
	
	private float TouchWaitTime;
	
	void Awake() {
		if( mInstance == null ) mInstance = this;
		else Destroy(this);
	}
	
	public void setCallBackTouchMap( OnTouchMap callback )
	{
		//マップへのタッチを監視
		mCallbackTouchMap = callback;
	}
	
	public void setCallbackTouchUI( OnTouchEditer callback )
	{
		//UIへのタッチを監視
		mCallbackTouchUI = callback;
	}
	
	public void setCallbackTouchEditter( OnTouchEditer callback )
	{
		//マップへのタッチを監視
		mCallbackTouchEditter = callback;
	}
	
	public void setCallbackTouchEditterDebug( OnTouchEditer callback )
	{
		//マップへのタッチを監視
		mCallbackTouchEditterDebug = callback;
	}
	
	public void setCallbackTouchEditterMove( OnTouchEditerMove callback ){
		mCallbackTouchEditerMove = callback;
	}
	
	public class TouchResult {
		public TouchResult()
		{
			reset();
		}
		
		public void reset()
		{
			type = Type.UNKNOWN;
			code = -1;
			coordination = Vector2.zero;
			route = null;
			mapobj = null;
			cell = null;
			name = string.Empty;
		}
		
		public bool isSuccess()
		{
			// Success needs both a known type and a code other than -1. A ROUTE hit with code 0
			// succeeds; a freshly reset result fails.
			return type!=Type.UNKNOWN && code!=ErrorCode;
		}
		
		public bool isFailed()
		{
			return !isSuccess();
		}

		public override string ToString ()
		{
			// The result reads, for example, "result typeROUTE: code0".
			return string.Format ("result type" + type + ": code" + code);
		}

		//フィールド
		public enum Type{
			UNKNOWN = 0,
			MAPCHIP,
			MAPOBJECT,
			ENEMY,
			PLAYER,
			ROUTE,
			MENU,
		}
		static public int ErrorCode = -1;
		public Type type;
		public int code;
		public Vector2 coordination;
		public MapRoute route;
		public MapObject mapobj;
		public MapData.Cell cell;
		public string name;
		
	}
	

	//タッチ後、離したフレームのイベント
	protected override void OnReleaseTouch(float x, float y)
	{
		//タッチ座標の取得
		if( GameManager.Instance.GetFlow() ==  GameManager.GameFlow.GamePlay && !GameManager.isGameStop()){
			Ray ray = Camera.mainCamera.ScreenPointToRay (new Vector3 (x, y));
			// Only the ray origin's x and y are kept as the world point.
			Vector2 point = new Vector2 (ray.origin.x, ray.origin.y);
			bool onUI = UIManager.Instance.isTouchUIRegion(ray);
			if (!onUI) {
				// When the move order returns false, a stop order is issued at the same point.
				if (charaStatics.setMoveOrderCharacterPoint (point) == false) {
					charaStatics.setStopCharacterPoint (point);
				}
			}
		}
	}

	//タッチ後に呼ばれるイベント
   	protected override void OnTouch( float x, float y )
    {
		// While an editor callback is set, UI and map callbacks are skipped and the touch goes to
		// the editor.
		if( mCallbackTouchEditter != null ){
			mCallbackTouchEditter( x, y );
			mCallbackTouchEditterDebug( x, y );
		}
		else if( mCallbackTouchUI != null ){
			mCallbackTouchUI( x, y );
		}
		else if( mCallbackTouchMap != null ){
			//マップへのタッチを監視
			TouchResult results = MapGrid.Instance.getTouchInstance( (int)x, (int)y );
			if( results != null && results.isSuccess() ){
				mCallbackTouchMap( results );
			}
		}
		
		// This runs whichever callback handled the touch above.
		if( GameManager.Instance.GetFlow() ==  GameManager.GameFlow.GamePlay && !GameManager.isGameStop()){
			Ray ray = Camera.mainCamera.ScreenPointToRay (new Vector3 (x, y));
			bool onUI = UIManager.Instance.isTouchUIRegion(ray);
			if (!onUI) {
				Vector2 point = new Vector2 (ray.origin.x, ray.origin.y);

				charaStatics.setMoveOrderCharacterPointBase (point);
			}
		}
    }
	
	protected override void OnMoveTouch (float x, float y, float deltaX, float deltaY)
	{
	}

	protected override void OnLongTouch (float baseX, float baseY)
	{
	}
	
	protected override void OnMoveLongTouch (float nowX, float nowY)
	{
	}
	
	protected override void OnReleaseLongTouch ()
	{
	}

	protected override void OnPushKey ( KeyCode code )
	{
	}
	
	protected override void OnBackKeyTouch()
	{
		if( GameManager.Instance.GetFlow() ==  GameManager.GameFlow.GamePlay && !GameManager.isGameStop()){
			UIManager.Instance.CreateUIMenu();
		}
		
		// This is called outside gameplay too; only the menu creation depends on the game flow.
		UIManager.Instance.CloseBackKey();
	}
}
