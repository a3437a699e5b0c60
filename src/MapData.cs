/*
 * Holds a grid of map cells and draws each one with two sprite layers: a base chip and an optional
 * overlay chip. Cell data comes from a MapTable. Build allocates the cell array, and Rebuild turns
 * every table entry into a Cell through CreateOrChangeCell and spawns the building the table
 * names. CommitCell writes edited cells back as packed data. Each Cell derives a bitmask of
 * movement attributes from its chip type and mixes it with its overlay's attribute to answer
 * keep-out, hill, damage and fall queries. Awake must run before any cell is built, because it
 * fills the static sprite managers and collections that every Cell draws with.
 */
using UnityEngine;
using System;


public class MapData : MonoBehaviour
{
	/*セル構造体*/
	[System.Serializable]
	public class Cell {
		//attrb used for bit mask
		public enum Attr : int
		{
		    /// <summary>
		    /// Each value is a single bit, so several can be ORed into a cell's uint attribute. For
		    /// example, KEEPOUT|HILL is 1 + 16 = 17, and KEEPOUT|FALLOUT is 1 + 256 = 257.
		    /// </summary>
		    KEEPOUT		= 1 << 0,
		    DAMAGE		= 1 << 1,
		    MOVE_DOWN	= 1 << 2,
		    MOVE_DOWN2	= 1 << 3,
		    HILL		= 1 << 4,
		    FALLOUT		= 1 << 8,
			DAMAGE2		= 1<<9,
		};
		
		//各種セルタイプ

		public enum ChipType {
			/// <summary>
			/// Names double as sprite names: CreateOrChangeCell and Update look up the sprite id
			/// with ToString(), so renaming a member breaks its lookup. The numeric order is what
			/// getCode returns.
			/// </summary>
			G_N_00,
			G_N_01,
			G_L_LT,
			G_L_CT,
			G_L_RT,
			G_L_LC,
			G_L_CC,
			G_L_RC,
			G_L_LB,
			G_L_CB,
			G_L_RB,
			D_N_00,
			D_L_LT,
			D_L_CT,
			D_L_RT,
			D_L_LC,
			D_L_CC,
			D_L_RC,
			D_L_LB,
			D_L_CB,
			D_L_RB,
			D_L_T,
			D_L_Y,
			P_N_LT,
			P_N_CT,
			P_N_RT,
			P_N_LC,
			P_N_CC,
			P_N_RC,
			P_N_LB,
			P_N_CB,
			P_N_RB,
			P_L_LT,
			P_L_CT,
			P_L_RT,
			P_L_LC,
			P_L_CC,
			P_L_RC,
			P_L_LB,
			P_L_CB,
			P_L_RB,
			P_L_T,
			P_L_Y,
			B_T_T,
			B_T_C,
			B_T_B,
			B_Y_L,
			B_Y_C,
			B_Y_R,
			B_N_T,
			B_N_C,
			B_N_B,
			G_H_LT,
			G_H_CT,
			G_H_RT,
			G_H_LC,
			G_H_CC,
			G_H_RC,
			G_H_LB,
			G_H_CB,
			G_H_RB,
			G_HN_L,
			G_HN_C,
			G_HN_R,
			G_L_T,
			G_L_Y,
			D_H_LT,
			D_H_CT,
			D_H_RT,
			D_H_LC,
			D_H_CC,
			D_H_RC,
			D_H_LB,
			D_H_CB,
			D_H_RB,
			D_HN_L,
			D_HN_C,
			D_HN_R,
			S_N_LT,
			S_N_CT,
			S_N_RT,
			S_N_LC,
			S_N_CC,
			S_N_RC,
			S_N_LB,
			S_N_CB,
			S_N_RB,
			S_N_T,
			S_N_Y,
			/// <summary>
			/// Num is the member count, and None shares its value. CreateOrChangeCell treats Num as
			/// "leave the base chip as it is", which is how SetSell changes only the overlay.
			/// </summary>
			Num,
			None = Num,
		};

		//各種Objectタイプ
		public enum ObjectType {
			/// <summary>
			/// None means no building: AddMapObject skips it. Any other value is handed to
			/// MapObject.ObjectInitiate to pick a prefab.
			/// </summary>
			None,
			Tochi,
			Castle0,
			CastalEnemy0,
			Traning0,
			Farm0,
			Factory0,
			Tower1,
			CastalEnemy1,
			Enemy_Tower_LV2,
			Enemy_Tower_Bomber,
			house_noEnemy,
			enemy_castle_LV2,
			enemy_castle_SUB,
			enemy_castle_LV3,
			Enemy_ReaderCreate,
			Enemy_BossCreate,
			Enemy_SniperCreate,
			Enemy_Skel_Dagger,
			taru,
			taru_Tuto,
			Skl_castle,
			Skl_castle_LV2,
			Skl_castle_LV3,
			Skl_castle_BOSS,
			Skl_castle_GUN,
			Enemy_Skel_BOSS,
			Skl_castle_Yari,
			Enemy_BossCreate_hone,
			Skl_castle_SUB,
			Gobu_castle_Strong,
			house_noEnemy2,
			house_noEnemy3,
			tubo,
			kibako,
			Skl_castle_Normal,
			Walf_castle,
			Walf_castle__Boss,
			Walf_castle_LV2,
			Walf_castle_LV3,
			Walf_castle_Normal,
			Walf_castle_SUB,
			Enemy_BossCreateGobu2,
			Enemy_HoneSniperCreate,
			Enemy_BossCreate_hone2,
			Enemy_ReaderWolfCreate,
			Enemy_BossCreateWolf,
			Enemy_Tower_LV3,
			Enemy_tower_Net,
			Tuto_castle,
			Tuto_castleBoss,
			TutoFlag_Move,
			TutoFlag_Attack,
			Tuto_charaWaiting,
			TutoFlag_Poison,
			Tuto_Tower,
			Enemy_ReaderCreate_Clear2,
			Enemy_BossCreate_Clear2,
			Enemy_SniperCreate_Clear2,
			enemy_castle_SUB_Clear_3,
			Skl_castle_Normal_Clear_2,
			Skl_castle_Normal_Clear_4,
			Enemy_Skel_Dagger_Clear2,
			Enemy_HoneSniperCreate_Clear3,
			Enemy_BossCreate_hone_Clear2,
			ki,
			Enemy_ZakoCreater,
			Enemy_ReaderWolfCreate_Clear2,
			cristal,
			Enemy_ThunderCreate_Clear2,
			enemy_Castle_Boss2,
			Walf_castle_SUB_Clear3,
			Walf_castle_Zako,
			enemy_castle_SUB_VAR2,
			Skl_castle_SUB_VAR2,
			Walf_castle_SUB_VAR2,
			Enemy_ReaderCreate_VAR2,
			Enemy_Skel_Dagger_VAR2,
			Enemy_ReaderWolfCreate_VAR2,
			Enemy_BossCreate_VAR2,
			Enemy_BossCreate_hone_VAR2,
			Skl_castle_Boss2,
			Skl_castle_Strong_Clear2,
			Enemy_BossCreateWolf_Clear2,
			Chicken_Normal_Castle,
			Chicken_Castle,
			Chicken_Castle_Boss,
			Enemy_Chicken_BossCreate,
			Enemy_Chicken_NinjaCreate,
			
			Enemy_Chicken_DagerCreate_Clear2,
			Enemy_Chicken_BossCreate_Clear3,
			
			Zako_castle,
			Zako_castle2,
			Zako_castle__Boss,
			zako_castle_Normal,
			zako_castle_Normal2,
			zako_castle_Normal3,
			zako_castle_Normal_Clear2,
			zako_castle_Normal2_Clear2,
			zako_castle_Normal3_Clear2,
			
			Enemy_ZakoCreater_Strong_Clear3,
			Enemy_Skel_BOSS2_Clear3,
			Enemy_Wolf_BOSS2_Clear3,
			Enemy_BossCreateGobu2_Clear3,
			
			PlayerTower,
			Num,
		}

		//各種OnChipタイプ
		public enum OnChipType {
			/// <summary>
			/// Like ChipType, these names are looked up as sprite names in OnCollection. None means
			/// the cell has no overlay sprite.
			/// </summary>
			None,
			Cristal0,
			Hana0,
			Hana1,
			Iwa0,
			Ki0,
			Kareki0,
			Saboten0,
			taru0,
			ushihone0,
			Iwa2,
			Ki2,
			gareki,
			gareki_l,
			gareki_r,
			hasira,
			bou,
			ki02,
			chip_Fllower,
			chip_Toge,
			chip_Wepon,
			hasia,
			Num,
		};
		/// <summary>
		/// mMapChip has two slots: index 0 holds the base chip sprite, and index 1 holds the
		/// overlay sprite, which stays null until an overlay is set.
		/// </summary>
		private const int SpriteMax = 2;
		private const int IndexChip = 0;
		private const int IndexOnChip = 1;

		/*マップ描画用*/
		public static SpriteManager MapManager;
		public static SpriteManager OnManager;
		public static tk2dSpriteCollection MapCollection;
		public static tk2dSpriteCollection OnCollection;
		/// <summary>
		/// Slot 0 is removed through MapManager and slot 1 through OnManager. Pairing a sprite with
		/// the wrong manager would remove it from a list it does not belong to.
		/// </summary>
		private Sprite[] mMapChip;
		private ChipType mType;
		private OnChipType mOnType;
		/*オブジェクト表示用(小屋・城)*/
		MapObject mLinkedObject;
		/*移動範囲算出用セルの状態を和テキストでもっておく*/
		private uint mAttr;
		/*自身の座標*/
		private short mCellX;
		private short mCellY; 

	/// <summary>
	// 関数
	/// </summary>
	public Cell() {
			// A new cell starts as plain ground with no overlay and no sprites; sprites are
			// created only when setupChip or setupOnChip runs.
			mType = ChipType.G_N_00;
			mOnType = OnChipType.None;
		
			mMapChip = new Sprite[SpriteMax];
			//mOnChipは大半がNoneになるので、作るときに作る
			mAttr = 0;
		}
		public Sprite MapChip
		{
			get { return mMapChip[IndexChip]; }
		}
		public Sprite MapOnChip
		{
			get { return mMapChip[IndexOnChip]; }
		}
		public ChipType Chip
		{
			get { return mType; } 
		}

		public OnChipType OnChip
		{
			get {  return mOnType; }
		}
		
		/// <summary>
		/// 小屋、城のオブジェクト(複数セル分跨がっている場合も)から参照されているかを表すMapData.Cell.chip上のオブジェクト
		/// </summary>	
		public MapObject LinkedObject
		{
			get {  return mLinkedObject; }
			set {  mLinkedObject = value; }
		}

		/// <summary>
		/// 自身の座標.
		/// このデータはMapDataからの参照で生成されるのでセットしたりはしない。
		/// MapData.CreateCell()で生成する際に自動的にセットされる
		/// </summary>
		public int x
		{
			get { return mCellX; }
		}

		public int y
		{
			get { return mCellY; }
		}
		
		public ChipType Type
		{
			get {return mType;}
		}	

		/// <summary>
		/// 破棄.
		/// </summary>
		public void Clear() {
			// The Cell object itself survives, so ClearAllCell followed by CreateCell reuses it
			// and rebuilds fresh sprites.
			Library.LogConsole("CellEnd "+x+","+y); 
			// Both sprites are removed and nulled, and setupChip and setupOnChip rebuild them on
			// demand.
			if(mMapChip[IndexChip] != null) {
				Cell.MapManager.RemoveSprite(mMapChip[IndexChip]);
				mMapChip[IndexChip] = null;
			}
	
			if(mMapChip[IndexOnChip] != null) {
				Cell.OnManager.RemoveSprite(mMapChip[IndexOnChip]);
				mMapChip[IndexOnChip] = null;
			}
		}

		/// <summary>
		/// Creates the base sprite centered in its cell if it does not exist, otherwise makes it
		/// visible again. The UV region is assigned afterwards by CreateOrChangeCell.
		/// </summary>
		public void setupChip(GameObject body)
		{
			if(mMapChip[IndexChip] == null) {
				int size = (int)Niwatower.CellSize; 
				mMapChip[IndexChip] = Cell.MapManager.AddSprite(body, size, size,
													   0, size, size, size,
													   true);
				// Centers the sprite in its cell: with a cell size of 32 and x = 3, the offset is
				// 96 + 16 = 112. x and y here are the cell's stored coordinates, which may still
				// be 0 on first creation; CreateOrChangeCell sets the offset again after storing
				// the real ones.
				mMapChip[IndexChip].offset.x = size * x + size / 2;
				mMapChip[IndexChip].offset.y = size * y + size / 2;
				mMapChip[IndexChip].SetSizeXY( size, size );
			} else {
				Cell.MapManager.ShowSprite(mMapChip[IndexChip]);
			}		
		}

		/// <summary>
		/// Overlay counterpart of setupChip. It only creates the sprite; an existing overlay sprite
		/// is left as it is, with no show call.
		/// </summary>
		public void setupOnChip(GameObject body)
		{
			if(mMapChip[IndexOnChip] == null) {
				int size = (int)Niwatower.CellSize;
				mMapChip[IndexOnChip] = Cell.OnManager.AddSprite(body, size, size,
													   0, size, size, size,
													   true);
				mMapChip[IndexOnChip].offset.x = size * x + size / 2;
				mMapChip[IndexOnChip].offset.y = size * y + size / 2;
				mMapChip[IndexOnChip].SetSizeXY( size,size );
			} 
		}

		/// <summary>
		/// 新規、もしくは変更(欲しい値に指定されたCellを作成)する
		/// </summary>
		public void CreateOrChangeCell(GameObject gameObject, ChipType type, OnChipType ontype, int x, int y) {
			if(type != ChipType.Num) {
				setupChip(gameObject);
				if(mMapChip[IndexChip] != null) {
					// Pixel position of the sprite's top-left in the atlas: x is the texture width
					// times uvs[0].x. For example, a width of 512 and uvs[0].x of 0.25 gives 128.
					// y flips uvs[3].y from bottom-up UV into top-down pixels (512 − 512 × 0.75 =
					// 128) and then adds positions[3].y. The manager then turns the pixel pair
					// back into UV.
					int chipid	 = MapCollection.spriteCollection.GetSpriteIdByName( string.Format(type.ToString()));
					tk2dSpriteDefinition def
						   = MapCollection.spriteCollection.spriteDefinitions[chipid];

					float	offsety = def.positions[3].y;//[0]でも多分大丈夫だけどね
					float	imgx	= (MapCollection.spriteCollection.textures[0].width * def.uvs[0].x );
					float	imgy	= (MapCollection.spriteCollection.textures[0].height
									  -( MapCollection.spriteCollection.textures[0].height * def.uvs[3].y))
									  + offsety;
					mMapChip[IndexChip].lowerLeftUV = Cell.MapManager.PixelCoordToUVCoord((int)imgx, (int)imgy);
					mType = type;
					mAttr = getAttribute(type);
					
					mCellX = (short)x;
					mCellY = (short)y;
					int size = (int)Niwatower.CellSize;
					mMapChip[IndexChip].offset.x = size * x + size / 2;
					mMapChip[IndexChip].offset.y = size * y + size / 2;
					mMapChip[IndexChip].SetSizeXY(size,size);
				}
			}

			if(mMapChip[IndexChip] != null) {	
				if(ontype != OnChipType.None) {
					setupOnChip(gameObject);
					if(mMapChip[IndexOnChip] != null)
					{
						//OnChipの反映
						int chipid	 = OnCollection.spriteCollection.GetSpriteIdByName( ontype.ToString());
						tk2dSpriteDefinition def
							   = OnCollection.spriteCollection.spriteDefinitions[chipid];
			
						float	offsety = def.positions[3].y;//[0]でも多分大丈夫だけどね
						float	imgx	= (OnCollection.spriteCollection.textures[0].width * def.uvs[0].x );
						float	imgy	= (OnCollection.spriteCollection.textures[0].height
										  -( OnCollection.spriteCollection.textures[0].height * def.uvs[3].y))
										  + offsety;
						mMapChip[IndexOnChip].lowerLeftUV = Cell.OnManager.PixelCoordToUVCoord((int)imgx, (int)imgy);
						mOnType = ontype;
						// The attribute is recomputed from the base type only. The overlay's
						// effect is folded in later by isKeepout and the other queries.
						mAttr = getAttribute(mType);
						
						mCellX = (short)x;
						mCellY = (short)y;
						int size = (int)Niwatower.CellSize;
						mMapChip[IndexOnChip].offset.x = size * x + size / 2;
						mMapChip[IndexOnChip].offset.y = size * y + size / 2;
						mMapChip[IndexOnChip].drawLayer = 1;
						mMapChip[IndexOnChip].SetSizeXY(size,size);
					}
				}else{
					// Passing OnChipType.None removes an existing overlay sprite and always
					// resets mOnType.
					mOnType = ontype;
					if(mMapChip[IndexOnChip] != null) {
						mAttr = getAttribute(mType);
		
						Cell.OnManager.RemoveSprite(mMapChip[IndexOnChip]);
						mMapChip[IndexOnChip] = null;
	
					}
				}

			}
		}		

		/// <summary>
		/// オブジェクトの破棄(もとのセル以外の' などでオブジェクトを参照しているセルのクリアをすること)
		/// </summary>
		public void DeleteLinkedObject()
		{
			if(LinkedObject) {
				GameObject.DestroyObject(LinkedObject.gameObject);
				LinkedObject = null;
			}
		}
		/// <summary>
		/// 更新
		/// </summary>
		///
		public void Update() {			
			// Recomputes both UVs from the current mType and mOnType with the same pixel math as
			// CreateOrChangeCell. This is needed after setData, which changes the types but
			// touches neither sprites nor mAttr. If a type's sprite name is missing from the
			// collection, the id lookup feeds straight into the definitions array.
			if(mMapChip[IndexChip] != null) {
				int chipid	 = MapCollection.spriteCollection.GetSpriteIdByName( string.Format(mType.ToString()));
				tk2dSpriteDefinition def
					   = MapCollection.spriteCollection.spriteDefinitions[chipid];
	
				float	offsety = def.positions[3].y; //[0]でも多分大丈夫だけどね
				float	imgx	= (MapCollection.spriteCollection.textures[0].width * def.uvs[0].x );
				float	imgy	= (MapCollection.spriteCollection.textures[0].height
								  -(MapCollection.spriteCollection.textures[0].height * def.uvs[3].y))
								  +offsety;
				mMapChip[IndexChip].lowerLeftUV = Cell.MapManager.PixelCoordToUVCoord((int)imgx, (int)imgy);
			}
	
			if(mMapChip[IndexOnChip] != null)
			{
				//OnChipの反映
				int chipid	 = OnCollection.spriteCollection.GetSpriteIdByName( string.Format(mOnType.ToString()));
				tk2dSpriteDefinition def
					   = OnCollection.spriteCollection.spriteDefinitions[chipid];
	
				float	offsety = def.positions[3].y;//[0]でも多分大丈夫だけどね
				float	imgx	= (OnCollection.spriteCollection.textures[0].width * def.uvs[0].x );
				float	imgy	= (OnCollection.spriteCollection.textures[0].height
								  -( OnCollection.spriteCollection.textures[0].height * def.uvs[3].y))
								  + offsety;
				mMapChip[IndexOnChip].lowerLeftUV = Cell.OnManager.PixelCoordToUVCoord((int)imgx, (int)imgy);
				
			}
		}

		// チップのカラーを設定
		public void setChipColor(Color col)
		{
			// Tints only the base chip; the overlay keeps its own color.
			if(MapChip != null) {
				MapChip.SetColor(col);
			}
		}

		// チップのカラーをリセット
		public void resetColor()
		{
			if(MapChip != null) {
				MapChip.SetColor(Color.white);
			}
		}

		// 非表示にする
		public void Hide()
		{
			if(MapChip != null) {
				MapChip.hidden = true;	
			}
			if(MapOnChip != null) {
				MapOnChip.hidden = true;	
			}
		}
		
		// 表示する
		public void Show()
		{
			if(MapChip != null) {
				MapChip.hidden = false;	
			}
			if(MapOnChip != null) {
				MapOnChip.hidden = false;	
			}
		}

		/// <summary>
		/// 属性を取得
		/// </summary>
		public static uint getAttribute(ChipType type) {
			// Maps a base chip type to attribute bits. For example, S_N_CC gives DAMAGE|MOVE_DOWN2
			// = 2 | 8 = 10, and G_H_LT gives KEEPOUT|HILL = 17. Types with no case, such as the
			// G_L_, D_L_, P_L_, B_T_ and B_Y_ families, fall to default and give 0.
			uint attr = 0;
			
			switch(type) {
			case ChipType.G_H_LT:
			case ChipType.G_H_CT:
			case ChipType.G_H_RT:
			case ChipType.G_H_LC:
			case ChipType.G_H_RC:
			case ChipType.G_H_LB:
			case ChipType.G_H_CB:
			case ChipType.G_H_RB:
				attr = (uint)(Cell.Attr.KEEPOUT|Cell.Attr.HILL);
				break;
			case ChipType.G_N_00:
			case ChipType.G_N_01:
			case ChipType.G_H_CC:
				attr = (uint)(Cell.Attr.MOVE_DOWN);
				break;
			case ChipType.D_N_00:
			case ChipType.D_H_CC:
				attr = (uint)(Cell.Attr.MOVE_DOWN2);
				break;
			case ChipType.D_H_LT:
			case ChipType.D_H_CT:
			case ChipType.D_H_RT:
			case ChipType.D_H_LC:
			case ChipType.D_H_RC:
			case ChipType.D_H_LB:
			case ChipType.D_H_CB:
			case ChipType.D_H_RB:
				attr = (uint)(Cell.Attr.KEEPOUT|Cell.Attr.HILL);
				break;
				
			case ChipType.G_HN_L:
			case ChipType.G_HN_C:
			case ChipType.G_HN_R:
			case ChipType.D_HN_L:
			case ChipType.D_HN_C:
			case ChipType.D_HN_R:
				attr = (uint)(Cell.Attr.KEEPOUT|Cell.Attr.HILL);
				break;
				
			case ChipType.B_N_T:
			case ChipType.B_N_C:
			case ChipType.B_N_B:
				attr = (uint)(Cell.Attr.KEEPOUT|Cell.Attr.FALLOUT);
				break;

			case ChipType.P_N_LT:
			case ChipType.P_N_CT:
			case ChipType.P_N_RT:
			case ChipType.P_N_LC:
			case ChipType.P_N_CC:
			case ChipType.P_N_RC:
			case ChipType.P_N_LB:
			case ChipType.P_N_CB:
			case ChipType.P_N_RB:
				attr = (uint)(Cell.Attr.KEEPOUT|Cell.Attr.FALLOUT);
				break;

			case ChipType.S_N_LT:
			case ChipType.S_N_CT:
			case ChipType.S_N_RT:
			case ChipType.S_N_LC:
			case ChipType.S_N_CC:
			case ChipType.S_N_RC:
			case ChipType.S_N_LB:
			case ChipType.S_N_CB:
			case ChipType.S_N_RB:
			case ChipType.S_N_T:
			case ChipType.S_N_Y:
				attr = (uint)(Cell.Attr.DAMAGE|Cell.Attr.MOVE_DOWN2);
				break;

			default:
				break;
			}
			
			return attr;
		}

		/// <summary>
		/// タイプから足下属性を取得
		/// </summary>
		public static uint getAttributeOnChip(OnChipType type)
		{
			// Maps an overlay type to attribute bits. Rocks, trees, barrels, rubble and similar
			// objects give KEEPOUT (1), chip_Toge gives DAMAGE2 (512), and everything else,
			// including Hana0, Hana1, chip_Fllower, chip_Wepon and None, gives 0.
			uint attr = 0;
			
			switch(type) {
			case OnChipType.Cristal0:
			case OnChipType.Iwa0:
			case OnChipType.Ki0:
			case OnChipType.Kareki0:
			case OnChipType.Saboten0:
			case OnChipType.taru0:
			case OnChipType.Iwa2:
			case OnChipType.Ki2:
			case OnChipType.gareki:
			case OnChipType.gareki_l:
			case OnChipType.gareki_r:
			case OnChipType.hasira:
			case OnChipType.bou:
			case OnChipType.ki02:
			{
                attr = (uint)(Cell.Attr.KEEPOUT);
				break;
			}
			case OnChipType.chip_Toge:
			{
				attr = (uint)Cell.Attr.DAMAGE2;
				break;
			}
			default:
				
				break;
			}
			if(type == OnChipType.Hana0 || type == OnChipType.Hana1) {
				attr = 0;
			}
			return attr;
		}
		
		/// <summary>
		///  チップコードを取得
		/// </summary>
		public int getCode() {
			return (int)mType;
		}

		/// <summary>
		///  圧縮データを取得
		/// </summary>
		public uint getData() {
        	// The packing format belongs to MapTable.MakeData. CommitCell stores the result with
        	// SetRawData.
        	return MapTable.MakeData(this);
		}

		/// <summary>
		///  圧縮データを反映
		/// </summary>
		public void setData(uint data)
		{	
		    // Only the two type fields are decoded; sprites and mAttr keep their old values until
		    // Update or CreateOrChangeCell runs.
		    mType =  MapTable.ConvertChipType(data);
       		mOnType = MapTable.ConvertOnChipType(data);
		}
		
	
	   /// <summary>
	   /// 敵のベースビルドをしているかどうか
	   /// </summary>
		public bool isEnemyBase()
		{
			// The linked object's tag decides the answer through StageManager. A cell with no
			// linked object is never a base.
			bool isBase = false;
			if(LinkedObject) {
				isBase = StageManager.isEnemyBaseObject(LinkedObject.tag);
			}
			return isBase;
		}
		/// <summary>
		/// プレイヤーのベースビルドがあるかどうか
		/// </summary>
		public bool isPlayerBase()
		{
			bool isBase = false;
			if(LinkedObject) {
				isBase = StageManager.isCreateNiwatoriObject(LinkedObject.tag);
			}
			return isBase;
		}

		public uint   AttriBute {
			get { return mAttr; } 
			set { mAttr = value; }
		}

		/// <summary>
		/// 足奥属性がKeepout
		/// </summary>
		public bool isKeepout()
		{
			// The overlay attribute is tested by equality with KEEPOUT, while the base mask is
			// tested bit by bit. For example, a hill cell with mAttr 17 gives 17 & 1 = 1, so it
			// returns true. A plain G_N_00 cell carrying a Ki0 overlay returns true through the
			// first check.
			if(getAttributeOnChip(mOnType) == (uint)Cell.Attr.KEEPOUT) {
				return true;
			}
			if((mAttr & (uint)Cell.Attr.KEEPOUT) > 0) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 足奥属性がHill
		/// </summary>
		public bool isHill()
		{
			// Only the base chip decides this; overlays are never consulted.
			if((mAttr & (uint)Cell.Attr.HILL) > 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 足奥属性がダメージ床
		/// </summary>
		public bool isDamageFloor()
		{
			// Same two-step pattern as isKeepout: first an equality test on the overlay's
			// attribute, then a bit test on the base mask.
			if(getAttributeOnChip(mOnType) == (uint)Cell.Attr.DAMAGE) {
				return true;
			}
			if((mAttr & (uint)Cell.Attr.DAMAGE) > 0) {
				return true;
			}
			return false;
		}

		public bool isDamageFloor2()
		{
			// chip_Toge overlays answer here through the first check, because getAttributeOnChip
			// returns exactly DAMAGE2 for them.
			if(getAttributeOnChip(mOnType) == (uint)Cell.Attr.DAMAGE2) {
				return true;
			}
			if((mAttr & (uint)Cell.Attr.DAMAGE2) > 0) {
				return true;
			}
			return false;
		}
		

		/// <summary>
		/// 足奥属性ムーブダウン床
		/// </summary>
		public bool isMoveDownFloor()
		{
			if(getAttributeOnChip(mOnType) == (uint)Cell.Attr.MOVE_DOWN) {
				return true;
			}
			if((mAttr & (uint)Cell.Attr.MOVE_DOWN) > 0) {
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// 足奥属性ムーブダウン床-2
		/// </summary>
		public bool isMoveDown2Floor()
		{
			if(getAttributeOnChip(mOnType) == (uint)Cell.Attr.MOVE_DOWN2) {
				return true;
			}
			if((mAttr & (uint)Cell.Attr.MOVE_DOWN2) > 0) {
				return true;
			}
			
			return false;
		}
		

		/// <summary>
		/// 足奥属性落下
		/// </summary>
		public bool isFall()
		{
			// Set only by the B_N_ and P_N_ chip families, whose mask is KEEPOUT|FALLOUT.
			if((mAttr & (uint)Cell.Attr.FALLOUT) > 0) {
				return true;
			}
			return false;
		}

	};
	

	/// <summary>
	/// Awake
	/// </summary>
	void Awake(){

		// 各ダブリスプライト生成用コンポーネント取得
		var chipManagerObject = GameObject.Find("MapChipSpriteManager");
		// GameObject.Find returns null when no object has this name, and then GetComponent would
		// throw here. Both manager objects must therefore exist in the scene when Awake runs.
		Cell.MapManager = (SpriteManager)chipManagerObject.GetComponent(typeof(SpriteManager));
		
		var onChipManagerObject = GameObject.Find("MapOnChipSpriteManager");
		Cell.OnManager = (SpriteManager)onChipManagerObject.GetComponent(typeof(SpriteManager));
		// マップチップ アトラステクスチャ取得
		Cell.MapCollection = mMapCollection;
		Cell.OnCollection  = mOnCollection;
		// セルテーブル領域の確保
		mTable = new MapTable();
	}


	/// <summary>
	/// 開始
	/// </summary>
	void Start(){
		if (Cell.MapManager) {
			Cell.MapManager.transform.localPosition = Vector3.zero;
		}		
		if (Cell.OnManager) {
			// Places the overlay layer one unit apart from the base layer on z, separating the two
			// layers in depth.
			Cell.OnManager.transform.localPosition = new Vector3(0, 0, -1f);
		}			
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update(){
	}
	/// <summary>
	/// 非表示にする
	/// </summary>
	public void Hide()
	{
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public void Show()
	{
	}

	/// <summary>
	/// マップファイルパスの作成
	/// </summary>
	public static string BuildFilePath(int no) {
		// For example, map 3 maps to the path "test3". SaveMap and LoadMap both use this, so the
		// two stay paired.
		return "test" + no;
	}

	/// <summary>
	/// テストマップセーブ
	/// </summary>
	public void SaveMap(int no){
		string filepath = BuildFilePath(no);

		mTable.SaveTo(filepath);
	}

	/// <summary>
	/// テストマップロード
	/// </summary>
	public void LoadMap(int no){
		string filepath = BuildFilePath(no);

		// Build runs after loading because the loaded table may have different dimensions, and
		// Build reallocates the cell array to match.
		mTable.LoadFrom(filepath);
		Build();
	}
	/// <summary>
	/// 新規マップ
	/// </summary>
	public void NewMap() {
		// Sprites are cleared while the old table dimensions still bound the loops; New then
		// resets the table. The existing mCells array is reused, so Build must already have
		// allocated it.
		ClearAllCell();
		mTable.New();
		Rebuild();
	}
	/// <summary>
	/// このメソッドを利用するときは先に領域(mTableのCreateMapToBuiltMapにより領域作成する必要がある)
	/// </summary>
	public void Build() {
		ClearAllCell();	
		// The array is sized to the table's maximum rather than its valid size, so
		// setTableValidWidth and setTableValidHeight can grow the used area without reallocating.
		mCells = new Cell[mTable.MaxColumn, mTable.MaxRow];
			
		Rebuild();
	}

	public void Rebuild() {
		// Existing buildings are destroyed first; otherwise each Rebuild would stack a second copy
		// on every cell that names an object.
		ClearMapObjects();
		for(uint x = 0; x < mTable.Column; x++) {
			for(uint y = 0; y < mTable.Row; y++) {
				CreateCell((int)x, (int)y);
				Cell.ObjectType type = mTable.getObjectType((int)x, (int)y);
				AddMapObject((int)x, (int)y, type);
			}
		}
	}

	/// <summary>
	/// セルを作成
	/// </summary>
	private void CreateCell(int x, int y){
		Cell.ChipType chip = mTable.getChipType(x, y);
		Cell.OnChipType onchip = mTable.getOnChipType(x, y);
		//セルを作成
		if(mCells[ x, y] == null) {
			// A Cell object is created only once per slot. Later rebuilds reuse it, and its
			// sprites are recreated by CreateOrChangeCell.
			mCells[ x, y] = new Cell();
		}
		mCells[x, y].CreateOrChangeCell( gameObject, chip, onchip, x, y);
	}

	/// <summary>
	/// セルをクリア(切断)
	/// </summary>
	private void ClearCell(int x, int y){
		// Guards both a missing array and an empty slot, because ClearAllCell can run before Build
		// has allocated mCells.
		if( mCells != null && mCells[ x, y] != null) {
			mCells[ x, y].Clear();
		}
	}
	
	/// <summary>
	/// セルを破棄
	/// </summary>
	private void ClearAllCell(){
		if(mTable != null) {
			for(uint x = 0; x < mTable.Column; x++) {
				for(uint y = 0; y < mTable.Row; y++) {
					ClearCell((int)x, (int)y);
				}
			}
		}
	}
	
	/// <summary>
	/// セルを破棄
	/// </summary>
	private void DeleteCell(int x, int y){
		// Unlike ClearCell, this also nulls the slot, so a later CreateCell builds a new Cell
		// object there.
		if(mCells[ x, y] != null) {
			mCells[ x, y].Clear();
			mCells[ x, y] = null;
		}
	}

	
	/// <summary>
	/// 編集用にマップデータを作成
	/// </summary>
	public void CreateData(Vector2 region) {
		Build();
	}

	/// <summary>
	/// テーブルを返す
	/// </summary>
	public MapTable getMapTable()
	{
		return mTable;
	}

	/// <summary>
	/// テーブル上で使用している幅を切り替える
	/// </summary>
	public void setTableValidWidth(uint width)
	{
		// Only widths strictly below MaxColumn are accepted; other values leave the table and
		// cells unchanged. The table is resized first, and then only the columns between the old
		// and new width are deleted or created. For example, going from 10 to 7 deletes columns 7,
		// 8 and 9.
		if(width < mTable.MaxColumn) {
			uint oldcolumn = mTable.Column;
			mTable.ExpandCell(width, mTable.Row);
			
			if(oldcolumn > width) {
				for(uint x = width; x < oldcolumn; x++) {
					for(uint y = 0; y < mTable.Row; y++) {
						DeleteCell((int)x, (int)y);
					}
				}
			} else if(oldcolumn < width) {
				for(uint x = oldcolumn; x < width; x++) {
					for(uint y = 0; y < mTable.Row; y++) {
						CreateCell((int)x, (int)y);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// テーブル上で使用している幅を取得する
	/// </summary>
	public uint getTableValidWidth(){
		return mTable.Column;
	}
	
	/// <summary>
	/// テーブル上で使用している高さを切り替える
	/// </summary>
	public void setTableValidHeight(uint height)
	{
		// Row counterpart of setTableValidWidth, with the same strict bound against MaxRow and the
		// same order: resize the table, then delete or create only the rows that changed.
		if(height < mTable.MaxRow) {
			uint oldrow = mTable.Row;
			mTable.ExpandCell(mTable.Column, height);
			
			if(oldrow > height) {
				for(uint x = 0; x < mTable.Column; x++) {
					for(uint y = height; y < oldrow; y++) {
						DeleteCell((int)x, (int)y);
					}
				}
			} else if(oldrow < height) {
				for(uint x = 0; x < mTable.Column; x++) {
					for(uint y = oldrow; y < height; y++) {
						CreateCell((int)x, (int)y);
					}
				}
			}
		}
	}

	/*テーブル上で使用している高さを取得する*/
	public uint getTableValidHeight()
	{
		return mTable.Row;
	}
	
	/*指定したセルを返す*/
	public Cell GetCell(uint x, uint y){
		// Indexes the array directly. Slots outside the valid area can be null after DeleteCell or
		// if they were never created.
		return mCells[ x, y];
	}

	/*指定した座標のセルのチップを設定する*/
	public void SetSell( int x, int y, Cell.ChipType type) {
		// Coordinates outside the valid width or height are ignored silently.
		if(x >= mTable.Column) {
			return;
		}
		if(y >= mTable.Row) {
			return;
		}
		// Passing OnChipType.None means that setting a base chip also removes any overlay on that
		// cell.
		mCells[ x, y].CreateOrChangeCell( gameObject, type, Cell.OnChipType.None, x , y);
	}
	
	public void SetSell( int x, int y, Cell.OnChipType type) {
		if(x >= mTable.Column) {
			return;
		}
		if(y >= mTable.Row) {
			return;
		}
		// Passing ChipType.Num keeps the base chip and changes only the overlay. The overlay is
		// applied only if the cell already has a base sprite.
		mCells[ x, y].CreateOrChangeCell( gameObject, Cell.ChipType.Num, type, x , y);
	}

	/*  編集終了時に呼ばれる */
	public void CommitCell() {		
		for(int x = 0; x < mTable.Column; x++) {
			for(int y = 0; y < mTable.Row; y++) {
				// Packs each cell's current types back into the table and refreshes its sprite
				// UVs. Until this runs, RevertCell can restore the table's state.
				mTable.SetRawData( x, y, mCells[x,y].getData());
				mCells[x,y].Update();
			}
		}
	}

	/// <summary>
	/// 編集のキャンセル
	/// </summary>
	public void RevertCell() {
		// Rebuilds every cell and building from the table, discarding any SetSell edits that
		// CommitCell has not yet written back.
		Rebuild();
	}

	/// <summary>
	/// ターゲットの座標からタッチの結果を取得
	/// </summary>
	/// <param name="touchX">touch X.</param>
	/// <param name="touchY">touch Y.</param>
	public Pad.TouchResult getTouchMapData(int touchX, int touchY)
	{
		Pad.TouchResult result = new Pad.TouchResult();

		// Integer division truncates toward zero. With a chip size of 32, a touch at x = −10 gives
		// hit_x 0, so only touches at −32 or below reach the null return. Inside the range, the
		// index is the cell.
		int	hit_x = touchX / (int)Niwatower.MapChipSize;
		int	hit_y = touchY / (int)Niwatower.MapChipSize;
		if(hit_x <= -1 || hit_y <= -1) {
			return null;
		}
		// A touch beyond the valid area returns an empty TouchResult, not null, so callers must
		// handle both outcomes.
		if(hit_x < mTable.Column && hit_y < mTable.Row) {
			result.code			= mCells[hit_x, hit_y].getCode();
			result.type			= (Pad.TouchResult.Type.MAPCHIP);
			result.coordination	= new Vector2(hit_x + (int)(Niwatower.MapChipSize / 2f),
											  hit_y + (int)(Niwatower.MapChipSize / 2f));
			result.cell			= mCells[hit_x, hit_y];
		}
		return result;
	}

	/// <summary>
	/// 座標からセルを取得
	/// </summary>
	/// <param name="vPosition">position.</param>
	public Cell getCellFromPosition(Vector2 vPosition)
	{
		Cell result = null;
	
		// Divides as floats and then truncates, so 70.0 over a chip size of 32 gives cell 2.
		int	hit_x = (int)(vPosition.x / Niwatower.MapChipSize);
		int	hit_y = (int)(vPosition.y / Niwatower.MapChipSize);
		if(hit_x <= -1 || hit_y <= -1) {
			return null;
		}
		if(hit_x < mTable.Column && hit_y < mTable.Row) {
			result = mCells[hit_x, hit_y];
		}
		return result;
	}

	/*建物を追加する*/
	public void AddMapObject(int x, int y, Cell.ObjectType type) {
		if(type != Cell.ObjectType.None) {
			GameObject prefab = MapObject.ObjectInitiate(type);
			if(prefab){
				GameObject instance = (GameObject)GameObject.Instantiate(prefab);
				if(instance) {
					// Parenting under this object is what lets getMapObjects and ClearMapObjects
					// find the instance later.
					instance.transform.parent = transform;
					
					MapObject mo = instance.GetComponent<MapObject>();
					if(mo) {
						mo.setup(type, x, y);
						mo.Rebuild();
					}
					// Only the origin cell at (x, y) is linked, and the link is made even when the
					// instance has no MapObject component.
					mCells[x, y].LinkedObject = mo;
				}
			}
		}
	}

	/*建物を削除する*/
	public void DeleteMapObject(Cell cell) {
			cell.DeleteLinkedObject();

	}

	public void DeleteMapObject(int x, int y)
	{
		Cell cell = GetCell((uint)x, (uint)y);
		if(cell != null) {
			cell.DeleteLinkedObject(); 
		}
	}
	/*マップ上のマップオブジェクトを削除する*/
	public void ClearMapObjects()
	{
		MapObject[] objects = getMapObjects();
		foreach(MapObject m in objects) {
			// Destroys each building without clearing cell LinkedObject fields; Rebuild relinks
			// them afterwards through AddMapObject.
			GameObject.DestroyObject(m.gameObject);
		}
	}

	/*マップ上のオブジェクトを全て取得する*/
	public MapObject[] getMapObjects()
	{
		return GetComponentsInChildren<MapObject>();
	}

	public MapObject GetPlayerBase(uint index)
	{
		// Scans column by column (x outer, y inner) and returns the index-th match counting from
		// 0. With player bases at (0,5) and (1,2), index 1 returns the one at (1,2).
		uint cnt = 0;
		for(int i = 0; i < mTable.Column; i++) {
			for(int j = 0; j < mTable.Row; j++) {
				if(mCells[i,j].isPlayerBase()) {
					if(index == cnt++) {
						
						return mCells[i,j].LinkedObject;
					}
				}
			}
		}
		return null;
	}


	public MapObject GetPlayerBaseInArea(AreaRect rect, uint index)
	{
		uint cnt = 0;
		// Both rectangle edges are inclusive and are clipped to the valid table size. Counting
		// works as in GetPlayerBase, but only within the rectangle.
		for(int i = rect.left; i <= rect.right && i < mTable.Column; i++) {
			for(int j = rect.bottom; j <= rect.top && j < mTable.Row; j++) {
				if(mCells[i,j].isPlayerBase()) {
					if(index == cnt++) {
						
						return mCells[i,j].LinkedObject;
					}
				}
			}
		}
		return null;
	}
	
	public MapObject GetEnemyBase(uint index)
	{
		// Same column-major order and zero-based counting as GetPlayerBase, but matching enemy
		// base tags.
		uint cnt = 0;
		for(int i = 0; i < mTable.Column; i++) {
			for(int j = 0; j < mTable.Row; j++) {
				if(mCells[i,j].isEnemyBase()) {
					if(index == cnt++) {
						return mCells[i,j].LinkedObject;
					}
				}
			}
		}
		return null;
	}
	public MapObject GetEnemyBaseInArea(AreaRect rect, uint index)
	{
		uint cnt = 0;
		for(int i = rect.left; i <= rect.right && i < mTable.Column; i++) {
			for(int j = rect.bottom; j <= rect.top && j < mTable.Row; j++) {
				if(mCells[i,j].isEnemyBase()) {
					if(index == cnt++) {
						return mCells[i,j].LinkedObject;
					}
				}
			}
		}
		return null;
	}
	
	public uint GetEnemyBaseCount()
	{
		// Counts every valid cell whose linked object carries an enemy base tag. Indices below
		// this count are the ones GetEnemyBase can return.
		uint cnt = 0;
		for(int i = 0; i < mTable.Column; i++) {
			for(int j = 0; j < mTable.Row; j++) {
				if(mCells[i,j].isEnemyBase()) {
					cnt++;
				}
			}
		}
		return cnt;
	}

	public Pad.TouchResult  getTouchMapObject(int touchX, int touchY)
	{
		// Returns the first building hit, in GetComponentsInChildren order, with its origin cell
		// and tag filled in. If nothing is hit, it returns an empty result, not null.
		MapObject[] mapobjs = getMapObjects();
		foreach(MapObject mapObject in mapobjs) {	
			Pad.TouchResult	result = mapObject.checkHitTouch(mapObject, touchX, touchY);
			if(result.isSuccess()) {
				result.cell = GetCell((uint)mapObject.x, (uint)mapObject.y);
				result.name	= mapObject.tag;
				return result;
			}
		}
		return new Pad.TouchResult();
	}

	// メンバ
	private SpriteManager	mManager;
	/// <summary>
	/// Serialized fields set in the Inspector; Awake copies them into Cell's static collections.
	/// </summary>
	public tk2dSpriteCollection	mMapCollection;
	public tk2dSpriteCollection	mOnCollection;
	private MapTable		mTable;
	/// <summary>
	/// Indexed [column, row] and sized to the table's maximum dimensions by Build.
	/// </summary>
	private Cell[, ]		mCells;
}
