/*
 * Drives an in-game map editor from the keyboard and touch. Outside edit mode, the arrow keys pick
 * a map data number to save, load or start anew. In edit mode, they pick a category (ground chip,
 * on-chip or object) and a page of a 4x4 touch palette. Update acts on at most one key per frame,
 * then refreshes the header text and, when a page change has flagged it, the palette. BeginPreview
 * builds the palette buttons, UpdatePreview relabels them and EndPreview destroys them. A palette
 * touch stores the chosen type, which later map touches write into MapGrid, and Commit or Revert
 * ends editing and removes the palette.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditMap : Editter
{
    /// <summary>
    /// Num is not a selectable category; it is the count, and CategoryType clamps into 0..Num-1.
    /// </summary>
    public enum Category
    {
        MapObject,
        MapChip,
        MapOnChip,
        Num,
    }
	
	/// <summary>
	/// Each value picks one hand-arranged 4x4 table of ground chips in SetupCustomPalletChip. The
	/// MapChip palette page number is cast to this enum, so page 0 shows Grassy and page 7 Swamp,
	/// and page Num or higher falls to the table filled with ChipType.Num.
	/// </summary>
	private enum CustomPalletChipPage {
		Grassy = 0,
		Hill,
		Desert,
		DesertHill,
		Precipice_Load,
		Precipice_NoLoad,
		Bridge,
		Swamp,
		
		Num,
	}

    /// <summary>
    /// These keys are only read while isEditMode() is true, and Update tests them in one else-if
    /// chain, so only one key per frame is acted on.
    /// </summary>
    private const KeyCode key_edit = KeyCode.E;
    private const KeyCode key_save = KeyCode.S;
    private const KeyCode key_load = KeyCode.L;
    private const KeyCode key_commit = KeyCode.C;
    private const KeyCode key_revert = KeyCode.R;
    private const KeyCode key_new = KeyCode.N;

    /// <summary>
    /// The width and height keys change MapGrid's grid size directly by one, without going through
    /// Commit or Revert.
    /// </summary>
    private const KeyCode key_WidthMin = KeyCode.H;
    private const KeyCode key_WidthPlu = KeyCode.J;
    private const KeyCode key_HeightMin = KeyCode.Y;
    private const KeyCode key_HeightPlu = KeyCode.U;

    /// <summary>
    /// The palette has 16 buttons in a 4 by 4 grid. SetShowChip uses PreviewColumn for the column
    /// and PreviewRow as the divisor for the row, which matches the grid because both are 4.
    /// </summary>
    private const int PreviewNum = 16;
    private const int PreviewRow    = 4;
    private const int PreviewColumn = 4;

    /// <summary>
    /// The selected palette category; it is public, so a value set in the inspector skips the clamp
    /// in CategoryType.
    /// </summary>
    public EditMap.Category mCurrentCategory = EditMap.Category.MapChip;

    /// <summary>
    /// Key help shown when not editing, built once in OnBegin.
    /// </summary>
    private string BaseText;
    private int mDataNo;
    public int DataNo
    {
        get { return mDataNo; }
        // Clamped to 0..1000, so with DataNo at 950 a Right arrow gives 1000, not 1050, and at 50
        // a Left arrow gives 0.
        set { mDataNo = Mathf.Clamp(value, 0, 1000); }
    }

    public EditMap.Category CategoryType
    {
        get { return mCurrentCategory; }
        // Up and Down call this with the decremented or incremented value, so stepping below the
        // first or past the last category stays where it is. While the palette is open, it is
        // rebuilt for the new category, which also resets the page to 0.
        set 
        {
            mCurrentCategory = (EditMap.Category)Mathf.Clamp((int)value, 0, (int)EditMap.Category.Num - 1);

            if( bShowPreview )
            {
                EndPreview();
                BeginPreview(mCurrentCategory);
            }
        }
    }


    public int mMapWidth;
    public int mMapHeight;

    private int mMapColumn;
    private int mMapRow;

    /// <summary>
    /// True between pressing the edit key and Commit or Revert; it switches the arrow keys from
    /// DataNo to palette control and blocks Save, Load and NewFile.
    /// </summary>
    private bool bDirty;
    /// <summary>
    /// Whether palette buttons currently exist in mListButton.
    /// </summary>
    private bool bShowPreview;
    /// <summary>
    /// Holds the palette buttons so EndPreview can destroy them; it is created in Start, so
    /// BeginPreview must not run before Start.
    /// </summary>
    private List<tk2dButton> mListButton;
    /// <summary>
    /// The category the current buttons were built for. It can lag CategoryType until the palette
    /// is rebuilt, and ChipPreviewPage, UpdatePreview and OnPreviewTouch all go by it.
    /// </summary>
    private EditMap.Category mPreviewMode;

    private GameObject mObjectPreviewBG;

    /// <summary>
    /// The currently selected type for each category, written by palette touches and read when a
    /// map cell is touched.
    /// </summary>
    public MapData.Cell.ObjectType  mCurrentObject;
    public MapData.Cell.ChipType	mCurrentChip;
    public MapData.Cell.OnChipType  mCurrentOn;
	
	/// <summary>
	/// The current palette page; setting it through ChipPreviewPage marks the palette for redraw.
	/// </summary>
	public int mChipPreviewPage;
	/// <summary>
	/// Set by the ChipPreviewPage setter and cleared by UpdatePreview, so the buttons are only
	/// relabelled on frames where the page was set.
	/// </summary>
	private bool mbChipPreviewUpdate;
	/// <summary>
	/// The MapChip page's 4x4 chip layout, filled by SetupCustomPalletChip; cells holding
	/// ChipType.Num are drawn with the B_N_B sprite.
	/// </summary>
	MapData.Cell.ChipType[,] mTableChipPallet;


    /// <summary>
    /// The three selection properties clamp what they store: chips to 0..88, on-chips to 0..21 and
    /// objects to 0..104.
    /// </summary>
    public MapData.Cell.ChipType ChipType
    {
        get { return mCurrentChip; }
        set { mCurrentChip = (MapData.Cell.ChipType)Mathf.Clamp((int)value, 0, 88); }
    }

    public MapData.Cell.OnChipType OnType
    {
        get { return mCurrentOn; }
        set { mCurrentOn = (MapData.Cell.OnChipType)Mathf.Clamp((int)value, 0, 21); }
    }

    public MapData.Cell.ObjectType ObjectType
    {
        get { return mCurrentObject; }
        set { mCurrentObject = (MapData.Cell.ObjectType)Mathf.Clamp((int)value, 0, 104); }
    }

    public int ChipPreviewPage
    {
        get { return mChipPreviewPage; }
        set
        {
			// The page count is the item count of mPreviewMode divided by 16 with integer
			// division. A value below 0 becomes 0, and a value above the last page wraps to 0. For
			// MapObject (104 items, last page 6), stepping Right from page 6 returns to page 0,
			// while Left from page 0 stays at 0.
			int            num_Item = 0;
			switch( mPreviewMode )
			{
			case Category.MapChip:		num_Item = 128;		break;
			case Category.MapOnChip:	num_Item = 21;		break;
			case Category.MapObject:	num_Item = 104;		break;
			}
			// For MapChip, 128/16 gives 8, so pages 0..8 are reachable; for MapOnChip, 21/16 gives
			// 1.
			int            MaxPage  = num_Item / PreviewNum;

			mChipPreviewPage = value;
			if( mChipPreviewPage < 0 )
			{
				mChipPreviewPage = 0;
			}
			if( mChipPreviewPage > MaxPage )
			{
				mChipPreviewPage = 0;
			}
			// Set even when the value did not change, so every page arrow press triggers a redraw.
			mbChipPreviewUpdate = true;
		}
    }

    public uint StageWidth
    {
        // Reads live from MapGrid, so it reflects the width and height keys at once.
        get { return MapGrid.Instance.GridWidth; }
    }

    public uint StageHeight
    {
        get { return MapGrid.Instance.GridHeight; }
    }

    // Use this for initialization
    void Start()
    {
		// mListButton is created here with room for one full palette.
		mChipPreviewPage = 0;
		mbChipPreviewUpdate = false;
        mListButton = new List<tk2dButton>(PreviewNum);
    }

    // Update is called once per frame
    void Update() 
    {
        // Nothing here runs unless the Editter base reports edit mode.
        if(isEditMode())
        {
                 // The first press enters editing and opens the palette for the current category;
                 // later presses keep editing without building a second palette.
                 if (Input.GetKeyDown(key_edit)) { if( !bDirty ) { BeginPreview( this.CategoryType); } bDirty = true; }
            else if (Input.GetKeyDown(key_save)) { Save(); }
            else if (Input.GetKeyDown(key_load)) { Load(); }
            else if (Input.GetKeyDown(key_new))  { NewFile(); }
            
            else if (Input.GetKeyDown(key_commit)) { Commit();  }
            else if (Input.GetKeyDown(key_revert)) { Revert();  }

            else if (Input.GetKeyDown(KeyCode.LeftArrow))  
            { 
                 // All three categories step the page the same way, and ChipPreviewPage clamps or
                 // wraps the result.
                 if( bDirty )   
                 { 
					switch( CategoryType )
					{
					case EditMap.Category.MapChip:		ChipPreviewPage--;	break;
					case EditMap.Category.MapObject:	ChipPreviewPage--;	break;
					case EditMap.Category.MapOnChip:	ChipPreviewPage--;	break;
					}
				}
                else
                {
					// When not editing, Left and Right move DataNo by 100, and Up and Down move it
					// by 1.
					DataNo -= 100; 
				}
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))  
            {
                 if( bDirty )   
				 { 
                    switch( CategoryType )
					{
					case EditMap.Category.MapChip:		ChipPreviewPage++;	break;
					case EditMap.Category.MapObject:	ChipPreviewPage++;	break;
					case EditMap.Category.MapOnChip:	ChipPreviewPage++;	break;
					}
				}
                else    
				{
					DataNo += 100;
				}
            }

            else if (Input.GetKeyDown(KeyCode.UpArrow))  
            { 
                 // Up lowers the category index and Down raises it; the property clamps the value
                 // and rebuilds the palette.
                 if( bDirty )   { CategoryType-- ; }
                 else           { DataNo += 1;  }

            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))  
            { 
                 if( bDirty )   { CategoryType++; }
                 else           { DataNo -= 1;  }
            }

            // アバウトな編集モード
            else if (Input.GetKeyDown(key_WidthMin)) { MapGrid.Instance.GridWidth--; } 
            else if (Input.GetKeyDown(key_WidthPlu)) { MapGrid.Instance.GridWidth++; } 
            else if (Input.GetKeyDown(key_HeightMin)){ MapGrid.Instance.GridHeight--; } 
            else if (Input.GetKeyDown(key_HeightPlu)){ MapGrid.Instance.GridHeight++; } 

            // Text and palette are refreshed on every frame in edit mode, whether or not a key was
            // pressed.
            UpdateText();
            UpdatePreview();
        }
    }

    private void Save()
    {
        // Ignored while editing; otherwise the map is saved to slot DataNo.
        if (bDirty) { return; }
        
        MapGrid.Instance.SaveMap( DataNo );
    }

    private void Load()
    {
        // Ignored while editing, like Save; otherwise slot DataNo is loaded.
        if (bDirty) { return; }

        MapGrid.Instance. LoadMap( DataNo );
    }

    private void NewFile()
    {
        // Unlike Save and Load, a refused new file logs a warning.
        if (bDirty) { Library.LogWarning("編集中は新規作成ができません");  return; }

        MapGrid.Instance.NewMap();
    }


    /// <summary>
    /// Called by the Editter base. It takes the data number of the map MapGrid currently holds and
    /// assigns the field directly, so the DataNo clamp is not applied.
    /// </summary>
    protected override void OnBegin()
    {
        BaseText = string.Format("[{0}] Edit \n[{1}] Save \n[{2}] Load \n[{3}] New \n", key_edit, key_save, key_load, key_new);
        mDataNo = MapGrid.Instance.GetnowMapDataIndex();
        UpdateText();
    }

    private void UpdateText() 
    {
        string     buff;
        // Edit mode shows the category, page, selected type and grid size; otherwise the text
        // shows the data number and key help.
        if (bDirty)
        {
            buff = string.Format("*Edit Now!*\n[Up,Down] Category Select <{0}>\n{1}\n[C] Commit\n[R] Revert\n{2}",
                mCurrentCategory, GetCurrentSelectString(), GetCurrentInfoString() );
        }
        else
        {
            buff = string.Format("[Left,Right] DataNo<{0}>\n{1}", DataNo, BaseText);
        }

        // midashiText is only assigned when the text changed, but CommitText is called every time.
        if (buff != midashiText)
        {
            midashiText = buff;
        }

        CommitText();
    }

    // タッチ一覧
    private void BeginPreview(EditMap.Category mode)
    {
        // A call while the palette is shown does nothing except keep bShowPreview true, so
        // switching categories needs EndPreview first, as CategoryType does.
        if( !bShowPreview )
        {
			// Resetting the page also flags a redraw, so UpdatePreview relabels the new buttons on
			// the same frame.
			ChipPreviewPage = 0;
            if( mObjectPreviewBG == null )
            {
                mObjectPreviewBG = CreatePreviewBG();
                if( mObjectPreviewBG )
                {
                    mObjectPreviewBG.transform.parent = this.transform;
                    Vector3 pos = mObjectPreviewBG.transform.localPosition;
                    // Keeps the background's x and y but moves it to local z 1.
                    mObjectPreviewBG.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f );
                }
            }

            // Each case makes 16 panels from the category's prefab, parents them to this editor,
            // hooks OnPreviewTouch and gives each an initial label from its raw index. Only panels
            // carrying a tk2dButton are kept in mListButton.
            switch( mode )
            {
            case Category.MapChip:
                {
                    for( int i = 0; i < PreviewNum; i++ )
                    {
                        GameObject panel = CreatePreviewPanel(mode);
                        if( panel )
                        {
                            panel.transform.parent = this.transform;
                            tk2dButton button   = panel.GetComponent<tk2dButton>();
                            if( button )
                            {
                                mListButton.Add(button);
                                button.ButtonDownEvent += OnPreviewTouch;
                                SetShowChip( button , i,  (MapData.Cell.ChipType)i );
                            }
                        }
                    }
                }
                break;
            case Category.MapOnChip:
                {
                    for (int i = 0; i < PreviewNum; i++)
                    {
                        GameObject panel = CreatePreviewPanel(mode);
                        if (panel)
                        {
                            panel.transform.parent = this.transform;
                            tk2dButton button = panel.GetComponent<tk2dButton>();
                            if (button)
                            {
                                mListButton.Add(button);
                                button.ButtonDownEvent += OnPreviewTouch;
                                SetShowChip(button, i, (MapData.Cell.OnChipType)i);
                            }
                        }
                    }
                }
                break;
            case Category.MapObject:
                {
                    for (int i = 0; i < PreviewNum; i++)
                    {
                        GameObject panel = CreatePreviewPanel(mode);
                        if (panel)
                        {
                            panel.transform.parent = this.transform;
                            tk2dButton button = panel.GetComponent<tk2dButton>();
                            if (button)
                            {
                                mListButton.Add(button);
                                button.ButtonDownEvent += OnPreviewTouch;
                                SetShowChip(button, i, (MapData.Cell.ObjectType)i);
                            }
                        }
                    }
                }
                break;
            }

            // Recorded only when buttons were built, so a call while the palette is shown leaves
            // the old mode.
            mPreviewMode = mode;
        }
        bShowPreview = true;
    }
    private void EndPreview()
    {
        // Destroys the whole panel behind each button; Unity removes them after the current
        // frame's update, while the list is cleared at once.
        foreach (tk2dButton button in mListButton)
        {
            Object.DestroyObject(button.gameObject);
        }
        mListButton.Clear();

        Object.DestroyObject(mObjectPreviewBG);
        mObjectPreviewBG = null;

        // After this, BeginPreview builds a fresh palette.
        bShowPreview = false;
    }
    private void UpdatePreview()
    {
        // Runs once per flagged change, and the flag is cleared before the work.
        if (bShowPreview && mbChipPreviewUpdate)
        {
			mbChipPreviewUpdate = false;
            switch (mPreviewMode)
            {
            case Category.MapChip:
            {
				Debug.Log(" ChipPreviewPage "+ChipPreviewPage );
				// Only the MapChip palette uses a hand-made layout, and the page number selects
				// the table.
				SetupCustomPalletChip( (EditMap.CustomPalletChipPage)ChipPreviewPage );
            }
            break;
            }

            for (int i = 0; i < mListButton.Count; i++)
            {
                // On-chip and object buttons show consecutive type values. For MapOnChip on page
                // 1, button 5 has id 21, which is below 22, so it is shown; button 6 has id 22 and
                // is hidden.
                int		id = i + ChipPreviewPage * PreviewNum;
				int		MaxID;
				switch( mPreviewMode )
				{
				case Category.MapChip:		MaxID = 128;	break;
				case Category.MapOnChip:	MaxID = 22;		break;
				case Category.MapObject:	MaxID = 105;	break;
				default:					MaxID = 1;		break;
				}

				// Buttons past the last item are only hidden, not destroyed, so a later page can
				// show them again.
				if( id < MaxID )
				{
					// tableRow is 3 - i/4, so buttons 0..3 read the last table row and buttons
					// 12..15 read the first. Since SetShowChip places higher indexes at larger y,
					// the first table row is drawn highest. On MapChip page 8, every id is 128 or
					// more, so all buttons are hidden.
					int		column	= i%4;
					int		tableRow	= 4 -( (i/4) + 1 );
					
                    switch (mPreviewMode)
                    {
					case Category.MapChip:		SetShowChip(mListButton[i], i, mTableChipPallet[tableRow, column]); break;
					case Category.MapOnChip:	SetShowChip(mListButton[i], i, (MapData.Cell.OnChipType)(i + ChipPreviewPage * PreviewNum)); break;
					case Category.MapObject:	SetShowChip(mListButton[i], i, (MapData.Cell.ObjectType)(i + ChipPreviewPage * PreviewNum)); break;
					}
					mListButton[i].renderer.enabled = true;
				}
				else
				{
					mListButton[i].renderer.enabled = false;
				}

            }
        }
    }

    private string GetCurrentSelectString() 
    {
        // The prefix names the arrow keys and is followed by the page and the selected type of the
        // current category.
        string         buff = "[<-,->] ";
        switch (CategoryType)
        {
        case EditMap.Category.MapChip: buff += "Page" + ChipPreviewPage + " <" + ChipType + ">"; break;
        case EditMap.Category.MapObject: buff += "Page" + ChipPreviewPage + " <" + ObjectType + ">"; break;
        case EditMap.Category.MapOnChip: buff += "Page" + ChipPreviewPage + " <" + OnType + ">"; break;
        }

        return buff;
    }

    private string GetCurrentInfoString()
    {
        string buff =  string.Empty;
        {
            // Placeholders 2 and 3 are the width keys and 4 and 5 the height keys, each pair
            // followed by the current width (0) or height (1).
            buff = string.Format("Size [{2},{3}]{0}, [{4},{5}]{1}]",
                MapGrid.Instance.GridWidth, MapGrid.Instance.GridHeight,  key_WidthMin, key_WidthPlu, key_HeightMin, key_HeightPlu);
        }

        return buff;
    }

    public override void callbackTouchEditterDebug(float touchX, float touchY)
    {
        // Map touches only edit while editing; the ray's origin x and y are used as the world
        // point under the touch.
        if (!bDirty) { return; } 

        Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(touchX, touchY, 0));
        MapData.Cell c = MapGrid.Instance.getCellFromPosition(new Vector2(ray.origin.x, ray.origin.y));

        // A touch outside the grid gives no cell, and nothing happens.
        if (c != null)
        {
            Library.soundPlay("sound_ok");

            switch (mCurrentCategory)
            {
            case EditMap.Category.MapChip:
                // Ground chips and on-chips both go through changeMapData, told apart by the enum
                // type of the argument.
                MapGrid.Instance.changeMapData(c.x, c.y, ChipType);
                break;
            case EditMap.Category.MapObject:
                {
                    // In both branches, the cell's object becomes the selected ObjectType.
                    if (c.LinkedObject != null)
                    {
                        MapGrid.Instance.changeMapObject(c.x, c.y, ObjectType);
                    }
                    else
                    {
                        Pad.TouchResult t = MapGrid.Instance.getTouchMapObject((int)touchX, (int)touchY);

                        MapGrid.Instance.changeMapObject(c.x, c.y, ObjectType);
                    }
                }
                break;
            case EditMap.Category.MapOnChip:
                MapGrid.Instance.changeMapData(c.x, c.y, OnType);
                break;
            }
        }
    }

    public override void callbackTouchEditterMoveDebug(float touchX, float touchY, float deltaX, float deltaY)
    {
        // The scroll is given the negated touch deltas.
        StageScroller.Instance.AddScroll(-deltaX, -deltaY);
    }

    public void Commit()
    {
        // Commit and Revert only act while editing. Afterwards editing ends and the palette is
        // destroyed, so the arrow keys go back to DataNo.
        if (!bDirty) { return; }

        MapGrid.Instance.CommitMap();

        bDirty = false;
        EndPreview();
    }

    public void Revert()
    {
        if (!bDirty) { return; }

        MapGrid.Instance.RevertMap();

        bDirty = false;
        EndPreview();
    }

    private void SetShowChip(tk2dButton button, int index, MapData.Cell.ChipType type)
    {
        // Places a button at column index%4 and row index/4 in steps of CellSize, offset by 544 on
        // x. For index 6 that is column 2, row 1, so x = 2*size + 544 and y = size.
        int column = index % PreviewColumn;
        int row    = index / PreviewRow;
        int size   = (int)Niwatower.CellSize;
        button.transform.localPosition = new Vector3(column *size + 800 - 256, row * size, 0);
        tk2dSprite sp = button.GetComponent<tk2dSprite>();
        if( sp )
        {
			// ChipType.Num marks an empty table cell. It is shown as B_N_B and also selects B_N_B,
			// because touching the button parses buttonDownSprite.
			if( type == MapData.Cell.ChipType.Num )
			{
                MapData.Cell.ChipType key = MapData.Cell.ChipType.B_N_B;

                // The sprite names must match the enum member names exactly, because
                // OnPreviewTouch turns them back into enum values.
                button.buttonDownSprite		= key.ToString();
				button.buttonUpSprite		= key.ToString();
				button.buttonPressedSprite	= key.ToString();
				sp.spriteId = sp.GetSpriteIdByName( key.ToString() );
			}
			else
			{
				button.buttonDownSprite		= type.ToString();
				button.buttonUpSprite		= type.ToString();
				button.buttonPressedSprite	= type.ToString();
				sp.spriteId = sp.GetSpriteIdByName( type.ToString() );
			}
        }
		// The button's own sprite ids are refreshed only when the page is above 0.
		if( ChipPreviewPage > 0 )
		{
	        button.UpdateSpriteIds();
		}
    }

    /// <summary>
    /// Same layout as the chip version, labelled with the on-chip type name.
    /// </summary>
    private void SetShowChip(tk2dButton button, int index, MapData.Cell.OnChipType type)
    {
        int column = index % PreviewColumn;
        int row    = index / PreviewRow;
        int size   = (int)Niwatower.CellSize;
        button.transform.localPosition = new Vector3(column *size + 800 - 256, row * size, 0);
        button.buttonDownSprite = type.ToString();
        button.buttonUpSprite = type.ToString();
        button.buttonPressedSprite = type.ToString();
        tk2dSprite sp = button.GetComponent<tk2dSprite>();
        if( sp )
        {
            sp.spriteId = sp.GetSpriteIdByName( type.ToString() );

        }
		if( ChipPreviewPage > 0 )
		{
	        button.UpdateSpriteIds();
		}
    }

    /// <summary>
    /// Same layout for objects, with the sprite drawn at half scale.
    /// </summary>
    private void SetShowChip(tk2dButton button, int index, MapData.Cell.ObjectType type)
    {
        int column = index % PreviewColumn;
        int row    = index / PreviewRow;
        int size   = (int)Niwatower.CellSize;
        button.transform.localPosition = new Vector3(column *size + 800 - 256, row * size, 0);
        button.buttonDownSprite = type.ToString();
        button.buttonUpSprite = type.ToString();
        button.buttonPressedSprite = type.ToString();
        tk2dSprite sp = button.GetComponent<tk2dSprite>();
        if( sp )
        {
            sp.spriteId = sp.GetSpriteIdByName( type.ToString() );
            sp.scale = new Vector3(0.5f, 0.5f, 1);
        }
		if( ChipPreviewPage > 0 )
		{
	        button.UpdateSpriteIds();
		}
    }

    /// <summary>
    /// Acts only while editing with a palette open. It parses the touched button's sprite name as a
    /// member of the palette's type enum, which throws if the name is not a member, and the
    /// property setter then clamps the result.
    /// </summary>
    public void OnPreviewTouch(  tk2dButton source )
    {
        if (bDirty && bShowPreview)
        {
            switch (mPreviewMode)
            {
            case Category.MapChip:
                 ChipType = (MapData.Cell.ChipType)System.Enum.Parse(typeof(MapData.Cell.ChipType), source.buttonDownSprite); break;
            case Category.MapOnChip:
                 OnType   = (MapData.Cell.OnChipType)System.Enum.Parse(typeof(MapData.Cell.OnChipType), source.buttonDownSprite); break;
            case Category.MapObject:
                 ObjectType = (MapData.Cell.ObjectType)System.Enum.Parse(typeof(MapData.Cell.ObjectType), source.buttonDownSprite); break;
            }
        }
    }

    private GameObject CreatePreviewBG()
    {
        return null;
    }

    /// <summary>
    /// Loads the panel prefab for the category from Resources and returns a new instance, or null
    /// if the category has no path or the prefab is not found.
    /// </summary>
    private GameObject CreatePreviewPanel( EditMap.Category type)
    {
        string path = string.Empty;

        switch( type )
        {
        case Category.MapChip:      path = "Stage/Editter/EditerMapChip";   break;
        case Category.MapOnChip:	path = "Stage/Editter/EditerMapOn";			break;
        case Category.MapObject:	path = "Stage/Editter/EditerMapObject";		break;
        }

        if( path.Length > 0 )
        {
            GameObject prefab = (GameObject)Resources.Load(path);
            if( prefab )
            { 
                return (GameObject)Object.Instantiate(prefab);
            }
        }

        return null;
    }
	
	/// <summary>
	/// Builds a fresh 4x4 table on each call. Rows are listed in the order UpdatePreview shows
	/// them, from the largest y down, and cells a page does not use hold ChipType.Num.
	/// </summary>
	private void SetupCustomPalletChip( CustomPalletChipPage page )
	{
		switch( page )
		{
		default:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num			},
					{ MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num			},
					{ MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num			},
					{ MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num			},
				};
			break;
		case CustomPalletChipPage.Grassy:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.G_N_00,		MapData.Cell.ChipType.G_N_01,		MapData.Cell.ChipType.G_L_T,			MapData.Cell.ChipType.G_L_Y		},
					{ MapData.Cell.ChipType.G_L_LT,		MapData.Cell.ChipType.G_L_CT,		MapData.Cell.ChipType.G_L_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.G_L_LC,		MapData.Cell.ChipType.G_L_CC,		MapData.Cell.ChipType.G_L_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.G_L_LB,		MapData.Cell.ChipType.G_L_CB,		MapData.Cell.ChipType.G_L_RB,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Hill:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.G_H_LT,		MapData.Cell.ChipType.G_H_CT,		MapData.Cell.ChipType.G_H_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.G_H_LC,		MapData.Cell.ChipType.G_H_CC,		MapData.Cell.ChipType.G_H_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.G_H_LB,		MapData.Cell.ChipType.G_H_CB,		MapData.Cell.ChipType.G_H_RB,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.G_HN_L,		MapData.Cell.ChipType.G_HN_C,		MapData.Cell.ChipType.G_HN_R,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Desert:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.D_N_00,		MapData.Cell.ChipType.D_L_T,		MapData.Cell.ChipType.D_L_Y,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_L_LT,		MapData.Cell.ChipType.D_L_CT,		MapData.Cell.ChipType.D_L_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_L_LC,		MapData.Cell.ChipType.D_L_CC,		MapData.Cell.ChipType.D_L_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_L_LB,		MapData.Cell.ChipType.D_L_CB,		MapData.Cell.ChipType.D_L_RB,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.DesertHill:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.D_H_LT,		MapData.Cell.ChipType.D_H_CT,		MapData.Cell.ChipType.D_H_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_H_LC,		MapData.Cell.ChipType.D_H_CC,		MapData.Cell.ChipType.D_H_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_H_LB,		MapData.Cell.ChipType.D_H_CB,		MapData.Cell.ChipType.D_H_RB,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.D_HN_L,		MapData.Cell.ChipType.D_HN_C,		MapData.Cell.ChipType.D_HN_R,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Precipice_Load:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.P_L_T,		MapData.Cell.ChipType.P_L_Y,		MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_L_LT,		MapData.Cell.ChipType.P_L_CT,		MapData.Cell.ChipType.P_L_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_L_LC,		MapData.Cell.ChipType.P_L_CC,		MapData.Cell.ChipType.P_L_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_L_LB,		MapData.Cell.ChipType.P_L_CB,		MapData.Cell.ChipType.P_L_RB,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Precipice_NoLoad:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.Num,		MapData.Cell.ChipType.Num,			MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_N_LT,		MapData.Cell.ChipType.P_N_CT,		MapData.Cell.ChipType.P_N_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_N_LC,		MapData.Cell.ChipType.P_N_CC,		MapData.Cell.ChipType.P_N_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.P_N_LB,		MapData.Cell.ChipType.P_N_CB,		MapData.Cell.ChipType.P_N_RB,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Bridge:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.B_N_T,		MapData.Cell.ChipType.B_T_T,		MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.B_N_C,		MapData.Cell.ChipType.B_T_C,		MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.B_N_B,		MapData.Cell.ChipType.B_T_B,		MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.B_Y_L,		MapData.Cell.ChipType.B_Y_C,		MapData.Cell.ChipType.B_Y_R,			MapData.Cell.ChipType.Num		},
				};
			break;
		case CustomPalletChipPage.Swamp:
				mTableChipPallet = new MapData.Cell.ChipType[,]
				{
					{ MapData.Cell.ChipType.S_N_T,		MapData.Cell.ChipType.S_N_Y,		MapData.Cell.ChipType.Num,				MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.S_N_LT,		MapData.Cell.ChipType.S_N_CT,		MapData.Cell.ChipType.S_N_RT,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.S_N_LC,		MapData.Cell.ChipType.S_N_CC,		MapData.Cell.ChipType.S_N_RC,			MapData.Cell.ChipType.Num		},
					{ MapData.Cell.ChipType.S_N_LB,		MapData.Cell.ChipType.S_N_CB,		MapData.Cell.ChipType.S_N_RB,			MapData.Cell.ChipType.Num		},
				};
			break;
		}
	}
}
