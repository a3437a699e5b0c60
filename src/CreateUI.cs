/*
 * Runs a pop-up panel that places a unit or building on a map tile, or removes a trap from one.
 * The tile and panel type come from the static values that setCreatePoint stores before the panel
 * starts. Start fills the panel from the charaStatusList entry chosen in
 * Niwatower.nowSelect_Create_chara. Update drives a grow-in and shrink-out scale animation and the
 * per-button cooldowns, and TouchUI sends each tap to Swiche, which hit-tests every named switch
 * object. Route labels set Niwatower.nowSelect_Root, left and right step through the list, and
 * create or delete call createCharacter, which spends gold, spawns the prefab and records
 * buildings in SaveLoadStatic. Cancel, a tap outside the panel after one second, or a finished
 * building or removal starts the shrink, which ends by destroying the panel.
 */
using UnityEngine;

public class CreateUI : MonoBehaviour {

	private const int MAX_TOUCH_CLOSE = 3;
	/// <summary>
	/// The tile the panel acts on. It is static, so setCreatePoint must run before Start, and every
	/// open panel shares the latest value.
	/// </summary>
	private static MapObject m_mapobj;

	/// <summary>
	/// Seconds since the panel opened, counted up to just past MAX_OPEN. Taps outside the panel are
	/// ignored until it reaches MAX_OPEN.
	/// </summary>
	private float openTime = 0f;
	private float MAX_OPEN  = 1f;
	private static float UI_BIG_MAX = 1f;
	/// <summary>
	/// Current uniform x/y scale of the panel, moved between 0 and UI_BIG_MAX by size_Changer.
	/// </summary>
	private float bigChange = 0f;
	/// <summary>
	/// Animation state: CHANGE_START (growing, the initial 0), CANGE_START_END (fully open, no
	/// scaling) or CHANGE_END (shrinking, then destroyed).
	/// </summary>
	private int change_type = 0;
	/// <summary>
	/// Which action the panel performs: UI_CHARA, UI_BUILDING or UI_CANCEL. For the two placement
	/// types it also indexes Niwatower.nowSelect_Create_chara, so unit and building selections are
	/// kept apart.
	/// </summary>
	private static int UI_type;
	/// <summary>
	/// Route index, copied from Niwatower.nowSelect_Root on every tap. createCharacter uses it to
	/// index m_routes and m_routesId.
	/// </summary>
	private int nowSelect_Rote = 0;
	private static int CHANGE_START = 0;
	private static int CANGE_START_END = 1;
	private static int CHANGE_END = 2;
	public static int UI_BUILDING = 1;
	public static int UI_CANCEL = 2;
	public static int UI_CHARA = 0;

	/// <summary>
	/// Length of the status list, used to wrap the selection when stepping left or right.
	/// </summary>
	private int i_ListLen = 0;

	/// <summary>
	/// Okcol and Nocol colour the selected and unselected route labels; Okcol_Un and Nocol_Un
	/// colour a pressed and an idle push button.
	/// </summary>
	private Color Okcol = new Color( 0.96f, 0.96f, 0.2f, 1f );
	private Color Nocol = new Color( 0.6f, 0.6f, 0.2f, 1f );
	private Color Okcol_Un = new Color( 1f, 0.72f, 0.02f, 1f );
	private Color Nocol_Un = new Color( 0.84f, 0.6f, 0.2f, 1f );

	/// <summary>
	/// Parallel arrays: the route at index nowSelect_Rote, and the target castle id at the same
	/// index in m_routesId.
	/// </summary>
	private MapRoute[] m_routes;
	private int[] m_routesId;

	/// <summary>
	/// Cooldown timers for create (0), left (1) and right (2). A value of -1 means the button is
	/// ready, a press sets it to 0, and Update counts it up to max_noTouch seconds before setting
	/// -1 again. The timers start at 0, so the buttons take their first press 0.3 s after the panel
	/// opens.
	/// </summary>
	private float[] noTouch = new float[3];
	private float max_noTouch = 0.3f;

	// Use this for initialization
	void Start () {

		// A fixed spot and zero x/y scale, so the panel starts invisible and size_Changer grows it
		// in.
		Vector3 vector3 = new Vector3( -300, 140, 200 );
		gameObject.transform.localPosition = vector3;

		vector3 = new Vector3( 0f, 0f, 1f );
		gameObject.transform.localScale = vector3;
		// Without a tile from setCreatePoint the panel has nothing to act on, so it removes
		// itself.
		if(m_mapobj == null) {
			// 削除
			Destroy(this.gameObject);
			return;
		}
		// A removal panel (UI_CANCEL) shows no list entry, so only the two placement types fill in
		// their data.
		if(UI_type == UI_CHARA || UI_type == UI_BUILDING) {
			change_UI_Data();
		}
		if(UI_type == UI_CHARA) {
			startCharaUI();
		}
	}

	private void startCharaUI() {
	}

	/// <summary>
	/// Unity calls Reset in the editor. Here it only reallocates the cooldown timers at zero.
	/// </summary>
	void Reset () {
		noTouch = new float[3];
	}

	// Update is called once per frame
	void Update () {
		
		// While the game is paused or creation is blocked, the animation, the cooldowns and the
		// open timer all stop.
		if(GameManager.isGameStop()) return;
		if(GameManager.Instance.getNoCreate()) return;

		size_Changer();

		// Each cooling button counts toward max_noTouch. When it gets there the timer is set to -1
		// (ready) and the sprite goes back to the idle colour. Example: a press at time 0 is ready
		// again at about 0.3 s.
		for(int i = 0; i < 3; i++){
			
			if(noTouch[i] < 0f)continue;
			
			noTouch[i] += Time.deltaTime;
			
			if( noTouch[i] >= max_noTouch)
			{
				noTouch[i] = -1f;
				
				GameObject switchObject = null;

				switch ( i ) {
				case 0:
					switchObject = GameObject.Find( "Create_Swiche" );
					break;
					
				case 1:
					switchObject = GameObject.Find( "Left_Swiche" );
					break;
					
				case 2:
					switchObject = GameObject.Find( "Right_Swiche" );
					break;
				}
				// A button missing from the scene still becomes ready; only the recolour is
				// skipped.
				if(switchObject == null)continue;
				
				tk2dSlicedSprite switchSprite = (tk2dSlicedSprite)switchObject.GetComponent(typeof(tk2dSlicedSprite));
				switchSprite.color = Nocol_Un;
			}
		}
		
		if( openTime <= MAX_OPEN)openTime+= Time.deltaTime;
	}



	/// <summary>
	/// Redraws the panel for the entry at Niwatower.nowSelect_Create_chara[UI_type]. It shows the
	/// level, then attack, life and range for units only, then gold and name, and finally swaps in
	/// a new preview model.
	/// </summary>
	private void change_UI_Data()
	{
		GameObject charaStatusObject = null;

		charaStatusObject = GameObject.Find( "ui_charaStatus" );
		charaStatusList charaStatus = (charaStatusList)charaStatusObject.GetComponent(typeof(charaStatusList));
		i_ListLen = charaStatus.gold.Length;
		// An index kept from a longer list is reset to 0 before it is used to read the arrays.
		// Example: index 4 on a list of 3 entries becomes 0.
		if(Niwatower.nowSelect_Create_chara[UI_type] >= i_ListLen)
		{
			Niwatower.nowSelect_Create_chara[UI_type] = 0;
		}
		GameObject textObject = GameObject.Find( "Unit_Status_str_Lv" );
		tk2dTextMesh textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
		int value = 0;
		// Levels come from StageData rather than the status list, through the unit getter or the
		// building getter according to the panel type.
		if(UI_type == UI_CHARA) value = StageData.getunit_lv(Niwatower.nowSelect_Create_chara[UI_type]);
		else value = StageData.getbuild_lv(Niwatower.nowSelect_Create_chara[UI_type]);
		string text = value.ToString();
		textMesh.text = text;
		textMesh.Commit();
		
		if(UI_type == UI_CHARA)
		{
			textObject = GameObject.Find( "Unit_Status_str_Attack" );
			textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
			value = charaStatus.attack[Niwatower.nowSelect_Create_chara[UI_type]];
			text = value.ToString();
			textMesh.text = text;
			textMesh.Commit();
		}
		

		if(UI_type == UI_CHARA)
		{
			textObject = GameObject.Find( "Unit_Status_str_Life" );
			textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
			value = charaStatus.life[Niwatower.nowSelect_Create_chara[UI_type]];
			text = value.ToString();
			textMesh.text = text;
			textMesh.Commit();
		}
		
		
		if(UI_type == UI_CHARA)
		{
			textObject = GameObject.Find( "Unit_Status_str_Range" );
			textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
			value = charaStatus.range[Niwatower.nowSelect_Create_chara[UI_type]];
			text = value.ToString();
			textMesh.text = text;
			textMesh.Commit();
		}
		
		textObject = GameObject.Find( "Unit_Status_str_Gold" );
		textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
		
		value = charaStatus.gold[Niwatower.nowSelect_Create_chara[UI_type]];
		
		text = value.ToString();
		textMesh.text = text;
		textMesh.Commit();
		
		
		textObject = GameObject.Find( "Unit_Name" );
		textMesh = (tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh));
		
		text = charaStatus.draw_name[Niwatower.nowSelect_Create_chara[UI_type]];
		textMesh.text = text;
		textMesh.Commit();

		GameObject baseObj = null;
		
		baseObj = GameObject.Find( "ui_charaBase" );



		// The previous preview is always named "chara_ui", and it is removed before the new one is
		// made.
		GameObject delObj = GameObject.Find("chara_ui");

		if(delObj != null) Destroy(delObj);



		// Preview prefabs load from Resources under UI/Build/ or UI/chara/, followed by the
		// entry's obj_name.
		string path_name = string.Empty;
		if(UI_type == UI_BUILDING) path_name = "UI/Build/" + charaStatus.obj_name[Niwatower.nowSelect_Create_chara[UI_type]];
		else if(UI_type == UI_CHARA) path_name = "UI/chara/" + charaStatus.obj_name[Niwatower.nowSelect_Create_chara[UI_type]];

		GameObject prefab = (GameObject)Resources.Load( path_name );
		GameObject charObj = (GameObject)Instantiate(prefab);
		charObj.transform.parent = baseObj.transform;
		Vector3 vector3 = new Vector3( 1f, 1f, 1f );
		charObj.transform.localScale = vector3;

		// Buildings are offset to (-50,-100,1). Units reuse the (1,1,1) vector, so their local
		// position is (1,1,1).
		if(UI_type == UI_BUILDING)
		{
			vector3 = new Vector3( -50f, -100f, 1f );
			charObj.transform.localPosition = vector3;
		}
		else if(UI_type == UI_CHARA)
		{
			charObj.transform.localPosition = vector3;
		}
		// This name lets the next call find and destroy the preview.
		charObj.name = "chara_ui";
	}

	/// <summary>
	/// Scales the panel at 3 units per second. Growing from 0 reaches UI_BIG_MAX (1) in about 0.33
	/// s and then stops in CANGE_START_END. Shrinking reaches 0 in the same time and destroys the
	/// panel. The z scale is left unchanged.
	/// </summary>
	private void size_Changer()
	{
		bool bChange = false;
		if(change_type == CHANGE_START)
		{
			bigChange += Time.deltaTime * 3f;
			if(bigChange >= UI_BIG_MAX)
			{
				bigChange = UI_BIG_MAX;
				change_type = CANGE_START_END;
			}
			bChange = true;
		}
		if(change_type == CHANGE_END)
		{
			bigChange -= Time.deltaTime * 3f;
			
			if(bigChange <= 0f)
			{
				Destroy(this.gameObject);
			}
			bChange = true;
		}
		if(bChange)
		{
			Vector3 vector3 = new Vector3( bigChange, bigChange, this.transform.localScale.z );
			this.transform.localScale = vector3;
		}
	}

	/// <summary>
	/// Entry point for a tap. It passes the panel's world x/y as the origin, and Swiche adds each
	/// switch's local position to it.
	/// </summary>
	public void TouchUI(float touchx,float touchy)
	{
		float maxX = this.transform.position.x;
		float maxY = this.transform.position.y;

		Swiche(touchx, touchy, maxX, maxY);
	}

	/// <summary>
	/// Hit-tests one tap against every named switch in a single pass, so several actions can fire
	/// on the same tap. Taps are ignored once closing has begun.
	/// </summary>
	private void Swiche( float touchx, float touchy, float nowPointX,float nowPointY )
	{
		if(change_type == CHANGE_END)return;
		GameObject label1Object = GameObject.Find( "Label_Swiche_1" );

		tk2dSlicedSprite sc1 = null;
		tk2dSlicedSprite sc2 = null;
		tk2dSlicedSprite sc3 = null;

		float touch_Swiche_X1 = 0f;
		float touch_Swiche_Y1 = 0f;
		float touch_Swiche_XP1 = 0f;
		float touch_Swiche_YP1 = 0f;
		
		// A missing label leaves its rectangle at zero width, which okTouch can never hit.
		if( label1Object != null ){

			sc1 = (tk2dSlicedSprite)label1Object.GetComponent(typeof(tk2dSlicedSprite));
			touch_Swiche_X1 = sc1.dimensions.x;
			touch_Swiche_Y1 = sc1.dimensions.y;

			// Label rectangles use the label's own y as their reference, without the half-height
			// shift that the buttons below use.
			touch_Swiche_XP1 = label1Object.transform.localPosition.x + nowPointX;
			touch_Swiche_YP1 = label1Object.transform.localPosition.y + nowPointY;
		}

		GameObject label2Object = GameObject.Find( "Label_Swiche_2" );
		
		float touch_Swiche_X2 = 0f;
		float touch_Swiche_Y2 = 0f;
		float touch_Swiche_XP2 = 0f;
		float touch_Swiche_YP2 = 0f;
		
		if( label2Object != null ){
			
			sc2 = (tk2dSlicedSprite)label2Object.GetComponent(typeof(tk2dSlicedSprite));
			touch_Swiche_X2 = sc2.dimensions.x;
			touch_Swiche_Y2 = sc2.dimensions.y;
			
			touch_Swiche_XP2 = label2Object.transform.localPosition.x + nowPointX;
			touch_Swiche_YP2 = label2Object.transform.localPosition.y + nowPointY;
		}
		
		GameObject label3Object = GameObject.Find( "Label_Swiche_3" );
		
		float touch_Swiche_X3 = 0f;
		float touch_Swiche_Y3 = 0f;
		float touch_Swiche_XP3 = 0f;
		float touch_Swiche_YP3 = 0f;
		
		if( label3Object != null ){
			
			sc3 = (tk2dSlicedSprite)label3Object.GetComponent(typeof(tk2dSlicedSprite));
			touch_Swiche_X3 = sc3.dimensions.x;
			touch_Swiche_Y3 = sc3.dimensions.y;
			
			touch_Swiche_XP3 = label3Object.transform.localPosition.x + nowPointX;
			touch_Swiche_YP3 = label3Object.transform.localPosition.y + nowPointY;
		}

		// Only the first label hit counts. It is highlighted, the other two are dimmed, its index
		// becomes the route, and the select sound plays.
		if( okTouch( touchx, touchy, touch_Swiche_XP1, touch_Swiche_YP1, touch_Swiche_X1, touch_Swiche_Y1) )
		{
			if( sc1 != null ) sc1.color = Okcol;
			if( sc2 != null ) sc2.color = Nocol;
			if( sc3 != null ) sc3.color = Nocol;
			Niwatower.nowSelect_Root = 0;
			Library.soundPlay("sound_sel");
		}
		else if( okTouch( touchx, touchy, touch_Swiche_XP2, touch_Swiche_YP2, touch_Swiche_X2, touch_Swiche_Y2) )
		{
			if( sc1 != null ) sc1.color = Nocol;
			if( sc2 != null ) sc2.color = Okcol;
			if( sc3 != null ) sc3.color = Nocol;
			Niwatower.nowSelect_Root = 1;
			Library.soundPlay("sound_sel");
		}
		else if( okTouch( touchx, touchy, touch_Swiche_XP3, touch_Swiche_YP3, touch_Swiche_X3, touch_Swiche_Y3) )
		{
			if( sc1 != null ) sc1.color = Nocol;
			if( sc2 != null ) sc2.color = Nocol;
			if( sc3 != null ) sc3.color = Okcol;
			Niwatower.nowSelect_Root = 2;
			Library.soundPlay("sound_sel");
		}

		// This copy happens even when no label was hit, so the last chosen route stays in effect.
		nowSelect_Rote = Niwatower.nowSelect_Root;

		// create
		GameObject CreateObject = GameObject.Find( "Create_Swiche" );
		if( CreateObject != null ){
			
			tk2dSlicedSprite createSprite = (tk2dSlicedSprite)CreateObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_CreateSwiche_X = createSprite.dimensions.x;
			float touch_CreateSwiche_Y = createSprite.dimensions.y;
			
			float touch_CreateSwiche_XP = CreateObject.transform.localPosition.x + nowPointX;
			// Buttons subtract half their height from y. With okTouch this gives a hit band from h
			// below the button's y to h/2 above it. Example: y 100 and h 40 give the band 60 to
			// 120.
			float touch_CreateSwiche_YP = CreateObject.transform.localPosition.y + nowPointY - ( touch_CreateSwiche_Y/2);
			
			if( okTouch( touchx, touchy, touch_CreateSwiche_XP, touch_CreateSwiche_YP, touch_CreateSwiche_X, touch_CreateSwiche_Y) )
			{
				// The button acts only when its cooldown is ready, and then restarts it. A tap
				// during cooldown does nothing and leaves the colour as it is.
				if(noTouch[0] == -1f)
				{
					createSprite.color = Okcol_Un;
					noTouch[0] = 0f;
					createCharacter();
				}
				else
				{
					
				}
			}
			else
			{
				// A tap anywhere else resets the button to its idle colour.
				createSprite.color = Nocol_Un;
			}
		}

		// left
		GameObject LeftObject = GameObject.Find( "Left_Swiche" );
		if( LeftObject != null ){
			
			tk2dSlicedSprite leftSprite = (tk2dSlicedSprite)LeftObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_LeftSwiche_X = leftSprite.dimensions.x;
			float touch_LeftSwiche_Y = leftSprite.dimensions.y;
			
			float touch_LeftSwiche_XP = LeftObject.transform.localPosition.x + nowPointX;
			float touch_LeftSwiche_YP = LeftObject.transform.localPosition.y + nowPointY - ( touch_LeftSwiche_Y/2);
			
			if( okTouch( touchx, touchy, touch_LeftSwiche_XP, touch_LeftSwiche_YP, touch_LeftSwiche_X, touch_LeftSwiche_Y) )
			{
				if(noTouch[1] == -1f)
				{
					leftSprite.color = Okcol_Un;
					noTouch[1] = 0f;
					// Steps back with wrap-around: from 0 it goes to i_ListLen - 1 (4 with five
					// entries), then redraws the panel.
					Niwatower.nowSelect_Create_chara[UI_type]--;
					if(Niwatower.nowSelect_Create_chara[UI_type] <= -1)
					{
						Niwatower.nowSelect_Create_chara[UI_type] = i_ListLen - 1;
					}
					change_UI_Data();
					Library.soundPlay("sound_sel");
				}
				else
				{
					
				}
			}
			else
			{
				leftSprite.color = Nocol_Un;
			}
		}

		// right
		GameObject RightObject = GameObject.Find( "Right_Swiche" );
		if( RightObject != null ){
			
			tk2dSlicedSprite rightSprite = (tk2dSlicedSprite)RightObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_RightSwiche_X = rightSprite.dimensions.x;
			float touch_RightSwiche_Y = rightSprite.dimensions.y;
			
			float touch_RightSwiche_XP = RightObject.transform.localPosition.x + nowPointX;
			float touch_RightSwiche_YP = RightObject.transform.localPosition.y + nowPointY - ( touch_RightSwiche_Y/2);
			
			if( okTouch( touchx, touchy, touch_RightSwiche_XP, touch_RightSwiche_YP, touch_RightSwiche_X, touch_RightSwiche_Y) )
			{
				if(noTouch[2] == -1f)
				{
					rightSprite.color = Okcol_Un;
					noTouch[2] = 0f;
					// Steps forward, wrapping from the last entry back to 0.
					Niwatower.nowSelect_Create_chara[UI_type]++;
					if(Niwatower.nowSelect_Create_chara[UI_type] >= i_ListLen)
					{
						Niwatower.nowSelect_Create_chara[UI_type] = 0;
					}
					change_UI_Data();
					Library.soundPlay("sound_sel");
				}
				else
				{
					
				}
			}
			else
			{
				rightSprite.color = Nocol_Un;
			}
		}

		// cancel
		GameObject CancelObject = GameObject.Find( "Cancel_Swiche" );
		if( CancelObject != null ){
			
			tk2dSlicedSprite cancelSprite = (tk2dSlicedSprite)CancelObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_CancelSwiche_X = cancelSprite.dimensions.x;
			float touch_CancelSwiche_Y = cancelSprite.dimensions.y;
			
			float touch_CancelSwiche_XP = CancelObject.transform.localPosition.x + nowPointX;
			float touch_CancelSwiche_YP = CancelObject.transform.localPosition.y + nowPointY - ( touch_CancelSwiche_Y/2);
			
			// Cancel has no cooldown and starts the shrink animation.
			if( okTouch( touchx, touchy, touch_CancelSwiche_XP, touch_CancelSwiche_YP, touch_CancelSwiche_X, touch_CancelSwiche_Y) )
			{
				change_type = CHANGE_END;
				Library.soundPlay("sound_cancell");
			}
			else
			{
				
			}
		}
		
		// delete
		GameObject DeleteObject = GameObject.Find( "Delete_Swiche" );
		if( DeleteObject != null ){
			
			tk2dSlicedSprite deleteSprite = (tk2dSlicedSprite)DeleteObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_DeleteSwiche_X = deleteSprite.dimensions.x;
			float touch_DeleteSwiche_Y = deleteSprite.dimensions.y;
			
			float touch_DeleteSwiche_XP = DeleteObject.transform.localPosition.x + nowPointX;
			float touch_DeleteSwiche_YP = DeleteObject.transform.localPosition.y + nowPointY - ( touch_DeleteSwiche_Y/2);
			
			// Delete calls createCharacter directly, with no cooldown, so it performs whatever
			// action the panel type selects.
			if( okTouch( touchx, touchy, touch_DeleteSwiche_XP, touch_DeleteSwiche_YP, touch_DeleteSwiche_X, touch_DeleteSwiche_Y) )
			{
				createCharacter();
			}
			else
			{
				
			}
		}

		// After MAX_OPEN (1 s), a tap outside the panel's rectangle closes it. The rectangle
		// starts at the panel's x and uses the same half-height shift as the buttons.
		if( openTime >= MAX_OPEN ){
			tk2dSlicedSprite panelSprite = (tk2dSlicedSprite)this.gameObject.GetComponent(typeof(tk2dSlicedSprite));
			float touch_RangeSwiche_X = panelSprite.dimensions.x;
			float touch_RangeSwiche_Y = panelSprite.dimensions.y;
			
			float touch_RangeSwiche_XP = 0f + nowPointX;
			float touch_RangeSwiche_YP = 0f + nowPointY - ( touch_RangeSwiche_Y/2);
			
			if( !okTouch(touchx, touchy, touch_RangeSwiche_XP, touch_RangeSwiche_YP, touch_RangeSwiche_X, touch_RangeSwiche_Y) )
			{
				change_type = CHANGE_END;
				Library.soundPlay("sound_cancell");
			}
		}
	}

	/// <summary>
	/// Returns true when the tap lies strictly between x2 and x2+w horizontally and between y2-h/2
	/// and y2+h vertically, a band 1.5h tall. Example: x2 10, w 100, y2 20, h 40 accept x between
	/// 10 and 110 and y between 0 and 60, with the edges excluded.
	/// </summary>
	private bool okTouch( float x, float y, float x2, float y2, float w, float h )
	{
		if( x > x2 && x < x2 + w && y > y2 - ( h / 2 ) && y < y2 + h )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Carries out the panel's action: spawns a unit on a route, places a building on the tile, or
	/// removes the trap placed there.
	/// </summary>
	private void createCharacter()
	{
		// Returns at once, with nothing spent, when charaStatics does not allow creation.
		if(!charaStatics.CharaCreateOK())
		{
			return;
		}
		GameObject charaStatusObject = null;
		
		charaStatusObject = GameObject.Find( "ui_charaStatus" );
		GameObject obj = null;
		// A trap's pop-up (UI_CANCEL) buys and builds nothing; it only removes the trap below.
		if(charaStatusObject != null && UI_type != UI_CANCEL)
		{
			charaStatusList charaStatus = (charaStatusList)charaStatusObject.GetComponent(typeof(charaStatusList));
			// With too little gold it plays the cancel sound and returns before spending anything.
			if(StageData.getMoney() < charaStatus.gold[Niwatower.nowSelect_Create_chara[UI_type]])
			{
				
				Library.soundPlay("sound_cancell");
				return;
			}
			// Gold is deducted here, before the spawn and before the route check below.
			StageData.AddMoney(-charaStatus.gold[Niwatower.nowSelect_Create_chara[UI_type]]);
			
			string objName = charaStatus.create_name[Niwatower.nowSelect_Create_chara[UI_type]];

			//chara

			string path_name = string.Empty;
			// Units load from Resources under chara/ and buildings under Stage/Map/, followed by
			// the entry's create_name.
			if(UI_type == UI_CHARA) path_name = "chara/" + objName;
			else if(UI_type == UI_BUILDING) path_name = "Stage/Map/" + objName;

			GameObject prefab = (GameObject)Resources.Load( path_name );
			obj = (GameObject)Instantiate(prefab);
			global::charaStatus charObj = (global::charaStatus)obj.GetComponent(typeof(global::charaStatus));
			charObj.s_name = objName;
			if(UI_type == UI_CHARA)
			{
				GameObject setBase = charaStatics.getMapObject(m_mapobj);
				
				// Tile coordinates times MapChipSize give the position; for example, x 3 with a
				// chip size of 64 gives 192. Units sit 20 below the tile object's z, and buildings
				// sit at z -1.
				Vector3 vector3 = new Vector3( m_mapobj.x*Niwatower.MapChipSize, m_mapobj.y*Niwatower.MapChipSize, setBase.transform.localPosition.z-20 );
				obj.transform.localPosition = vector3;
			}
			else
			{
				Vector3 vector3 = new Vector3( m_mapobj.x*Niwatower.MapChipSize, m_mapobj.y*Niwatower.MapChipSize, -1f );
				obj.transform.localPosition = vector3;
			}
		}


		if(UI_type == UI_CHARA)
		{
			charaStatus charObj = (charaStatus)obj.GetComponent(typeof(charaStatus));
			MapRoute setRoute = null;
			// At least one route id must exist, and the route at the chosen index must be
			// non-null. Otherwise the cancel sound plays and the unit gets no route.
			if(m_routesId.Length >= 1)
			{
				setRoute = m_routes[nowSelect_Rote];
			}
			if(setRoute == null) {
				Library.soundPlay("sound_cancell");
				return;
			}
			GameObject getMapObj = charaStatics.getMapObject(m_mapobj);
			MapObject mapobjclass = (MapObject)getMapObj.GetComponent(typeof(MapObject));
			int getObj_id = mapobjclass.ID;

			// The target castle comes from m_routesId at the route index, and the home castle from
			// the tile object's ID.
			int setCastle_Id = charObj.i_Target_CastleId = m_routesId[nowSelect_Rote];

			charObj.chara_route = setRoute;

			charObj.i_CastleId = getObj_id;
			charObj.i_Target_CastleId = setCastle_Id;

			// Logs a message when the route has no cell at index 1.
			if(charObj.getchara_route().GetCell(1) == null)
			{
				Library.LogTrade("cell NUL1 ");
			}

		}else if(UI_type == UI_BUILDING)
		{
			// 所属
			GameObject grid = GameObject.Find( "MapGrid" );
			// Buildings are parented to MapGrid and the tile under them is marked erased.
			// m_BaseMap keeps that tile so a later removal can restore it.
			obj.transform.parent = grid.transform;
			m_mapobj.setErase(true);

			MapObject mapObj = (MapObject)obj.GetComponent(typeof(MapObject));

			mapObj.m_BaseMap = m_mapobj;
			// Takes a free save slot and records the building in it. The index stays on the object
			// so removal can free the slot.
			mapObj.m_saveIdx = SaveLoadStatic.getVoidBuildData();
			SaveLoadStatic.addBuildData( mapObj, mapObj.m_saveIdx );

			change_type = CHANGE_END;
		}
		else if(UI_type == UI_CANCEL)
		{
			// For removal, m_mapobj is the placed trap. Its base tile is restored, the
			// "PlayerTrap" object on it is destroyed, and its save slot is freed using the index
			// read before Destroy.
			m_mapobj.m_BaseMap.setErase(false);

			GameObject mapObject = charaStatics.getMapObject(m_mapobj,"PlayerTrap");

			MapObject mapObj = (MapObject)mapObject.GetComponent(typeof(MapObject));

			int saveIdx = mapObj.m_saveIdx;

			Destroy(mapObject);


			change_type = CHANGE_END;

			SaveLoadStatic.mainusBuildData(saveIdx);
		}
	}

	/// <summary>
	/// Must be called before the panel starts. It stores the tile and panel type that Start and
	/// every later method read.
	/// </summary>
	public static void setCreatePoint(MapObject mapobj, int type)
	{
		m_mapobj = mapobj;
		UI_type = type;
	}
}
