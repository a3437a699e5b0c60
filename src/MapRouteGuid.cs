/*
 * Finds routes between every pair of castle objects in the current map area with a breadth-first
 * search over the grid, stores them, and drives the route guide display. buildMapRoute finds the
 * castles. LinkObject floods the grid from each castle, and for each reached cell that a later
 * castle occupies it walks the predecessor chain back and stores the route in both directions. The
 * lookups then find routes by their end positions, start object, terminal tag or a touched cell.
 * PlayRouteAnimation puts the player base's routes into mDisplayRoutes and starts them, Update
 * animates only the one chosen by mAnimationRouteNo, and StopRouteAnimation clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
	ルートの管理クラス
 */
[RequireComponent(typeof(MapGrid))]
public class MapRouteGuid : MonoBehaviour
{
	private const int wsize = 30;
	private const int hsize = 8;
	
	
	//シングルトン用
	private static MapRouteGuid mInstance;
	public static MapRouteGuid Instance { get { return mInstance; } }

	//ルート表示中かどうか
	public bool Play {
		// The display counts as playing only while the flag is set and a route array is assigned.
		get { return mbPlayRouteGuid && mDisplayRoutes != null; }
	}

	void Awake()
	{
		if( mInstance == null ) mInstance = this;
		else Destroy( this );
		
		mMapGrid = GetComponent<MapGrid>();
		// A single RouteAnimation is created here and shared by every displayed route.
		mRouteAnimation = new RouteAnimation( gameObject, mAnimation );
		mRouteList = new List<MapRoute>(10);
		
		mTable = mMapGrid.getMapTable();
		
		if( mAnimation != null ){
			mAnimationShow = true;
		}
		
		mbPlayRouteGuid = false;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( GameManager.isGameStop() ){
			return;
		}
		
		if( Play )
		{
			int routeNo = (int)mAnimationRouteNo;
			// Only the selected route animates. An index past the array end does nothing, for
			// example RouteType.C with only two displayed routes.
			if( routeNo < mDisplayRoutes.Length && mAnimationShow ){
				mDisplayRoutes[routeNo].UpdateAnimation();
			}
		}
	}
	
	
	//マップデータから経路を作成する
	private void createMapData()
	{
		mTable = mMapGrid.getMapTable();
		
		//経路を再算出
		buildMapRoute();
		
		MapLine.Instance.Rebuild();
	}
	
	public void Rebuild()
	{
		//経路を再作成
		buildMapRoute();
	}
	
	public void buildMapRoute()
	{
		//マップ内の城を探す
		mRouteList.Clear();
		MapObject[] mapObjects = mMapGrid.getMapObjects();
		for( int i=0; i<mapObjects.Length; i++ ){
			if( MapArea.Instance.isExistInCurrentArea( mapObjects[i] ) && mapObjects[i].FirstStatus.get_charaType()==charaStatus.CHARATYPE.Castle )
			{
				List<MapObject>	targets = new List<MapObject>(10);
				// Each castle is paired only with castles later in the array, so every pair is
				// searched once. With castles A, B and C, A searches toward B and C, B searches
				// toward C, and C searches toward nothing.
				for( int j=i+1; j<mapObjects.Length; j++ ){
					if( MapArea.Instance.isExistInCurrentArea( mapObjects[j] ) && mapObjects[j].FirstStatus.get_charaType()==charaStatus.CHARATYPE.Castle ){
						targets.Add( mapObjects[j] );
					}
				}
				LinkObject( mapObjects[i], targets.ToArray() );
			}
		}
	}
	
	//指定の城ともうひとつの城までのルートを割り出す
	private void LinkObject( MapObject left, MapObject[] targets )
	{
		//リンクオブジェクトとの座標が交差する点を探索してルートを登録する
		int startx = ClampX( left.x );
		// Clamping to the current area folds out-of-area neighbours back onto an edge cell, which
		// is already visited, so the search stays inside the area.
		int starty = ClampY( left.y );
		LinkCell nowcell = null;
		Queue<LinkCell>	buffer = new Queue<LinkCell>( 250 );
		List<LinkCell> LinkedObjectCells = new List<LinkCell>(10);
		// The table is indexed [y,x]; 0 means unvisited and 1 means visited.
		uint[,] visited = mTable.getBrankTable();
		LinkCell start = new LinkCell( startx, starty );
		buffer.Enqueue( start );
		
		// Marking the start first keeps it from being queued again.
		visited[starty,startx] = 1;
		bool bEnd = false;
		while( !bEnd )
		{
			//次のバッファを取得
			nowcell = buffer.Dequeue();
			
			// Neighbours are tried in the order left, +y, right, -y. The first cell to reach a
			// neighbour becomes its predecessor, so this order picks among paths of equal length.
			for(int i=0; i<4; i++)
			{
				int offX = 0; int offY = 0;
				switch( i )
				{
				case 0: offX = -1;	break;
				case 1: offY = 1;	break;
				case 2:	offX = 1;	break;
				case 3: offY = -1;	break;
				}
				int nextX = ClampX( nowcell.x+offX );
				int nextY = ClampY( nowcell.y+offY );
				
				// In breadth-first order a cell is first reached by a shortest path, so following
				// Prev from any cell gives a fewest-steps path back to the start through cells
				// that aren't keep-out.
				if( visited[nextY,nextX] == 0 )
				{
					MapData.Cell cell = mMapGrid.getCellFromCellPos( (uint)nextX, (uint)nextY );
					// Null and keep-out cells are never marked visited, so they are tested again
					// from other sides but always rejected.
					if( cell != null && !cell.isKeepout() ){
						//探査済みの印
						visited[nextY,nextX] = 1;
						
						//フロンティアを設定
						LinkCell newcell = new LinkCell( nextX, nextY );
						newcell.LinkedCell = cell;
						newcell.setPrev( nowcell );
						buffer.Enqueue( newcell );
						
						//リンクオブジェクトとぶっかるの持ってたらLinkListに追加
						foreach( MapObject other in targets ){
							// A castle cell is still queued, so the search goes on through it. A
							// castle covering several reached cells adds one entry, and so two
							// routes, per cell.
							if( other.isExist( nextX, nextY ) ){
								newcell.LinkedCell = cell;
								newcell.LinkedObject = other;
								LinkedObjectCells.Add( newcell );
							}
						}
					}
				}
			}
			
			// The loop ends only when the queue is empty, so the whole reachable area is searched
			// even after every target has been found.
			if( buffer.Count == 0 ){
				bEnd = true;
			}
		}
		
		//route調整
		foreach( LinkCell endCell in LinkedObjectCells )
		{
			//リンクリストからマップルートを作る
			List<LinkCell> list = new List<LinkCell>( LinkedObjectCells.Count );
			LinkCell currentCell = endCell;
			// The start LinkCell is the only one with a null Prev, and it never gets a LinkedCell,
			// so the castle-end cell of both routes carries a null LinkedCell.
			while( currentCell.Prev != null )
			{
				list.Add( currentCell );
				currentCell = currentCell.Prev;
			}
			list.Add( currentCell );
			// The list runs from the target back to the start. For a path S, A, B, E the list is
			// [E, B, A, S], giving the route from the target to left.
			mRouteList.Add( BuildMapRoute( list, endCell.LinkedObject, left ) );
			
			// Reversing in place is safe here because BuildMapRoute has already copied the cells
			// into new RouteCells; this gives the route from left to the target.
			list.Reverse();
			mRouteList.Add( BuildMapRoute( list, left, endCell.LinkedObject ) );
		}
	}
	
	private MapRoute BuildMapRoute( List<LinkCell> list, MapObject start, MapObject terminal )
	{
		MapRoute route = new MapRoute();
		foreach( LinkCell cell in list ){
			route.Append( cell.LinkedCell, cell.x, cell.y );
		}
		route.StartObject = start;
		route.TerminalObject = terminal;
		return route;
	}
	
	/*
		座標クランプ
	 */
	
	private int ClampX( int x ){
		AreaRect rect = MapArea.Instance.CurrentAreaRect;
		// right and top are exclusive bounds, hence the -1.
		return Mathf.Clamp( x, rect.left, rect.right-1 );
	}
	private int ClampY( int y ) {
		AreaRect rect = MapArea.Instance.CurrentAreaRect;
		return Mathf.Clamp( y, rect.bottom, rect.top-1 );
	}
	
	public enum RouteType {
		A = 0,
		B,
		C,
		Num,
	}
	public enum SearchFilter{
		None = 0,
		PlayerBase,
		EnemyBase,
		EnemyTrap,
		
		Num,
	}
	
	public MapRoute GetRoute( MapObject left, MapObject right )
	{
		// The first route in build order whose first and last cells lie at the two objects'
		// positions is returned.
		foreach( MapRoute route in mRouteList ){
			if( route.sameStartToEnd(left,right) ){
				return route;
			}
		}
		return null;
	}
	
	public MapRoute GetRoute( int startX, int startY, int endX, int endY )
	{
		foreach( MapRoute route in mRouteList ){
			if( route.sameStartToEnd( new Vector2(startX,startY), new Vector2(endX,endY) )){
				return route;
			}
		}
		return null;
	}
	
	public MapRoute[] GetRoutesFrom( MapObject startobj )
	{
		/*
			マップエリア分割後、指定した城を始まりとするリストを作って返す
		 */
		return GetRoutesFrom( startobj, SearchFilter.None );
	}
	
	public MapRoute[] GetRoutesFrom( MapObject startobj, SearchFilter filter )
	{
		/*
			マップエリア分割後、指定した城を始まりとするリストを作って返す
		 */
		List<MapRoute> mapStarts = new List<MapRoute>(3);
		
		foreach( MapRoute route in mRouteList )
		{
			//フィルタ適用
			bool bMatch = true;
			// SearchFilter.None keeps every route; the other filters keep only routes whose
			// terminal object has the matching tag.
			switch( filter ){
			case SearchFilter.PlayerBase:
				bMatch = route.isSameTagTarminal( "PlayerCastle" );
				break;
			case SearchFilter.EnemyBase:
				bMatch = route.isSameTagTarminal( "EnemyCastle" );
				break;
			case SearchFilter.EnemyTrap:
				bMatch = route.isSameTagTarminal( "EnemyTrap" );
				break;
			}
			
			if( bMatch && route.sameStart( startobj ) ){
				mapStarts.Add( route );
			}
		}
		
		return mapStarts.ToArray();
	}
	
	public Pad.TouchResult GetTouchRoute( float touchx, float touchy )
	{
		Pad.TouchResult touch = new Pad.TouchResult();
		if( Play ){
			int counter = 0;	
			Vector2 touchposition = StageScroller.Instance.GetScrolledPosition( new Vector2(touchx,touchy) );
			int x = MapGrid.GetCellXFromScreen( touchposition.x );
			int y = MapGrid.GetCellYFromScreen( touchposition.y );
			// If several displayed routes contain the cell, the last one wins. code is its index
			// in mDisplayRoutes, which lines up with RouteType. With no hit, or while not playing,
			// the result stays UNKNOWN and isFailed is true.
			foreach( MapRoute route in mDisplayRoutes )
			{
				if( route.Intersect( x, y ) ){
					touch.type = Pad.TouchResult.Type.ROUTE;
					touch.code = counter;
					touch.coordination = touchposition;
					touch.route = route;
				}
				counter++;
			}
		}
		return touch;
	}
	
	public void PlayRouteAnimation()
	{
		//スクリーンに出ているプレイヤーのルート解析表示
		if( Play ){
			// A running display is stopped first, which also resets the area map chip effects.
			StopRouteAnimation();
		}

		mbPlayRouteGuid = true;
		
		// If no player base is found, the flag stays set but mDisplayRoutes keeps its current
		// value.
		MapObject playerBase = MapArea.Instance.GetPlayerBaseInCurrentArea();
		if( playerBase != null )
		{
			mDisplayRoutes = GetRoutesFrom( playerBase );
			if( mDisplayRoutes != null ){
				foreach( MapRoute route in mDisplayRoutes )
				{
					// Every displayed route gets the same RouteAnimation instance; Update then
					// feeds it only the selected route's list.
					route.PlayAnimation( mRouteAnimation );
				}
			}
		}
	}
	
	public void StopRouteAnimation()
	{
		//スクリーンに出ているプレイヤーのルート解析表示
		if( Play ){
			foreach( MapRoute route in mDisplayRoutes ){
				route.StopAnimation();
			}
			mDisplayRoutes = null;
			MapArea.Instance.ResetAreaMapChipEffect();
			mbPlayRouteGuid = false;
		}
	}
	
	public void ChangeRouteAnimation( RouteType type )
	{
		//指定したルートのみにアニメーションさせる
		int no = (int)type;
		if( Play && no < mDisplayRoutes.Length ){
			mDisplayRoutes[no].ResetAnimation();
		}
		// The selection is stored even when nothing is playing or the index is out of range, and
		// Update applies it later.
		mAnimationRouteNo = type;
	}
	
	public MapRoute GetRouteFromType( RouteType type )
	{
		if( Play ){
			//指定しているルートを取得
			int no = (int)type;
			if(  no < mDisplayRoutes.Length ){
				return mDisplayRoutes[no];
			}
		}
		return null;
	}
	
	public MapRoute MainRoute
	{
		get {
			//メインルートを返す
			if( mRouteList.Count>0 ){
				// The first route built is, for the first castle pair in getMapObjects order, the
				// route from the target castle back to the first castle.
				return mRouteList[0];
			}
			return null;
		}
	}
	
	public MapRoute GetRouteToNearRoute1st( Vector3 vPos )
	{
		//引数座標との距離が最短になったマップチップから座標等を含めたルートを作り
		//退路生成
		MapRoute retreat = null;
		
		//マップ内にあるかどうか
		bool bIn = true;
		int x = MapGrid.GetCellXFromScreen( vPos.x );
		int y = MapGrid.GetCellYFromScreen( vPos.y );
		if( (x < 0 || x >= MapGrid.Instance.GridWidth) ||  
			(y < 0 || y >= MapGrid.Instance.GridHeight) ){
			bIn = false;
		}

		if( bIn && mRouteList.Count>0 ){
			int dist = int.MaxValue;
			MapRoute.RouteCell target = null;
			MapRoute mainroute = mRouteList[0];
			if( mainroute != null ){
				MapRoute.RouteCell[] CellList = mainroute.List;
				// Each segment from cell i to cell i+1 is checked, so the last cell is skipped. On
				// a segment along X the position must share the cell's column and the distance is
				// vertical; on a segment along Y it must share the row and the distance is
				// horizontal. For example, with cells (5,2)→(6,2) and a position at cell (5,7), dy
				// is 5, and GetRotue then returns (5,7),(5,6),(5,5),(5,4),(5,3). No aligned cell,
				// or a target with a null LinkedCell, gives null.
				for( int i=0; i<CellList.Length-1; i++ ){
					int offX = CellList[i+1].x - CellList[i].x;
					int offY = CellList[i+1].y - CellList[i].y;
					if( offX != 0 ) {
						int dy = Mathf.Abs( y - CellList[i].y );
						int sx = CellList[i].x;
						if( x==sx && dy<dist ){
							target = CellList[i];
							dist = dy;
						}
					}
					else if( offY != 0 ){
						int dx = Mathf.Abs( x - CellList[i].x );
						int sy = CellList[i].y;
						if( y==sy && dx<dist ){
							target = CellList[i];
							dist = dx;
						}
					}
				}
				if( target != null ){
					retreat = target.GetRotue( x, y );
				}
			}
		}
		return retreat;
	}
	
	public MapRoute GetRouteToNearRoute2nd( Vector3 vPos, MapRoute.RouteCell rcell )
	{
		return null;
	}
	
	/*
	 * LinkCell
	 */
	private class LinkCell {
		public LinkCell( int x, int y )
		{
			this.x = x;
			this.y = y;
			mLinkedObject = null;
			mLinkedCell = null;
		}
		
		public LinkCell( int x, int y, LinkCell prev, LinkCell next )
		{
			this.x = x;
			this.y = y;
			mpPrev = prev;
			mpNext = next;
			mLinkedObject = null;
			mLinkedCell = null;
		}
		
		public LinkCell Next { get{ return mpNext; } }
		public LinkCell Prev { get{ return mpPrev; } }
		public MapObject LinkedObject{ get{ return mLinkedObject; } set{ mLinkedObject = value; } }
		public MapData.Cell LinkedCell{ get{ return mLinkedCell; } set{ mLinkedCell = value; } }
		
		public void setNext( LinkCell cell )
		{
			mpNext = cell;
			if( cell != null ){
				cell.mpPrev = this;
			}
		}
		/// <summary>
		/// Setting Prev also sets the previous cell's Next. During the search, each later child
		/// overwrites its parent's Next, so only Prev chains are meaningful.
		/// </summary>
		public void setPrev( LinkCell cell )
		{
			mpPrev = cell;
			if( cell != null ){
				cell.mpNext = this;
			}
		}
		
		//参照元
		public int x, y;
		private LinkCell mpPrev, mpNext;
		private MapObject mLinkedObject;
		private MapData.Cell mLinkedCell;
	};
	
	private MapGrid mMapGrid;
	
	// マップデータテーブル
	uint[,] mData;
	MapTable mTable;

	private bool mbPlayRouteGuid;
	
	/*
 	 *リストアニメーション用
	 */
	public List<MapRoute> mRouteList;
	
	private RouteAnimation mRouteAnimation;
	public tk2dAnimatedSprite mAnimation;
	public MapRoute[] mDisplayRoutes;
	public bool mAnimationShow;
	public RouteType mAnimationRouteNo;
}
