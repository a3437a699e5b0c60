/*
 * Keeps the camera on the battle front. Every mSearchInterval seconds it builds bounding
 * rectangles around the living player and enemy characters inside the current area. It then picks
 * a camera X from the nearer of two offsets from those rectangles and sends it to StageScroller.
 * DisplayRect and a wider SightRect are stored for visibility checks. Rebuild must run so that
 * Area comes from MapArea before the results mean anything. No update is made while GameManager
 * reports the area result.
 */
using UnityEngine;

public class MapLine : MonoBehaviour
{
    /// <summary>
    /// Axis-aligned bounds of a set of points, stored in Vertex by Orient index, with every edge
    /// clamped into LimitRect.
    /// </summary>
    [System.Serializable]
    public class FrontLineRect
    {
        Rect LimitRect;
        private bool bNoData;
        public float[] Vertex;

        public FrontLineRect(Rect limitRect)
        {
            this.LimitRect = limitRect;
            this.Vertex = new float[4];
            this.bNoData = true;
        }

        public bool isNoData()
        {
            return this.bNoData;
        }

        public void AddData(Vector3 vPos)
        {
            // The first point sets all four edges, and each later point only widens the box.
            if( this.bNoData ) 
            {
                this.Right = this.Left = vPos.x;
                this.Bottom = this.Top = vPos.y;
                this.bNoData = false;
            }
            else
            {
                if (vPos.x < this.Left)
                {
                    this.Left = vPos.x;
                }
                else if (vPos.x > this.Right)
                {
                    this.Right = vPos.x;
                }

                if (vPos.y < this.Bottom)
                {
                    this.Bottom = vPos.y;
                }
                else if (vPos.y > this.Top)
                {
                    this.Top = vPos.y;
                }
            }
        }
        public float Top
        {
            get { return this.Vertex[(int)Orient.Up]; }
            // Clamping pins out-of-range points to the limit: with LimitRect x from 0 to 1000, a
            // point at x 1200 sets Right to 1000.
            set { this.Vertex[(int)Orient.Up] = Mathf.Clamp( value, this.LimitRect.yMin, this.LimitRect.yMax ); }
        }
        public float Bottom
        {
            get { return this.Vertex[(int)Orient.Down]; }
            set { this.Vertex[(int)Orient.Down] = Mathf.Clamp(value, this.LimitRect.yMin, this.LimitRect.yMax); }
        }
        public float Left
        {
            get { return this.Vertex[(int)Orient.Left]; }
            set { this.Vertex[(int)Orient.Left] = Mathf.Clamp(value, this.LimitRect.xMin, this.LimitRect.xMax); }
        }
        public float Right
        {
            get { return this.Vertex[(int)Orient.Right]; }
            set { this.Vertex[(int)Orient.Right] = Mathf.Clamp(value, this.LimitRect.xMin, this.LimitRect.xMax); }
        }

        public float Width { get { return this.Right - this.Left; } }
        public float Height { get { return this.Top - this.Bottom; } }

        public Rect GetRect()
        {
            return new Rect(this.Left, this.Top, this.Right - this.Left, this.Top - this.Bottom);
        }

        /// <summary>
        /// Fixed at 1, and this value is passed to both the camera scale request and the scroller.
        /// </summary>
        public float CameraScale
        {
            get
            {
                return 1.0f;
            }
        }
    }

    /// <summary>
    /// Num equals the four edges and matches the Vertex length.
    /// </summary>
    public enum Orient
    {
        Up,
        Down,
        Left, 
        Right,
        Num
    }

    public Rect Area;
    public Rect DisplayRect;
    public Rect SightRect;
    public FrontLineRect DisplayFrontLinePlayer;
    public FrontLineRect DisplayFrontLineEnemy;
    /// <summary>
    /// Seconds between front-line searches, accumulated from Time.deltaTime in Update.
    /// </summary>
    public float mSearchInterval = 5.0f;
    public float mTimer = 0;

    public MapRoute MainRoute; 
    public MapRoute.RouteCell BattleCell; 
    public int BattleCellIndex; 

    static MapLine mInstance;
    public static MapLine Instance { get { return mInstance; } }
    public Rect CameraRect { get { return this.DisplayRect; } }

    void Awake()
    {
        if( mInstance == null ){
            mInstance = this;
        } else {
            DestroyObject( this );
        }
    }

    void Start()
    {
        this.mTimer = 0.0f;
        this.UpdateLine();
    }

    void Update()
    {
        this.mTimer = this.mTimer + Time.deltaTime;
        if (this.mTimer > this.mSearchInterval)
        {
            this.UpdateLine();
            this.mTimer = 0.0f;
        }
    }

    private void UpdateLine()
    {
        if( !GameManager.Instance.isPlayAreaResult() )
        {
            FrontLineRect PlayerFrontLine = SearchNiwatoriFrontLine();
            FrontLineRect EnemyFrontLine = SearchEnemyFrontLine();

            // With a screen width of 960, an enemy Left of 2000 gives 1680 and a player Right of
            // 1500 gives 780. The smaller, 780, is used, so the view favours whichever side is
            // further left.
            float enemyTargetX = EnemyFrontLine.Left - Niwatower.ScreenWidth / 3;
            float ToY = EnemyFrontLine.Top - Niwatower.ScreenHeight / 3;
            if (enemyTargetX < this.Area.xMin) enemyTargetX = this.Area.xMin;
            if (ToY < this.Area.yMin) ToY = this.Area.yMin;
            float playerTargetX = PlayerFrontLine.Right - Niwatower.ScreenWidth * 3/ 4;
            float ToY2 = PlayerFrontLine.Top- 30;
            float ToY3 = PlayerFrontLine.Bottom - 80f;
            if (playerTargetX < this.Area.xMin) playerTargetX = this.Area.xMin;


            tk2dCamera.inst.ReqForceScale = PlayerFrontLine.CameraScale;

            float ResultX = 0;
            float ResultY = 40;
            if (enemyTargetX < playerTargetX)
            {
                ResultX = enemyTargetX;
            }
            else
            {
                ResultX = playerTargetX;
            }
            // The upper bound keeps at least a third of a screen of area to the right of the
            // view's left edge.
            ResultX = Mathf.Clamp(ResultX, 0, this.Area.xMax - Niwatower.ScreenWidth / 3);

            StageScroller.Instance.SetTargetPoint(new Vector2(ResultX,ResultY), PlayerFrontLine.CameraScale);
            this.DisplayRect = new Rect(ResultX, ResultY, Niwatower.ScreenWidth , Niwatower.ScreenHeight);
            // SightRect shares DisplayRect's right edge but reaches 64 units further left, and it
            // extends a quarter screen height both below and above.
            this.SightRect = new Rect(ResultX-64, ResultY - Niwatower.ScreenHeight/4, Niwatower.ScreenWidth + 64, Niwatower.ScreenHeight + Niwatower.ScreenHeight/2 );

            this.DisplayFrontLinePlayer = PlayerFrontLine;
            this.DisplayFrontLineEnemy = EnemyFrontLine;
        }
    }
    private void UpdateBattleLine()
    {
    }

    public void Rebuild()
    {
        this.Build();
    }
    private void Build()
    {
        Library.LogTrade("Build MapLine");
        this.Area = MapArea.Instance.AreaRect;
        // Moving y keeps the height, so the whole area shifts down 64 units.
        this.Area.y -= 64.0f;

        this.MainRoute = MapRouteGuid.Instance.MainRoute;
        if (this.MainRoute != null) {
            // BattleCell starts at the first cell of the main route when one exists.
            this.BattleCell = this.MainRoute.GetRouteCell( 0 );
        }
        this.UpdateLine();
    }

    private FrontLineRect SearchNiwatoriFrontLine()
    {
        return SearchFrontLine( IDUser.IDCategory.PlayerStatus );
    }

    private FrontLineRect SearchEnemyFrontLine()
    {
        FrontLineRect EnemyFrontLine = SearchFrontLine( IDUser.IDCategory.EnemyStatus );

        if (EnemyFrontLine.isNoData())
        {
            // With no living enemy in the area the enemy box collapses to the area's top-right
            // corner, which pushes the enemy candidate far right so the player side decides the
            // camera.
            EnemyFrontLine.Right = EnemyFrontLine.Left = this.Area.xMax;
            EnemyFrontLine.Bottom = EnemyFrontLine.Top = this.Area.yMax;
        }

        return EnemyFrontLine;
    }

    private FrontLineRect SearchFrontLine(IDUser.IDCategory category)
    {
        // The player box has no such default, so with no points it keeps its zero vertices.
        FrontLineRect FrontLine = new FrontLineRect( this.Area );
        
        charaStatus[] Targets = StageCasher.Instance.SearchObjectsWithCategory<charaStatus>( category );
        foreach( charaStatus target in Targets ) 
        {
            Vector3 v3Pos = target.getPoint();

            //死んでいる
            if (target.getLife() <= 0)
            {
                continue;
            }
            //真っ暗ゾーンにいる
            Vector3 vCellPos = new Vector3(v3Pos.x / (int)Niwatower.CellSize, v3Pos.y / (int)Niwatower.CellSize, 0);
            if( !MapArea.Instance.isExistInCurrentArea( vCellPos ) )
            {
                continue;
            }

            FrontLine.AddData( v3Pos );
        }

        if( category == IDUser.IDCategory.PlayerStatus ) 
        {
            MapObject PlayerBase = StageCasher.Instance.SearchObjectWithCategory<MapObject>( IDUser.IDCategory.PlayerBase );

            if (PlayerBase)
            {
                // The player base counts toward the player front, offset 64 units on each axis
                // from its local position.
                Vector3 v3Pos = PlayerBase.transform.localPosition + new Vector3( 64, 64, 0 );

                FrontLine.AddData( v3Pos );
            }
        }

        return FrontLine;
    }

    public bool isExistCurrentView(Vector3 vPos)
    {
        // Rect.Contains on a Vector3 uses only x and y.
        return this.DisplayRect.Contains( vPos );
    }

    public bool isExistSightView(Vector3 vPos)
    {
        return this.SightRect.Contains(vPos);
    }
}
