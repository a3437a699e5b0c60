/*
 * Singleton front for a map made of sibling MapData, MapArea and MapRouteGuid components, cached
 * in Awake. It forwards save, load, edit and object calls to MapData, then rebuilds the area and
 * route where the map shape changes. It converts between screen units and cell indices with
 * Niwatower.CellSize. It resolves touches in scrolled map coordinates, and in Start it registers
 * ProcTouchResult as the Pad touch callback.
 */
using UnityEngine;

[RequireComponent(typeof(MapData))]
public class MapGrid : MonoBehaviour
{
    static MapGrid mInstance;
    private MapRouteGuid mRouteGuid;
    private MapData mMapData;
    private MapArea mMapArea;

    public static MapGrid Instance { get { return mInstance; } }

    public tk2dSprite mSpriteMapCursor;
    public MapRoute DisplayTestRoute = null;
    public int nowMapDataIndex;

    /// <summary>
    /// The first instance becomes Instance; later instances destroy this component.
    /// </summary>
    void Awake()
	{
		if( mInstance == null ){
			mInstance = this;
		} else {
			DestroyObject( this );
		}

        this.mRouteGuid = this.GetComponent<MapRouteGuid>();
        this.mMapData = this.GetComponent<MapData>();
        this.mMapArea = this.GetComponent<MapArea>();
	}
	
	void Start ()
	{
        Pad.Instance.setCallBackTouchMap(ProcTouchResult);
	}
	
	void Update () 
	{
	}
	public void Hide()
	{
	}
	public void Show()
	{
		
	}
	public void SaveMap(int no)
	{
		mMapData.SaveMap(no);
		Library.LogTrade("マップセーブ完了");
	}
	public void LoadMap(int no)
	{
		// A negative index skips loading and keeps nowMapDataIndex, but the area and route are
		// still rebuilt from the data already held, so LoadMap(-1) acts as a refresh.
		if (no >= 0f)
		{
			nowMapDataIndex = no;
			mMapData.LoadMap(no);
		}
        mMapArea.Rebuild();
        mRouteGuid.Rebuild();
		Library.LogTrade ("マップロード完了");
	}
	public void clearMap()
	{
		
	}
	public void NewMap()
	{
		mMapData.NewMap();
		Library.LogTrade("マップ新規作成完了");
	}
	public void CommitMap()
	{
		mMapData.CommitCell();
        // Committed cells can change walkable routes, so the route guide is rebuilt here;
        // RevertMap does not rebuild.
        mRouteGuid.Rebuild();
		Library.LogTrade("マップコミット完了");
	}
	public void RevertMap()
	{
		mMapData.RevertCell();
		Library.LogTrade("マップリバート完了");
	}
	
	/// <summary>
	/// Truncates toward zero, so with a cell size of 32 an x of 100 gives cell 3, and any x from
	/// -31 to 31 gives cell 0.
	/// </summary>
	public static int GetCellXFromScreen(float x)
	{
		return (int)(x / (int)Niwatower.CellSize);
	}
	public static int GetCellYFromScreen(float y)
	{
		return (int)(y / (int)Niwatower.CellSize);
	}
	public static float GetScreenFromCellX(int x)
	{
		return x * (int)Niwatower.CellSize;		
	}
    /// <summary>
    /// The float is truncated first, so 2.9 maps to the origin of cell 2, not 2.9 cells.
    /// </summary>
    public static float GetScreenFromCellX(float x)
    {
        return GetScreenFromCellX((int)x);        
    }
    public static float GetScreenFromCellY(int y)
	{
		return y * (int)Niwatower.CellSize;		
	}
    public static float GetScreenFromCellY(float y)
    {
        return GetScreenFromCellY((int)y);
    }
	
	public bool BuildGrid(MapTable tbl)
	{
		mMapData.Build ();
		return true;
	}
	public MapTable getMapTable()
	{
		return mMapData.getMapTable();
	}
	/// <summary>
	/// Sets the base chip type of a cell; the OnChipType overload below sets the layer on top and
	/// logs the change.
	/// </summary>
	public void changeMapData(int x, int y, MapData.Cell.ChipType type)
	{
		mMapData.SetSell (x, y, type);
	}
    public void changeMapData(int x, int y, MapData.Cell.OnChipType type)
    {
        Library.LogTrade( "Change changeMapData type=" + type );
        mMapData.SetSell(x, y, type);
    }
    public void changeMapObject(int x, int y, MapData.Cell.ObjectType type)
    {
        Library.LogTrade("Change MapObject type=" + type );

        // 既にオブジェクトがあるなら消す
        MapData.Cell cell = this.getCellFromCellPos((uint)x, (uint)y);
        if( cell.LinkedObject != null ) {
            this.mMapData.DeleteMapObject(cell);
        }

        mMapData.AddMapObject(x, y, type);
    }
    public void deleteMapObject(int x, int y)
    {
        Library.LogTrade("Delete MapObject " + x + "," + y);

        // オブジェクトがあるなら消す
        MapData.Cell cell = this.getCellFromCellPos((uint)x, (uint)y);
        if (cell.LinkedObject != null)
        {
            this.mMapData.DeleteMapObject(cell);
        }
    }
    public void deleteMapObject(MapData.Cell cell)
    {
        mMapData.DeleteMapObject( cell );
    }
    public MapData.Cell getCellFromPosition(Vector2 vPos)
    {
        return mMapData.getCellFromPosition(vPos);
    }
    /// <summary>
    /// True exactly when MapData finds a cell at that position.
    /// </summary>
    public bool getCellFromPositionOk(Vector2 vPos)
    {
        if (mMapData.getCellFromPosition(vPos) != null) return true;
        return false; 
    }

    public MapData.Cell getCellFromCellPos(Vector2 vCell)
    {
        return mMapData.GetCell((uint)vCell.x, (uint)vCell.y);
    }

    public MapData.Cell getCellFromCellPos( uint x, uint y )
    {
        return mMapData.GetCell(x, y);
    }
	
	public uint GridWidth
	{
		get { return mMapData.getTableValidWidth(); }
		set { mMapData.setTableValidWidth(value); }
	}
	public uint GridHeight
	{
		get { return mMapData.getTableValidHeight(); }
		set { mMapData.setTableValidHeight(value); }
	}

	public Pad.TouchResult getTouchInstance(int touchX, int touchY)
	{
		// Raw touch coordinates are first corrected for stage scroll and then truncated to whole
		// units.
		int x, y;
		Vector2 scrolled = StageScroller.Instance.GetScrolledPosition( new Vector2(touchX, touchY)  );
        x = (int)scrolled.x;
        y = (int)scrolled.y;
		
		Pad.TouchResult result = mMapData.getTouchMapObject(x, y);
		// Map objects are tested first, so an object standing on a cell wins the touch, and the
		// cell is only tried when no object was hit.
		if (result.isFailed()) result = mMapData.getTouchMapData (x, y);
		return result;
	}
    public Pad.TouchResult getTouchMapObject(int touchX, int touchY)
    {
        Vector2 scrolled = StageScroller.Instance.GetScrolledPosition(new Vector2(touchX, touchY));

        return mMapData.getTouchMapObject((int)scrolled.x, (int)scrolled.y);

    }

    public MapObject[] getMapObjects()
    {
        return mMapData.getMapObjects();
    }

	/// <summary>
	/// Snaps the cursor to the origin of the touched cell: with a cell size of 32, a scrolled x of
	/// 70 becomes cell 2 and a screen x of 64. Nothing happens if no cursor sprite is assigned.
	/// </summary>
	public void showCursor( float touchX, float touchY )
	{
		if (mSpriteMapCursor) {

            Vector2 scrolled = StageScroller.Instance.GetScrolledPosition(new Vector2(touchX, touchY));
            Vector2 screen = new Vector2(GetScreenFromCellX(GetCellXFromScreen(scrolled.x)), GetScreenFromCellY(GetCellYFromScreen(scrolled.y)));

            mSpriteMapCursor.enabled = true;
			mSpriteMapCursor.transform.localPosition = new Vector3(screen.x, screen.y);
		}
	}
	
	public void hideCursor()
	{
		if (mSpriteMapCursor){
			mSpriteMapCursor.enabled = false;
		}
	}
	
	public enum SearchObjectType
	{
		EnemyBase,
		PlayerBase
	}
	
	/// <summary>
	/// Called by Pad for map touches and branches on the touched result's name.
	/// </summary>
	public void ProcTouchResult( Pad.TouchResult result )
	{
		if (result.name == "PlayerCastle")
		{
		}
		else if (result.name == "PlayerTrap")
		{
		}
		else if (result.name == "PlayerVacant")
		{
		}
	}

	/// <summary>
	/// Returns null if the type matches neither case.
	/// </summary>
	public MapObject SearchMapObject(SearchObjectType type, uint index)
	{
		MapObject detected = null;
		switch (type)
		{
		case SearchObjectType.PlayerBase: detected = mMapData.GetPlayerBase(index); break; 
		case SearchObjectType.EnemyBase : detected = mMapData.GetEnemyBase(index); break;
		}
			
		return detected;
	}
	
	public MapObject SearchMapObjectInArea(SearchObjectType type, AreaRect rect, uint index)
	{
		MapObject detected = null;
		switch (type)
		{
		case SearchObjectType.PlayerBase: detected = mMapData.GetPlayerBaseInArea (rect, index); break; 
		case SearchObjectType.EnemyBase: detected = mMapData.GetEnemyBaseInArea (rect, index); break;
		}
		return detected;
	}
	
	
	public uint SearchMapObjectCount(SearchObjectType type)
	{
		uint count = 0;
		switch (type)
		{
		// Player bases are not counted here, so this type yields 0.
		case SearchObjectType.PlayerBase:
			break;
		case SearchObjectType.EnemyBase:
			count = mMapData.GetEnemyBaseCount();
			break;
		}
		return count;
	}
	
	public int GetnowMapDataIndex()
	{
		return nowMapDataIndex;		
	}
}
