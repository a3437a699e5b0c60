/*
 * Holds an ordered list of route cells in grid coordinates, plus the map objects the route starts
 * and ends at, and answers queries over it. Cells are added in order by Append, and StartCell,
 * EndCell and GetCell look cells up again by position through the MapGrid singleton. The
 * nearest-cell and on-route tests measure the distance from a position to each cell. PlayAnimation
 * stores a RouteAnimation, which UpdateAnimation then feeds the current cell list each call, until
 * StopAnimation drops it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
	ルートクラス
	ルートに関しての処理を纏める
 */
[System.Serializable]
public class MapRoute
{
	//コンストラクタ
	public MapRoute()
	{
		// The capacity of 15 only presizes the list; Append can grow the route past it.
		loadlist = new List<RouteCell>( 15 );
	}
	
	public int Length {
		//ルートの長さ
		get {
			return loadlist.Count;
		}
	}
	
	public RouteCell[] List {
		//ルートリストをすべて参照
		get {
			// The array is a new snapshot, so changing it leaves the route alone, but its
			// RouteCell elements are the same objects the route holds.
			return loadlist.ToArray();
		}
	}
	
	public MapData.Cell StartCell {
		//始まりのマップチップ
		get {
			MapData.Cell cell = null;
			if( loadlist.Count > 0 ){
				// An empty route gives null; otherwise the first cell's grid position is looked up
				// through MapGrid.
				cell = MapGrid.Instance.getCellFromCellPos( loadlist[0].Position );
			}
			return cell;
		}
	}
	
	public MapData.Cell EndCell {
		//終わりのマップチップ
		get {
			MapData.Cell cell = null;
			if( loadlist.Count > 0 ){
				cell = MapGrid.Instance.getCellFromCellPos( loadlist[loadlist.Count-1].Position );
			}
			return cell;
		}
	}
	
	public MapData.Cell GetTheNearestCell( Vector3 vPosition )
	{
		/*
		受け取った座標情報から一番近いRootリスト内のマップチップを返す
		*/
		bool bFirst = true;
		float nearestLength = 0f;
		MapData.Cell target1st = null;
		foreach( RouteCell rc in loadlist )
		{
			Vector2 posLoadlist = rc.Position;
			// vPosition loses z on conversion to Vector2 and is measured against raw grid
			// coordinates, unlike GetTheNearestNextCell, which first scales the cells by CellSize.
			float comparedLength = Vector2.Distance(vPosition,posLoadlist);
			if( bFirst )
			{
				nearestLength = comparedLength;
				bFirst = false;
				target1st = MapGrid.Instance.getCellFromCellPos( posLoadlist );
			}
			else{
				// The comparison is strict, so on equal distances the earliest cell in the list is
				// kept; an empty route returns null.
				if( comparedLength < nearestLength ){
					nearestLength = comparedLength;
					target1st = MapGrid.Instance.getCellFromCellPos( posLoadlist );
				}
			}
		}
		return target1st;
	}
	
	public MapData.Cell GetTheNearestNextCell( Vector3 vPosition )
	{
		/*
		受け取った座標情報から一番近いRootリスト内のマップチップを返す
		*/
		bool bFirst = true;
		float nearestLength = 0f;
		MapData.Cell target = null;
		// The last cell is never measured, and the result is the cell after the nearest one (index
		// i+1). With cells (0,0),(1,0),(2,0) and a position nearest the scaled (1,0), index 1 wins
		// and GetCell(2) returns the cell at (2,0). Fewer than two cells gives null.
		for( int i=0; i<loadlist.Count-1; i++ )
		{
			RouteCell rc = loadlist[i];
			Vector2 posLoadlist = rc.Position;
			// Scaling turns grid coordinates into the same units as vPosition before measuring.
			posLoadlist.x *= Niwatower.CellSize;
			posLoadlist.y *= Niwatower.CellSize;
			float comparedLength = Vector2.Distance(vPosition,posLoadlist);
			bool bEnter = false;
			if( bFirst ){
				bFirst = false;
				bEnter = true;
			}
			else{
				if( comparedLength < nearestLength ) {
					bEnter = true;
				}
			}
			if( bEnter ){
				nearestLength = comparedLength;
				target = GetCell( (uint)(i+1) );
			}
		}
		return target;
	}
	
	public bool GetisRoot( Vector3 vPosition )
	{
		/*
		受け取った座標がルート上にあるかどうかを返す
		*/
		bool bFirst = true;
		float nearestLength = 0f;
		// As with GetTheNearestNextCell, the last cell is skipped. With fewer than two cells
		// nearestLength stays 0 and the method returns true.
		for( int i=0; i<loadlist.Count-1; i++ )
		{
			RouteCell rc = loadlist[i];
			Vector2 posLoadlist = rc.Position;
			posLoadlist.x *= Niwatower.CellSize;
			posLoadlist.y *= Niwatower.CellSize;
			float comparedLength = Vector2.Distance(vPosition,posLoadlist);
			bool bEnter = false;
			if( bFirst ){
				bFirst = false;
				bEnter = true;
			}
			else{
				if( comparedLength < nearestLength ) {
					bEnter = true;
				}
			}
			if( bEnter ){
				nearestLength = comparedLength;
			}
		}
		// A position counts as on the route only while its nearest measured cell is closer than
		// about one and a half cell sizes.
		if( nearestLength >= (Niwatower.CellSize*3)/2 ){
			return false;
		}
		return true;
	}
	
	/*
		ルートリストのインデックス
	 */
	public RouteCell GetRouteCell(uint index)
	{
		//指定の番号のRouteCellオブジェクトを取得
		RouteCell cell = null;
		// The index is unsigned, so only an index past the end can miss, and that yields null.
		if( index < loadlist.Count ){
			cell = loadlist[(int)index];
		}
		return cell;
	}
	
	public MapData.Cell GetCell( uint index )
	{
		//指定の番号のマップチップの取得（無かったらnull）
		MapData.Cell cell = null;
		// This also yields null when no MapGrid instance exists.
		if( index < loadlist.Count && MapGrid.Instance!=null){
			RouteCell rc = loadlist[(int)index];
			cell = MapGrid.Instance.getCellFromCellPos( (uint)rc.x, (uint)rc.y );
		}
		return cell;
	}
	
	/// <summary>
	/// There is no check for adjacency or duplicates; the order of calls alone sets the route
	/// order.
	/// </summary>
	public void Append( MapData.Cell cell, int x, int y )
	{
		//ルートに加える
		loadlist.Add( new RouteCell( cell, x, y ) );
	}
	
	public void ReBuild( List<Vector2> routelist )
	{
	}
	
	public void PlayAnimation( RouteAnimation animation )
	{
		//ルートアニメーション開始
		mAnimation = animation;
		if( mAnimation != null ){
			// The list is passed by reference, so the animation sees this route's list as it is,
			// not a copy.
			mAnimation.BeginAnimation( loadlist );
		}
	}
	
	public void ResetAnimation()
	{
		//ルートアニメーションの初期化
		if( mAnimation!=null ){
			mAnimation.ResetAnimation();
		}
	}
	
	public void UpdateAnimation()
	{
		//ルートアニメーションの更新
		if( mAnimation!=null ){
			// The list is handed over again on every update, so the animation follows whatever
			// list this route holds, for example after CopyTo has replaced it.
			mAnimation.SetLoadList( loadlist );
			mAnimation.update();
		}
	}
	
	public void StopAnimation()
	{
		//ルートアニメーションの停止
		if( mAnimation != null ){
			mAnimation.EndAnimation();
			// Once cleared, ResetAnimation and UpdateAnimation do nothing until PlayAnimation is
			// called again.
			mAnimation = null;
		}
	}
	
	public void CopyTo( MapRoute dest )
	{
		// GetRange makes a shallow copy. The list is new, but the RouteCell objects are shared
		// with dest. Start and terminal objects are not copied.
		dest.loadlist = loadlist.GetRange( 0, loadlist.Count );
	}
	
	
	//送られた座標が開始地点<->終了地点かどうか
	public bool sameStartToEnd( Vector2 start, Vector2 end )
	{
		// At least two cells are required, and only the first and last positions are compared; the
		// cells between them don't matter.
		if( loadlist.Count>=2 &&
		    start == loadlist[0].Position && end == loadlist[loadlist.Count-1].Position ){
			return true;
		}
		return false;
	}
	
	public bool sameStartToEnd( MapObject left, MapObject right )
	{
		// Objects are matched by their x,y position, not by identity, so any object at those
		// coordinates matches.
		return sameStartToEnd(new Vector2(left.x,left.y), new Vector2(right.x,right.y) );
	}
	
	public bool sameStart( MapObject startobj )
	{
		if( StartObject != null ){
			return StartObject.Equals( startobj );
		}
		return false;
	}
	
	public bool sameTerminal( MapObject endobj )
	{
		if( TerminalObject != null ){
			return TerminalObject.Equals( endobj );
		}
		return false;
	}
	
	public bool Intersect( float x, float y )
	{
		//xyとピッタリ同じマップチップか
		return Intersect( (int)x, (int)y );
	}
	public bool Intersect( int x, int y )
	{
		//xyとピッタリ同じマップチップか
		if( loadlist!=null ){
			foreach( RouteCell r in loadlist ) {
				if( r.x == x && r.y == y ) return true;
			}
		}
		return false;
	}
	
	public int GetStartId()
	{
		// The Unity object test is false for a missing or destroyed object, and then -1 is
		// returned.
		if( StartObject ){
			MapObject mapObject = StartObject.GetComponent<MapObject>();
			if( mapObject ){
				return mapObject.ID;
			}
		}
		return -1;
	}
	public int GetTarminalId()
	{
		if( TerminalObject ){
			MapObject mapObject = TerminalObject.GetComponent<MapObject>();
			if( mapObject ){
				return mapObject.ID;
			}
		}
		return -1;
	}
	
	public bool isSameTagTarminal( string tag )
	{
		if( TerminalObject && TerminalObject.tag == tag ){
			return true;
		}
		return false;
	}
	
	
	//ルートマス
	[System.Serializable]
	public class RouteCell
	{
		public RouteCell()
		{
			// The field initializers have already set x and y to 0, so a default cell sits at
			// (0,0) with no linked cell.
			Set( null, x, y, OwnerType.Missing );
		}
		
		public RouteCell( MapData.Cell cell, int x, int y )
		{
			Set( cell, x, y, OwnerType.Missing );
		}
		
		private void Set( MapData.Cell cell, int x, int y, OwnerType type )
		{
			this.x = x;
			this.y = y;
			this.Owner = type;
			LinkedCell = cell;
		}
		
		//マップエディタのので座標を返す
		public Vector2 Position {
			get {
				return new Vector2(x, y);
			}
		}
		
		public MapRoute GetRotue( int FromX, int FromY )
		{
			/*
			指定座標からこのマップチップの最短ルートを返す
			*/
			MapRoute route = null;
			// Builds an L-shaped path: first along X on row FromY, then along Y on column x. The
			// starting cell is appended but this cell is not. For example, from (1,3) to this cell
			// at (4,1) it appends (1,3),(2,3),(3,3) and then (4,3),(4,2). The starting point equal
			// to this cell gives an empty route, and a null LinkedCell gives null.
			int subX = x - FromX;
			int subY = y - FromY;
			if( LinkedCell != null )
			{
				route = new MapRoute();
				//まずX座標で行く
				int dirX = (subX>0) ? 1 : -1;
				for( int nowX=FromX; nowX!=x; nowX+=dirX )
				{
					MapData.Cell cell = MapGrid.Instance.getCellFromCellPos( (uint)nowX, (uint)FromY );
					route.Append( cell, nowX, FromY );
				}
				
				int dirY = (subY>0) ? 1 : -1;
				for( int nowY=FromY; nowY!=y; nowY+=dirY )
				{
					MapData.Cell cell = MapGrid.Instance.getCellFromCellPos( (uint)x, (uint)nowY );
					route.Append( cell, x, nowY );
				}
			}
			return route;
		}
		
		public enum OwnerType {
			Missing = 0,
			Player,
			Enemy,
		}
		public int x = 0, y = 0;
		public OwnerType Owner = OwnerType.Missing;
		public MapData.Cell LinkedCell;
	}
	
	//フィールド
	public List<RouteCell> loadlist;
	private RouteAnimation mAnimation;
	public MapObject StartObject;
	public MapObject TerminalObject;
}
