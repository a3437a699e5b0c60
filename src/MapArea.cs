/*
 * Splits the map grid into horizontal areas that each run between two consecutive bases, tracks
 * which area is current, and keeps every other system in step when that area changes. It also
 * holds MapTable, which packs each cell's chip, on-chip and object codes into one uint and saves
 * or loads the table. Rebuild must run before the areas are used: it counts enemy bases, builds
 * every area rectangle and selects area 0. During play, Update watches ViewArea and calls SetArea,
 * which restores objects, rebuilds routes and lines, and hides cells outside the visible band. The
 * player-base and enemy-base lookups are cached and refreshed once on the next Update after each
 * change.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// マップの入るエリアの管理クラス
/// マップチップをエリアの数によって分割しアクセス独立した
/// 消失範囲外であれば更新処理を削ることが出来る
/// </summary>
public class MapArea: MonoBehaviour {
		/// <summary>
		/// Singleton slot that Awake fills with the first instance.
		/// </summary>
		static MapArea mInstance = null;
		public static MapArea Instance { get{return  mInstance;}}
		public AreaRect mCurrentAreaRect;//!< 現在のエリア
		public int ViewArea;//!< 現在表示しているエリア番号
		public tk2dSprite mAreaDisplayObject;//!< エリア表示オブジェクト
		public bool AreaDisplay;//!< エリア表示
		public AreaRect[] mListAreas;//!< すべてのエリア
		/// <summary>
		/// Area count from the number of enemy bases. It is set in Rebuild and bounds SetArea and
		/// the ViewArea clamp in Update.
		/// </summary>
		uint mEndArea;//!< 最終地点が何番目のエリアにあるか
		MapObject mCurrentPlayerBase;//!< キャッシュ用なので直接アクセスは禁止
		MapObject mCurrentEnemyBase;//!< キャッシュ用なので直接アクセスは禁止
		/// <summary>
		/// Set by Rebuild, SetArea and AreaNext. Update refreshes the two cached bases and plays
		/// the route animation once, then clears the flag.
		/// </summary>
		bool AreaAnimationUpdateFlag;//!< エリアアニメーションの更新を行うか
		/// <summary>
		/// X offset added to the clipping rect while scrolling. BeginAreaScroll resets it to zero
		/// and MoveAreaScroll grows it each frame.
		/// </summary>
		Vector2 mAnimationScroll;
		MapLine mMapLine;
		bool bAreaScroll;

	/// <summary>
	/// 各種パラメータの初期化
	/// </summary>
		public void Init()
		{
			ViewArea = 0;
		}

	/// <summary>
	/// 現在エリアを取得取得
	/// </summary>
	/// <returns>現在エリア</returns>
		public uint CurrentArea{
			get{
			return (uint)mCurrentAreaRect.Area;
			}
		}

		public uint EndArea{
			get{
			return mEndArea;
			}
		}

		public uint RestAreaNum{
			get
			{
			return EndArea-CurrentArea;
			}
		}

		public int AreaCellLeft{
			get
			{
				return mCurrentAreaRect.left;
			}
		}

		public int AreaCellTop{
			get
			{
				return mCurrentAreaRect.top;
			}
		}

		public int AreaCellRight{
			get
			{
				return mCurrentAreaRect.right;
			}
		}

		public int AreaCellBottom{
			get
			{
				return mCurrentAreaRect.bottom;
			}
		}

		public float AreaPosLeft {
			get
			{
			return mCurrentAreaRect.PositionLeft;
			}
		}
		public float AreaPosRight {
			get
			{
			return mCurrentAreaRect.PositionRight;
			}
		}
		public float AreaPosTop {
			get
			{
			return mCurrentAreaRect.PositionTop;
			}
		}
		public float AreaPosBottom {
			get
			{
				return mCurrentAreaRect.PositionBottom;
			}

		}

		/// <summary>
		/// Clipping rect of the current area. While scrolling, it is shifted by the accumulated
		/// scroll offset, so after one second the centre has moved about 100.67 units right.
		/// </summary>
		public Rect AreaRect{
			get{
				Rect rect = mCurrentAreaRect.GetClipingRect();
				if (isAreaScroll()) {rect.center += mAnimationScroll;} 
				return rect;
			} 
		}

		public AreaRect CurrentAreaRect{
			get{
				return mCurrentAreaRect;
			}
		}

		public string AreaName{
			get{
				return "Area " + (CurrentArea + 1);
			}
		}

		/// <summary>
		/// Rect of the area before ViewArea, or the current rect when ViewArea is 0. CullingOutArea
		/// uses it to keep the previous area's left edge visible.
		/// </summary>
		public AreaRect PrevAreaRect{
			get{
				AreaRect rect = CurrentAreaRect;
				if (0 < ViewArea) { 
					rect = GetAreaRect((uint)ViewArea - 1);
				}
				return rect;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			// The first instance becomes Instance. Any later one removes only this component and
			// leaves its GameObject in place.
			if (mInstance == null) {
				mInstance = this;
			} else {
				Destroy (this);
			}
		}

		void Start()
		{
			mMapLine = GetComponent<MapLine>();
		}

		/// <summary>
		/// mEndArea must be set first because CalcurationAreas uses it for the array size and the
		/// loop bound. After that, area 0 becomes current and the flag makes the next Update cache
		/// its bases.
		/// </summary>
		public void Rebuild()
		{
			mEndArea = MapGrid.Instance.SearchMapObjectCount(MapGrid.SearchObjectType.EnemyBase);
			CalcurationAreas();
			mCurrentAreaRect = GetAreaRect(0);
			AreaAnimationUpdateFlag = true;
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			// Outside the GamePlay flow, nothing here runs, including the cache refresh and the
			// area sync.
			if (GameManager.Instance.GetFlow() != GameManager.GameFlow.GamePlay) {
				// ゲーム中のみ更新する
				return;
			}
			
			if (isAreaScroll()) {
				MoveAreaScroll();
			}

			if (AreaAnimationUpdateFlag) {
				mCurrentPlayerBase = _GetPlayerBaseInCurrentArea();
				mCurrentEnemyBase = _GetEnemyBaseInCurrentArea();

				MapRouteGuid.Instance.PlayRouteAnimation();
				AreaAnimationUpdateFlag= false;
			}

			// ViewArea is a public int, so other code can change it to switch areas. A negative
			// value becomes a huge uint (-1 becomes 4294967295) and is clamped to EndArea.
			uint viewArea = (uint)ViewArea;
			if (viewArea != CurrentArea) {
				if (viewArea > EndArea) {
					viewArea = EndArea;
				}
				SetArea(viewArea);
			}

			if(mAreaDisplayObject)
			{
				if(AreaDisplay)
				{
					// Places the marker one cell right of the area's right edge at its bottom, at
					// z -600, and scales it to the area size.
					mAreaDisplayObject.transform.localPosition = new Vector3(AreaPosRight+Niwatower.CellSize,AreaPosBottom,-600);
					mAreaDisplayObject.scale = new Vector3(mCurrentAreaRect.AreaWidth,mCurrentAreaRect.AreaHeight,1);
				}
				else
				{
					// A zero scale hides the marker without disabling it.
					mAreaDisplayObject.scale = Vector3.zero;
				}
			}
		}

		/// <summary>
		/// 引数の番号のエリアをセットする
		/// </summary>
		/// <param name="areano">エリア番号</param>
		public void SetArea(uint areano)
		{
			// Numbers above EndArea are ignored, with no state change.
			if (areano <= EndArea) {
				mCurrentAreaRect = GetAreaRect(areano);
				// ViewArea is synced so that the next Update does not see a mismatch and call
				// SetArea again.
				ViewArea = (int)areano;

				// Objects come back first, then the route and line data are rebuilt for the new
				// rect, and cell culling runs last.
				RegistryMapObjects();
				MapRouteGuid.Instance.Rebuild();
				MapLine.Instance.Rebuild();
				UIManager.Instance.CreateUIStageNameAnimation(StageManager.Instance.StageAreaName);
				AreaAnimationUpdateFlag= true;
				CullingOutArea();
			}
		}

		/// <summary>
		/// 次のエリアをセットする
		/// </summary>
		public void AreaNext()
		{
			Library.LogConsole("Next Area " + mCurrentAreaRect.NextArea);
			// The next area number comes from the current rect itself.
			SetArea((uint)mCurrentAreaRect.NextArea);
			AreaAnimationUpdateFlag= true;
		}

		/// <summary>
		/// 現在エリア内にあるルートを取得する
		/// </summary>
		/// <param name="startX">始点X</param>
		/// <param name="startY">始点Y</param>
		/// <param name="endX">終点X</param>
		/// <param name="endY">終点Y</param>
		/// <returns>エリア内ならルートが返る。違う場合nullを返す</returns>
		public MapRoute GetRouteInArea(int startX, int startY , int endX , int endY)
		{
			// Both endpoints must lie inside the current area. Otherwise the route lookup is
			// skipped and null comes back.
			if (mCurrentAreaRect.Intersect(startX, startY) && mCurrentAreaRect.Intersect(endX, endY)) {
				return MapRouteGuid.Instance.GetRoute(startX, startY, endX, endY);
			}
			return null;
		}

		public bool isEndArea()
		{
			// True when the stage's current area index equals EndArea - 1, the last area.
			if (StageData.getNowArea() == EndArea - 1) {
					return true;
			}
			return false;
		}
		/// <summary>
		/// 位置が現在のエリア内にあるか
		/// </summary>
		/// <param name="position">位置</param>
		/// <returns></returns>
		public bool isExistInCurrentArea(Vector3 position)
		{
			return mCurrentAreaRect.Intersect(position);
		}

		/// <summary>
		/// オブジェクトが現在のエリア内にあるか
		/// </summary>
		/// <param name="obj">マップオブジェクト</param>
		/// <returns></returns>
		public bool isExistInCurrentArea(MapObject obj)
		{
			return mCurrentAreaRect.Intersect(obj.x, obj.y);
		}

		/// <summary>
		/// キャラクターが現在のエリア内にあるか
		/// </summary>
		/// <param name="character">キャラクター</param>
		/// <returns></returns>
		public bool isExistInCurrentArea(charaBase character)
		{
			return isExistInCurrentArea(character.transform.localPosition);
		}

		public int getExistArea(Vector3 position)
		{
			return -1;
		}
		public bool isExistSightView(Vector3 vPos)
		{
			return mMapLine.isExistSightView(vPos);
		}
		/// <summary>
		/// エリアを計算する
		/// </summary>
		void CalcurationAreas()
		{
			// エリアの数だけ範囲計算を行う
				mListAreas = new AreaRect[EndArea  ];

				// Area 0 runs from player base 0 to enemy base 0. Each later area i runs from
				// enemy base i-1 to enemy base i. When either base is not found, that slot is left
				// unassigned.
				for (uint i = 0; i <= EndArea; i++) {


					if (i == 0) {
						// Left edge is 3 cells before the start base, clamped to 0..end.x. With
						// start.x 10 and end.x 25, left is 7 and right is 27. The top is
						// GridHeight and the bottom is 0.
						MapObject startPoint = MapGrid.Instance.SearchMapObject (MapGrid.SearchObjectType.PlayerBase, 0);
						MapObject endPoint = MapGrid.Instance.SearchMapObject (MapGrid.SearchObjectType.EnemyBase, i);
						if (startPoint && endPoint) {
								//Culling
								int posX = Mathf.Clamp (startPoint.x - 3, 0, endPoint.x);

								//Areaの作成
								mListAreas [i] = new AreaRect ((int)i, posX, (int)MapGrid.Instance.GridHeight, endPoint.x + 2, 0);
						}
					} else {
							// Later areas use the previous enemy base as the start and extend 3
							// cells past the end base instead of 2.
							MapObject startPoint = MapGrid.Instance.SearchMapObject(MapGrid.SearchObjectType.EnemyBase, i - 1);
							MapObject endPoint = MapGrid.Instance.SearchMapObject(MapGrid.SearchObjectType.EnemyBase, i);
							if (startPoint && endPoint) {
											//Culling
											int posX = Mathf.Clamp(startPoint.x - 3, 0, endPoint.x);
									
											//Areaの作成
						         			 	mListAreas[i] = new AreaRect ((int)i, posX, (int)MapGrid.Instance.GridHeight, endPoint.x + 3, 0);
							}
					}
			}

				//カーソルの更新登録
				StageScroller.Instance.SetUpdate (true);
		}

		/// <summary>
		/// 引数のエリアのエリア範囲を返す
		/// </summary>
		/// <param name="area"></param>
		/// <returns></returns>
		AreaRect GetAreaRect(uint area)
		{
			// An out-of-range number returns a fresh all-zero rect instead of throwing.
			if (area < mListAreas.Length) {
				return mListAreas [area];
			}
				return new AreaRect(0, 0, 0, 0, 0);
		}

		/// <summary>
		/// 現在のエリア内にあるプレイヤーベースを返す。処理が重いので独立している
		/// </summary>
		/// <returns>プレイヤーベースを返す</returns>
		public MapObject GetPlayerBaseInCurrentArea()
		{
			// Returns the cached value only. After SetArea it stays the previous area's base until
			// the next Update in GamePlay refreshes it.
			return mCurrentPlayerBase;
		}

		/// <summary>
		/// 内部処理。現在のエリア内にあるプレイヤーベースを返す
		/// </summary>
		/// <returns>プレイヤーベースを返す</returns>
		MapObject _GetPlayerBaseInCurrentArea()
		{
			// Searches the current rect for the first player base. This is the costly call that
			// Update caches.
			return MapGrid.Instance.SearchMapObjectInArea(MapGrid.SearchObjectType.PlayerBase, CurrentAreaRect, 0);
		}

		/// <summary>
		/// 現在のエリア内にあるエネミーを返す。処理が重い。
		/// </summary>
		/// <returns>エネミーベースを返す</returns>
		public MapObject GetEnemyBaseInCurrentArea()
		{
			return mCurrentEnemyBase;
		}
		/// <summary>
		/// 内部処理
		/// </summary>
		/// <returns></returns>
		MapObject _GetEnemyBaseInCurrentArea()
		{
			// Searches the current rect for the first enemy base. Update caches the result in
			// mCurrentEnemyBase.
			return MapGrid.Instance.SearchMapObjectInArea(MapGrid.SearchObjectType.EnemyBase, CurrentAreaRect, 0);
		}

		/// <summary>
		/// エリア内のマップチップのマテリアルをリセットする。テクスチャ位置などを正常化する、、はず
		/// </summary>
		public void ResetAreaMapChipEffect()
		{
		// Columns run left..right and rows bottom..top, both inclusive. Cells the grid does not
		// return are skipped.
		for (int i = mCurrentAreaRect.left; i <= mCurrentAreaRect.right; i++) {
			for (int j = mCurrentAreaRect.bottom; j <= mCurrentAreaRect.top; j++) {
				MapData.Cell cell =  MapGrid.Instance.getCellFromCellPos((uint)i,(uint)j);
					if(cell != null)
					{
						cell.resetColor();
					}
				}
			}
		}

		/// <summary>
		/// 現在のエリア内のオブジェクトでカリングされている物などは戻してあげる
		/// </summary>
		void RegistryMapObjects()
		{
				// Walks the same inclusive cell range as ResetAreaMapChipEffect. Each linked
				// object inside the new area calls RegistryID.
				for (int i = mCurrentAreaRect.left; i <= mCurrentAreaRect.right; i++) {
						for (int j = mCurrentAreaRect.bottom; j <= mCurrentAreaRect.top; j++) {
							MapData.Cell cell =  MapGrid.Instance.getCellFromCellPos((uint)i,(uint)j);
								//カリングしている部分に何かが存在しているものをエリア内に登録
								if(cell != null && cell.LinkedObject)
								{

									cell.LinkedObject.RegistryID();
								}
						}
				}
		}
		/// <summary>
		/// エリアスクロールを開始する
		/// </summary>
		public void BeginAreaScroll()
		{
			bAreaScroll = true;
			mAnimationScroll = Vector2.zero;
		}
		/// <summary>
		/// エリアスクロールを終了する
		/// </summary>
		public void EndAreaScroll()
		{
			bAreaScroll = false;
		}

		/// <summary>
		/// エリアスクロールを動かす
		/// </summary>
		void MoveAreaScroll()
		{
			// Grows by about 100.67 units per second, whatever the frame rate. At 60 fps that is
			// about 1.68 per frame.
			mAnimationScroll.x += Time.deltaTime * 100.666666666666f;
		}

		/// <summary>
		/// エリアスクロールを行っているか
		/// </summary>
		/// <returns>行っている場合はtrue</returns>
		public bool isAreaScroll()
		{
			return bAreaScroll;
		}

		/// <summary>
		/// 前のエリアより左側と現在のエリアより先をカリングし、その間を表示する
		/// </summary>
		public void CullingOutArea()
		{
			Debug.Log("CullingOutArea");
			AreaRect prevAreaRect = PrevAreaRect;
			uint width = MapGrid.Instance.GridWidth;
			uint height = MapGrid.Instance.GridHeight;

			// The visible band starts 4 columns before the previous area's left edge, floored at
			// 0. It ends 8 columns past the current right edge, capped at the grid width. With
			// prev.left 7, right 27 and width 40, columns 0-2 are hidden, 3-34 shown and 35-39
			// hidden.
			uint areaPrevLeft = (uint)Mathf.Max(prevAreaRect.left - 4 ,0);
			uint areaPrevRight = (uint)Mathf.Min(AreaCellRight + 8 , (int)width);
			//前のエリアより左側をカリングする、レフトは前のエリア引く４
			for (uint i = 0; i < areaPrevLeft; i++) {
							// Every row in each column is affected, so culling works by column
							// only.
							for (uint j = 0; j < height; j++) {
								MapData.Cell cell =  MapGrid.Instance.getCellFromCellPos(i, j);
								if(cell != null)
								{
									cell.Hide();
								}
							}
			}

			//エリアを表示する
			for (uint i = areaPrevLeft; i < areaPrevRight; i++) {
							for (uint j = 0; j < height; j++) {
									MapData.Cell cell = MapGrid.Instance.getCellFromCellPos(i, j);
										if (cell != null) {
										cell.Show();
										}
							}
			}

			//エリアを超えた部分をカリングする
			for (uint i = areaPrevRight; i < width; i++) {
							for (uint j = 0; j < height; j++) {
									MapData.Cell cell = MapGrid.Instance.getCellFromCellPos(i, j);
										if (cell != null) {
											cell.Hide();
										}
							}
			}
		}
	}

/// <summary>
/// マップのチップ情報をビット単位で格納するテーブル
/// </summary>
public class MapTable{
        /// <summary>
        /// Chooses the storage backend that SaveTo and LoadFrom dispatch to.
        /// </summary>
        public enum SaveType{
            Asset,
            SaveData,
            Web,
        }
        /// <summary>
        /// Each field takes one byte: chip in bits 0-7, on-chip in 8-15, object in 16-23 and extra
        /// in 24-31.
        /// </summary>
        private const int BitShiftRange = 0x8;
        private const int BitShift_Chip = 0;
        private const int BitShift_OnChip = BitShiftRange * 1;
	private const int BitShift_Object = BitShiftRange*2;
	private const int BitShift_Ex = BitShiftRange*3;
    
    
        /// <summary>
        /// Indexed [row, column]. After the Data setter it is always allocated at the maximum stage
        /// size, and Column and Row mark the used part.
        /// </summary>
        private uint[,] mData;
        private uint mColumn;
        private uint mRow;
        private SaveType mSaveType;

        /// <summary>
        /// Starts as 1x1 with Asset storage. No array exists until Data, New, CreateTable or a load
        /// assigns one.
        /// </summary>
        public MapTable()
        {
            mColumn = 1;
            mRow = 1;
            mSaveType = SaveType.Asset;
        }
        public MapTable(uint column,uint row)
        {
            mColumn = column;
            mRow = row;
            mSaveType = SaveType.Asset;
        }

        public uint[,] Data { 
            get{ 
                return mData; } 
            set{
                // Allocates a maximum-size array, takes Row from the value's first dimension and
                // Column from its second, then copies. A value larger than the maximum throws
                // IndexOutOfRangeException during the copy.
                mData = getMaximunBrankTable();
                mColumn = (uint)value.GetLength(1);
                mRow = (uint)value.GetLength(0);
                for(uint x = 0; x < Column;x++)
                {
                    for(uint y = 0; y < Row;y++)
                    {
                        mData[y, x] = value[y, x];
                    }
                }
            } 
        }
        public uint Column { get { return mColumn; } }
        public uint Row { get { return mRow; } }
        
        public uint MaxColumn { get { return Niwatower.StageMaxCellWidth; } }
        public uint MaxRow { get { return Niwatower.StageMaxCellHeight; } }

        public SaveType SaveLocation { get { return mSaveType; } set { mSaveType = value; } }

        /// <summary>
        /// Packs chip | onChip&lt;&lt;8 | objectCode&lt;&lt;16. For example, chip 2, on-chip 3 and
        /// object 5 give 328450 (0x050302). Without a linked object, the object byte stays 0.
        /// </summary>
        public static uint MakeData(MapData.Cell cell)
        {
            uint data = (uint)cell.Chip | ((uint)cell.OnChip << BitShiftRange);
            if (cell.LinkedObject != null)
            {
                data |= (uint)cell.LinkedObject.getObjectCode() << BitShift_Object;
            }
            return data;
        }

		/// <summary>
		/// テーブルの列数と行数を変更する
		/// </summary>
		public void ExpandCell(uint column,uint row){
		
			// Only the logical size changes. The backing array is already maximum size, so indices
			// up to the maximum stay valid.
			mColumn = column;
			mRow = row;
			
		}

        public static MapData.Cell.ChipType ConvertChipType(uint raw)
        {
            // Each Convert method shifts its field down and masks one byte.
            return (MapData.Cell.ChipType)((raw >> BitShift_Chip) & 0xff);
        }

        public static MapData.Cell.OnChipType ConvertOnChipType(uint raw)
        {
            return (MapData.Cell.OnChipType)((raw >> BitShift_OnChip) & 0xff);
        }

        public static MapData.Cell.ObjectType ConvertObjectType(uint raw)
        {
            return (MapData.Cell.ObjectType)((raw >> BitShift_Object) & 0xff);
        }

        private uint GetRealColumn(int column)
        {
            return (uint)column;
        }

        private uint GetRealRow(int row)
        {
            // Flips the vertical axis so that row 0 is the bottom. With Row 10, row 0 maps to
            // index 9 and row 9 to index 0.
            return Row - (uint)(row +1);
        }
        //テーブルをセーブ
        public void SaveTo(string id)
        {
            switch (SaveLocation)
            {
                case SaveType.SaveData:
                    SaveToData(id);
                    break;
                case SaveType.Asset:
                    SaveToAsset(id);
                    break;
                case SaveType.Web:
                    SaveToWeb(id);
                    break;
            }
        }

        void SaveToData(string id)
        {
            // Copies only the used Row x Column part, so the saved array is not maximum size. Size
            // and data go under the same id with separate tags.
            uint[,] data = getBrankTable();
            for (uint x = 0; x < Column; x++)
            {
                for (uint y = 0; y < Row; y++)
                {
                    data[y, x] = Data[y, x];
                }
            }
            ES2.Save(data, id + "?tag=Data");

            ES2.Save(Column, id + "?tag=column");
            ES2.Save(Row, id + "?tag=row");
        }
        void SaveToAsset(string id)
        {
            // The format is a "Column,Row" header line, then values column by column (all rows of
            // x 0, then x 1), each followed by a comma. A 2x2 table gives "2,2" then
            // d[0,0],d[1,0],d[0,1],d[1,1],.
            StringBuilder sb = new StringBuilder(Data.Length);
            sb.AppendLine(Column.ToString() + "," + Row.ToString());
            for (uint x = 0; x < Column; x++)
            {
                for (uint y = 0; y < Row; y++)
                {
                    sb.Append(Data[y,x].ToString() + ",");
                }
            }

            // The path is relative to the working directory under Assets/Resources/lib. That is
            // where LoadFromAsset's Resources path "lib/TestFile"+id points.
            StreamWriter sw = new StreamWriter("Assets/Resources/lib/TestFile" + id + ".txt");
            sw.Write(sb.ToString());
            sw.Close();
        }
        void SaveToWeb(string id)
        {
        }

        //テーブルをロード
        public void LoadFrom(string id)
        {
            // The bool results of the loaders are discarded. A failed load leaves the table
            // unchanged.
            switch (SaveLocation)
            {
                case SaveType.Asset:
                    LoadFromAsset(id);
                    break;
                case SaveType.SaveData:
                    LoadFromData(id);
                    break;
                case SaveType.Web:
                    LoadFromWeb(id);
                    break;
            }
        }

        bool LoadFromAsset(string id)
        {
            string path = "lib/TestFile" + id;
            TextAsset info = (TextAsset)Resources.Load(path, typeof(TextAsset));
            if (info != null)
            {
                StringReader sr = new StringReader(info.text);
                // Header first, then the rest split on commas. The trailing comma leaves one empty
                // final entry that the loop never reads.
                string[] parameter = sr.ReadLine().Split(',');
                string[] data = sr.ReadToEnd().Split(',');
                
                // The size is set before getBrankTable so that the blank table has the loaded
                // dimensions.
                mColumn = uint.Parse(parameter[0]);
                mRow = uint.Parse(parameter[1]);

                uint[,] table = getBrankTable();

                uint index = 0;
                // Reads in the same column-major order that SaveToAsset writes.
                for (int x = 0; x < Column; x++)
                {
                    for (int y = 0; y < Row; y++)
                    {
                        table[y, x] = uint.Parse(data[index++]);
                    }
                }
                Data = table;
                return true;
            }
            else
            {
                Library.LogError("Asset [" + path + "] が見つかりません");
                return false;
            }
        }
        bool LoadFromData(string id)
        {
            // Existence is checked on the bare id, while the values are read with tagged keys.
            if(!ES2.Exists(id))
            {
                return false;
            }
            Debug.Log("SaveData = " + id);
            uint[] data = ES2.LoadArray<uint>(id + "?tag=Data");
            mColumn = ES2.Load<uint>(id + "?tag=column");
            mRow = ES2.Load<uint>(id + "?tag=row");
            
            int index = 0;
            uint[,] table = getBrankTable();

            // Fills the flat array row by row: all columns of y 0, then y 1, and so on.
            for (int y = 0; y < Row; y++)
            {
                for (int x = 0; x < Column; x++)
                {
                    table[y, x] = data[index++];
                }
            }
            Data = table;
            return true;
   }
        bool LoadFromWeb(string id)
        {
            return false;
        }
        //テーブルを初期化
        public void New()
        {
            Debug.Log("New!!!");
            // Resets to zeros at the current logical size. The setter then widens the backing
            // array to the maximum.
            Data = getBrankTable();
        }

        public uint GetRawData(int x, int y)
        {
            // x is the column and y is counted from the bottom through GetRealRow.
            return Data[GetRealRow(y),GetRealColumn(x)];
        }
        public void SetRawData(int x, int y,uint data)
        {
            Data[GetRealRow(y),GetRealColumn(x)] = data;
        }

        //指定の容量のテーブルを作成
        public void CreateTable(uint column, uint row)
        {
            // Through the setter, Column and Row become the given sizes and storage becomes
            // maximum size.
            Data = new uint[row,column];
        }
        //チップのタイプをセットする
        public void setChipType(int column, int row, MapData.Cell.ChipType type)
        {
            // Keeps bits 8-31 and replaces the low byte. The type is not masked, so only values
            // below 256 stay in their byte.
            Data[GetRealRow(row), GetRealColumn(column)] = (uint)type | (Data[GetRealRow(row), GetRealColumn(column)] & ~0xffu);
        }
        //チップのタイプを取得する
        public MapData.Cell.ChipType getChipType(int column, int row)
        {
            return ConvertChipType(Data[GetRealRow(row), GetRealColumn(column)]);
        }
        //チップ上のタイプをセットする
        public void setOnChipType(int column, int row, MapData.Cell.OnChipType type)
        {
            // Keeps every byte except bits 8-15. With a raw value of 0x050302 and on-chip 7, the
            // result is 0x050702.
            Data[GetRealRow(row), GetRealColumn(column)] = ((uint)type << BitShiftRange) | (Data[GetRealRow(row), GetRealColumn(column)] & ~0xff00u);
        }
        //チップ上のタイプを取得する
        public MapData.Cell.OnChipType getOnChipType(int column, int row)
        {
            return ConvertOnChipType(Data[GetRealRow(row), GetRealColumn(column)]);
        }
        //オブジェクトのタイプをセットする
        public void setObjectType(int column, int row, MapData.Cell.ObjectType type)
        {
            // Replaces bits 16-23 and leaves the chip, on-chip and extra bytes untouched.
            Data[GetRealRow(row), GetRealColumn(column)] = ((uint)type << BitShift_Object) | (Data[GetRealRow(row), GetRealColumn(column)] & ~0xff0000u);
        }
        //オブジェクトのタイプを取得する
        public MapData.Cell.ObjectType getObjectType(int column, int row)
        {
            return ConvertObjectType(Data[GetRealRow(row), GetRealColumn(column)]);
        }

        public override string ToString()
        {
            return string.Format("[MapTable]");
        }

        public uint[,] getCloneTable()
        {
            // Clones the whole backing array, including the unused area beyond Column and Row.
            return mData.Clone() as uint[,];
        }

        /// <summary>
        /// 現在の行数と列数のテーブルを空で返す
        /// </summary>
        /// <returns></returns>
        public uint[,] getBrankTable()
        {
            Debug.Log(" Blank Create Row = " + Row + " Column = " + Column);
            // Sized from the logical Row and Column, not the maximum.
            return new uint[Row, Column];
        }
        public uint[,] getMaximunBrankTable()
        {
            return new uint[MaxRow, MaxColumn];
        }
    }
