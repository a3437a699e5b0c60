/*
 * Drives a character-selection screen where the player fills up to six sortie slots from a paged,
 * category-filtered list of unit types. A fixed pool of 24 buttons is reused: the first 18 show
 * the current category's list, and the last 6 fill selected slots. Separate placeholder buttons
 * show empty slots. The selection lives only in mListSelectedType, with NiwatoriType.Num meaning
 * an empty slot. Drag results from PushTestUnit and page or mode presses edit that array and then
 * call RebuildList, which re-derives every button's type, position and lock state. The game stays
 * paused until Close succeeds, and Close first saves the compacted selection to StageData and the
 * stage setting.
 */
using UnityEngine;
using System.Collections.Generic;
using static charaBase;

public class UICharacter : AGUI {
	
	private const string StrPageLeft = "LeftPage";
	private const string StrPageRight = "RightPage";
	private const string StrStart = "Start";
	private const string StrMode = "Mode";
	private const string StrUpgrade = "Upgrade";
	private const string StrUnlock = "Unlock";
	private const string StrOpenFrame = "この出撃枠を開放するには";
	
	/// <summary>
	/// Number of sortie slots. Pool indices ListItemMax..ButtonMax-1 (18..23) are the slot buttons,
	/// so ButtonMax must equal ListItemMax + UnitMax.
	/// </summary>
	public const int UnitMax = 6;
	public const int ListItemMax = 18;
	public const int ButtonMax = 24;
	
	public GameObject UnitBlock;
	
	public GameObject ListBlock;
	
	public GameObject SelectBlock;
	
	public SelectUnitDesc DescUnit;
	
	public GameObject CursorObject;
	
	public tk2dSlicedSprite ButtonUpgrade;

	public tk2dSlicedSprite ButtonStart;
	
	public GameObject ButtonUnlock;
	
	public tk2dTextMesh TextUnlockCost;
	
	public tk2dTextMesh TextCategory;
	
	public tk2dTextMesh TextMode;
	
	public tk2dTextMesh TextMyCristal;
	
	/// <summary>
	/// Pool of ButtonMax reusable buttons created once in SetupList. RebuildList reassigns their
	/// roles and types on every rebuild.
	/// </summary>
	private List<SelectUnitButton> mListButtons;
	
	/// <summary>
	/// View of pool indices 0..17 used by the lower list. Entries past the current category's count
	/// are parked at vHidePosition.
	/// </summary>
	private SelectUnitButton[] mListUnit;
	
	/// <summary>
	/// What each slot currently displays: either pool button 18+i or the placeholder from
	/// mListUnknown when the slot is empty.
	/// </summary>
	private SelectUnitButton[] mListSelected;
	
	/// <summary>
	/// One placeholder button per slot, shown when that slot's type is Num.
	/// </summary>
	private List<SelectUnitButton> mListUnknown;
	
	/// <summary>
	/// Authoritative selection, one entry per slot. Num marks an empty slot. Every selection edit
	/// writes here, and the button arrays are rebuilt from it.
	/// </summary>
	public NiwatoriType[] mListSelectedType;
	
	private StageSetting mSetting;
	
	private CharacterDescription mCharaDesc;
	
	/// <summary>
	/// Off-screen local position used to hide pooled buttons without deactivating them.
	/// </summary>
	public Vector3 vHidePosition = new Vector3(-20000, 0, 0);
	
	private GameObject mPreviewCharacter;
	
	private SelectUnitButton.DisplayMode mDisplayMode;
	
	public bool NextOK;
	
	public bool SystemButtonEnable;
	
	public GameObject TutoSowrd;

	public GameObject TutoCategory;

	public GameObject TutoSlide;
	
	/// <summary>
	/// Unit types grouped by form type, indexed by mCategoryCursor, with at most 12 per category
	/// (see SetupCategory).
	/// </summary>
	private List<List<NiwatoriType>> mListCategory;
	
	private int mCategoryCursor;

	/// <summary>
	/// Order matters here. SetupDummy clears all slots to Num before SetupList loads the saved
	/// selection over them. SetupCategory must fill mListCategory before RebuildList reads it.
	/// </summary>
	protected override void Open () {
		// キャラクターボタンの作成
		mListButtons = new List<SelectUnitButton>(ButtonMax);
		// 現在表示しているリスト
		mListUnit = new SelectUnitButton[ListItemMax];
		// セットしているリスト
		mListSelected = new SelectUnitButton[UnitMax];
		// 未開放枠リスト
		mListUnknown = new List<SelectUnitButton>(UnitMax);
		mListSelectedType = new NiwatoriType[UnitMax];
		mSetting = StageManager.Instance.Setting;
		mCharaDesc = StageManager.Instance.CharaDesc;
		mDisplayMode = SelectUnitButton.DisplayMode.Cost;
		mCategoryCursor = 0;
		NextOK = false;
		SystemButtonEnable = true;

		DescUnit.UnlockButton = ButtonUnlock;

		DescUnit.UnlockText = TextUnlockCost;

		// カーソルを消す
		if(CursorObject) {
			CursorObject.SetActiveRecursively(false);
		}
	
		SetupDummy();
		
		SetupList();
		
		SetupCategory();
		
		RebuildList();
		
		ChangeMode (SelectUnitButton.DisplayMode.Cost);
		
		// Pauses the game while choosing. Only a successful Close resumes it.
		GameManager.setGameStop(true);

		// The tutorial starts only in area 0 when the stage flag is set and the first tutorial has
		// not already finished.
		if (StageData.nowArea == 0 && UserData.Instance.getnowStageCuto()) {
			if (!Niwatower.tutoClass.firstTutoEnd) {
			UIManager.Instance.CreateUITutoMsg ();
			Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_START);
			}
		}
		
		base.Open ();
	}
	
	/// <summary>
	/// The unlock button starts hidden once the screen has opened.
	/// </summary>
	protected override void OpenAfter() {
		ButtonUnlock.SetActiveRecursively(false);
		
		base.OpenAfter();
	}
	
	/// <summary>
	/// 閉じる.
	/// </summary>
	public override void Close() {
		// Close does nothing unless at least one slot is filled. UpdateSelect sets NextOK whenever
		// some slot has a type.
		if (NextOK) {
			SaveSelected();
			
			GameManager.setGameStop(false);
			
			// Outside standalone mode, the UI is popped from the manager stack and the touch
			// callback is cleared before the object is destroyed.
			if(Active) {
				if(!Standalone) {
					UIManager.Instance.PopUI();
					
					Pad.Instance.setCallbackTouchUI(null);
				}
					
				bOpen = false;
				
				UIManager.Instance.Setup();
				
				DestroyObject(gameObject);
			}
		}
		
	}
	
	
	protected override void OnPushButton(tk2dButton source)
	{
		// In these tutorial steps, every button press is ignored.
		if (
			Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_START 	||
			Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SEL_SOLZYA	||
			Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SLIDE		||
			Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_END
		)
		return;
		
		if(source.messageName == StrPageLeft)
		{
			// In the category step, a page press advances the tutorial to its end. Any other
			// button is swallowed by the check below.
			if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY)
				Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_END);
			
			// Goes through the CategoryCursor setter, which wraps the index and rebuilds the list.
			CategoryCursor--;
		}
		else if(source.messageName == StrPageRight)
		{
			if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY)
				Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_END);
			
			CategoryCursor++;
		}
		
		if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY)
		return;
		
		if(source.messageName == StrStart)
		{
			Close();
		}
		else if(source.messageName == StrMode)
		{
			ChangeMode();
		}
		else if(source.messageName == StrUpgrade)
		{
			// Saves first so the current choice persists while the upgrade screen is open.
			SaveSelected();
			UIManager.Instance.CreateUIUpgrade();
		}
		else if(source.messageName == StrUnlock)
		{
			Debug.Log("unlock");
			// Opens the shop for the first button that is both selected and locked.
			foreach(SelectUnitButton button in mListButtons)
			{
				if(button.Selected && button.Locked)
				{
					button.OpenShop();
					break;
				}
			}
		}
		else if(isCloseButton(source))
		{

		}
	}
	
	private bool isTutoCategory(tk2dButton button) {
		return button.messageName == StrPageLeft || button.messageName == StrPageRight;
	}


	/// <summary>
	/// Runs every frame. It refreshes tutorial markers, scroll position, frame locks, start/upgrade
	/// enablement and the crystal count.
	/// </summary>
	protected override void Move () {
		TutoDraw();
		// 常にスクロール位置を固定しておく
		StageScroller.Instance.GotoScrollEnd();
		
		MoveLock();
		
		MoveSystemButton();
		
		UpdateMyCristal();
		
			
		base.Move ();
	}
	
	/// <summary>
	/// Shows each tutorial marker with scale 1 only during its own step, and hides it with scale 0
	/// otherwise.
	/// </summary>
	private void TutoDraw () {
		if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SEL_SOLZYA) {
			TutoSowrd.transform.localScale = new Vector3(1,1,1);
		}else {
			TutoSowrd.transform.localScale = new Vector3(0,0,0);
		}
		
		if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY) {
			TutoCategory.transform.localScale = new Vector3(1,1,1);
		}else {
			TutoCategory.transform.localScale = new Vector3(0,0,0);
		}
		
		if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SLIDE) {
			TutoSlide.transform.localScale = new Vector3(1,1,1);
		}else {
			TutoSlide.transform.localScale = new Vector3(0,0,0);
		}

	
	}
	
	/// <summary>
	/// Runs every frame. It clears frame locks on all 24 pool buttons, then locks slots 4 and 5 by
	/// the stage's two extra-frame unlock flags and sets the shop item each one offers.
	/// </summary>
	private void MoveLock() {
		bool b_lockTop = !StageData.Instance.isUnlockFrame(0);
		bool b_lockDown = !StageData.Instance.isUnlockFrame(1);
		for(int i=0; i<ButtonMax; i++) {
			mListButtons[i].SetFrameLocked(false);
		}
		
		// mListSelected[4] may be a pool button or a placeholder, depending on whether slot 4 is
		// filled.
		mListSelected[4].SetFrameLocked(b_lockTop);
		mListSelected[4].MyShopID = Shop.ShopItemID.ExtendFrame_Begin;
		mListSelected[5].SetFrameLocked(b_lockDown);
		mListSelected[5].MyShopID = Shop.ShopItemID.ExtendFrame_01;
	}
	
	
	/// <summary>
	/// Start and Upgrade are enabled only when at least one slot holds a type other than Num.
	/// </summary>
	private void MoveSystemButton() {
		bool b_enable = false;
		foreach(NiwatoriType type in mListSelectedType) {
			if(type != NiwatoriType.Num) {
				b_enable = true;
				break;
			}
		}
		
		SetSystemButtonEnable(b_enable);
	}
	
	/// <summary>
	/// 表示.
	/// </summary>
	public override void Show() {
		RebuildList();
		
		DescUnit.Reset();
		
		base.Show();
	}
	
	private void OnCursorCharacter(SelectUnitButton button) {
	}
	
	/// <summary>
	/// 選出状態を保存.
	/// </summary>
	private void SaveSelected() {
		// Compacts the slots by dropping Num entries. For example, slots [Num, A, Num, B, Num,
		// Num] save as [A, B], and on reload A and B land in slots 0 and 1.
		List<NiwatoriType> list = new List<NiwatoriType>(mListSelectedType.Length);
		foreach(NiwatoriType type in mListSelectedType) {
			if(type != NiwatoriType.Num) {
				list.Add(type);
			}
		}
		int[] savedTypes = new int[list.Count];
		for(int i=0; i<list.Count; i++) {
			savedTypes[i] = (int)list[i];
		}
		
		// The same compacted list goes to both StageData, as ints, and the stage setting, as a
		// list.
		StageData.SelectedCharacter = savedTypes;
		
		mSetting.mListUseNiwatori = list;
	}
	
	private void SwapCharacter(SelectUnitButton button) {
		if(isSelected(button)) {
			
		}
		else {
		}
	}
	
	public bool isSelected(SelectUnitButton button) {
		int index=0;
		return isSelected(button, out index);
	}
	
	/// <summary>
	/// Returns the first slot whose type matches the button's type, or index -1 and false when no
	/// slot does.
	/// </summary>
	public bool isSelected(SelectUnitButton button, out int index) {
		index = -1;
		bool b_found = false;
		for(int i=0;i<mListSelectedType.Length;i++) {
			NiwatoriType type = mListSelectedType[i];
			if(type != NiwatoriType.Num) {
				if(button.Type == type) {
					b_found = true;
					index = i;
					break;
				}
			}
		}
		return b_found;
	}
	
	public bool isSelectedType(NiwatoriType type) {
		int index;
		return isSelectedType(type, out index);
	}
	
	/// <summary>
	/// Unlike isSelected, index stays 0 when there is no match. Without a break, the last matching
	/// slot wins.
	/// </summary>
	public bool isSelectedType(NiwatoriType type, out int index) {
		index = 0;
		bool b_found = false;
		for(int i=0;i<mListSelectedType.Length;i++) {
			NiwatoriType t = mListSelectedType[i];
			// 除外タイプではなくて
			if(t != NiwatoriType.Num) {
				if(t == type) {
					b_found = true;
					index = i;
				}
			}
		}
		return b_found;
	}
	
	/// <summary>
	/// Searches the currently listed units by type. Index is -1 when not found.
	/// </summary>
	private bool isListed(SelectUnitButton button, out int index) {
		index = -1;
		
		bool b_found = false;
		for(int i=0; i<mListUnit.Length; i++) {
			NiwatoriType type = mListUnit[i].Type;
			// 除外タイプではなくて
			if(type != NiwatoriType.Num) {
				if(button.Type == type) {
					b_found = true;
					index = i;
					break;
				}
			}
		}
		return b_found;
	}
	
	/// <summary>
	/// ロックされているか.
	/// </summary>
	/// <returns>[true]ロック .
	/// <param name='button'>Button.</param>
	private bool isLocked(SelectUnitButton button) {
		return button.Locked;
	}
	
	// リスト用ボタンを作成する.
	private void SetupList() {
		// Creates the pool of 24 buttons, all starting as type Num. A failed prefab load leaves
		// the pool short.
		for(int i=0; i<ButtonMax; i++) {
			SelectUnitButton button = CreateUnitButton();
			if(button) {
				button.Setup(this, NiwatoriType.Num);
				button.CursorIcon = CursorObject;
				button.LinkedDesc = DescUnit;
				
				mListButtons.Add(button);
			}
		}
		
		// Saved types fill slots from 0 upward. Slots past the saved count keep the Num that
		// SetupDummy wrote.
		int[] savedTypes = StageData.SelectedCharacter;
		if(savedTypes != null) {
			for(int i=0; i<savedTypes.Length; i++) {
				mListSelectedType[i] = (NiwatoriType)savedTypes[i];
			}
		}
		
		// Syncs the Start and Upgrade buttons with the loaded selection.
		MoveSystemButton();
	}
	
	/// <summary>
	/// Builds one placeholder per slot and marks every slot empty. It must run before SetupList.
	/// </summary>
	private void SetupDummy() {
		for(int i=0; i<UnitMax; i++) {
			SelectUnitButton button = CreateUnitButton();
			if(button) {
				button.CursorIcon = CursorObject;
				button.LinkedDesc = DescUnit;
				button.Setup(this, NiwatoriType.Num);
				mListUnknown.Add(button);
				
				mListSelectedType[i] = NiwatoriType.Num;
			}
		}
	}

	/// <summary>
	/// シーンの登場キャラクターをセットアップ
	/// </summary>
	private void SetupSelect() {
		int i=0;
	}
	
	/// <summary>
	/// カテゴリのセットアップをする.
	/// </summary>
	private void SetupCategory() {
		// Creates one list per form type, then walks every unit type and files its description
		// under its formtype.
		int categorys = (int)CharacterDescription.Description.FormType.Num;
		mListCategory = new List<List<NiwatoriType>>(categorys);
		for(int i=0;i<categorys;i++) {
			mListCategory.Add (new List<NiwatoriType>(12));
		}
		
		CharacterDescription desc = StageManager.Instance.CharaDesc;
		for(int i=0; i<(int)NiwatoriType.Num; i++) {
			CharacterDescription.Description d = desc.GetDesc((NiwatoriType)i);
			if(d != null) {
				int x = (int)d.formtype;
				if((int)d.formtype == 0) {
					Debug.Log ("formtype = " + d.type + " i=" + i);
				}
				// Caps each category at 12 types. Any further types of that form are not listed.
				if(mListCategory[x].Count < 12) {
					mListCategory[x].Add (d.type);
				}
			}
		}
	}
	
	/// <summary>
	/// 選出キャラ説明表示を作る
	/// </summary>
	/// <returns>The select desc.</returns>
	private SelectUnitDesc CreateSelectDesc() {
		// Loads the description prefab and parents it at the origin of UnitBlock. It returns null
		// if loading or the component lookup fails.
		SelectUnitDesc desc = null;
		GameObject prefab = (GameObject)Resources.Load ("UI/Common/DescItem");
		if(prefab) {
			GameObject obj = (GameObject)Instantiate(prefab);
			if(obj) {
				// 親を指定
				obj.transform.parent = UnitBlock.transform;
				obj.transform.localPosition = Vector3.zero;
				desc = obj.GetComponent<SelectUnitDesc>();
			}
		}
		return desc;
	}
	
	/// <summary>
	/// ボタンを作る
	/// </summary>
	/// <returns>ボタンクラス</returns>
	private SelectUnitButton CreateUnitButton() {
		// Instantiates a button prefab under ListBlock. It returns null if the prefab or its
		// SelectUnitButton component is missing.
		SelectUnitButton button = null;
		GameObject prefab = (GameObject)Resources.Load ("UI/Common/SelectCharacter");
		if(prefab) {
			GameObject obj = (GameObject)Instantiate(prefab);
			if(obj) {
				// 親を指定
				obj.transform.parent = ListBlock.transform;
				button = obj.GetComponent<SelectUnitButton>();
			}
		}
		return button;
	}
	
	/// <summary>
	/// 上部の選出リスト表示を更新する
	/// </summary>
	public void UpdateSelect () {
		// For each slot, either shows the placeholder (empty) or assigns pool button 18+i, sets
		// its type and display mode, and positions it.
		bool b_nextOK = false;
		
		for(int i=0; i<UnitMax; i++) {
			NiwatoriType type = mListSelectedType[i];
			// A slot also falls back to the placeholder when no button is assigned to it.
			if(type == NiwatoriType.Num || (mListSelected[i] == null)) {
				mListSelected[i] = mListUnknown[i];
				// 未選出は非表示だったら表示させる
				mListSelected[i].Show();
				mListSelected[i].transform.parent = SelectBlock.transform;
				mListSelected[i].transform.localPosition = GetSelectPosition(i);
			}
			else {
				bool b_setDicided = false;
				if(!b_setDicided) {
					mListSelected[i] = mListButtons[ListItemMax+i];
					// 選出状態にする
					mListSelected[i].Show();
				}
				mListUnknown[i].Hide();
				
				mListSelected[i].Setup(this, type);
				// モード更新
				mListSelected[i].ChangeDisplayMode(mDisplayMode);
				
				mListSelected[i].transform.parent = SelectBlock.transform;
				mListSelected[i].transform.localPosition = GetSelectPosition(i);
				
				b_nextOK = true;
			}
		}
		
		// NextOK becomes true when any slot is filled, which is what allows Close to proceed.
		NextOK = b_nextOK;
	}
	
	/// <summary>
	/// 下部のキャラクタリストを更新する
	/// </summary>
	public void UpdateList() {
		// Positions only the first GetListItemNum buttons, the ones UpdateCategory just filled,
		// and marks those already in a slot as decided.
		for(int i=0; i<GetListItemNum(); i++) {
			mListUnit[i] = mListButtons[i];
			mListUnit[i].ChangeDisplayMode(mDisplayMode);
			
			mListUnit[i].transform.parent = ListBlock.transform;
			mListUnit[i].transform.localPosition = GetListPosition(i);
			// The shop item ID is the unit type offset by 2000. For example, type 3 gives 2003.
			int shop_id = (2000 + (int)mListUnit[i].Type);
			mListUnit[i].MyShopID = ((Shop.ShopItemID)shop_id);
			
			// 重複を禁止にしたので
			if(isSelected(mListUnit[i])) {
				
				// for the first step of tutorial
				if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SLIDE) {
					// During the slide step, only placing unit type 0 advances the tutorial to the
					// category step. Any other selected unit is marked like the rest of the list.
					if (mListUnit[i].Type == NiwatoriType.L_Sword) {
						Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_CATEGORY);
					}
				}

				
				mListUnit[i].SetDicided(true);
			}
			else {
				mListUnit[i].SetDicided(false);
			}
		}
	}
	
	/// <summary>
	/// Updates the category.
	/// </summary>
	private void UpdateCategory() {
		// Fills list buttons with the current category's types, parks the rest off-screen, updates
		// the category label, then lets UpdateList position the visible ones.
		List<NiwatoriType> list = mListCategory[mCategoryCursor];
		if(list != null) {
			int i=0;
			for(; i<list.Count; i++) {
				mListUnit[i].Show();
				mListUnit[i].Setup(this, list[i]);
				mListUnit[i].ChangeDisplayMode(mDisplayMode);
			}
			for(int j=i;j<mListUnit.Length;j++) {
				mListUnit[j].transform.localPosition = vHidePosition;
			}
			if(TextCategory) {
				TextCategory.text = CharacterDescription.Description.GetFormName (mCategoryCursor);
				TextCategory.Commit();
			}
			
			UpdateList();
		}
	}
	
	private void UpdateMyCristal() {
		if(TextMyCristal) {
			TextMyCristal.text = UserData.Cristal.ToString();
			TextMyCristal.Commit();
		}
	}
	
	// リストに表示するアイテムの数
	public int GetListItemNum() {
		// Count of types in the current category, at most 12.
		return mListCategory[mCategoryCursor].Count;
	}
	
	private Vector3 GetListPosition(int index) {
		// Six columns per row. Index 7 gives x = 1*66 + (2/6f)*8 + 42 ≈ 110.7 and y = -37 - 1*68 =
		// -105.
		return new Vector3( (index % 6) *66 + ((index%6 + 1) / 6f * 8) + 42 , -37 - (index / 6) *68, -1);
	}
	
	private Vector3 GetSelectPosition(int index) {
		// A single row. Index 2 gives x = 42 + 2*68 - (3/6f)*2 = 177 and y = -38.
		return new Vector3(42 + (index % 6) * 68 - (((index+1) / 6f) * 2), -38, -1);
	}
	
	private void ClearCharacter() {
	}
	
	
	#region モード切替関係
	/// <summary>
	/// Setting wraps around the category count. With N form types, -1 becomes N-1 and N becomes 0.
	/// It then clears the description and rebuilds the list.
	/// </summary>
	private int CategoryCursor {
		get {
			return mCategoryCursor;
		}
		set {
			mCategoryCursor = value;
			if(mCategoryCursor < 0) {
				mCategoryCursor = (int)CharacterDescription.Description.FormType.Num - 1;
			}
			else if(mCategoryCursor >= (int)CharacterDescription.Description.FormType.Num) {
				mCategoryCursor = 0;
			}
			if(DescUnit) {
				DescUnit.Clear();
			}
			RebuildList ();
		}
	}
	
	/// <summary>
	/// モードを切り替える(外部から)
	/// </summary>
	public void ChangeMode() {
		// Toggles between Cost and Level. Any other mode is left unchanged.
		switch(mDisplayMode) {
		// cost -> level
		case SelectUnitButton.DisplayMode.Cost:
			ChangeMode (SelectUnitButton.DisplayMode.Level);
			break;
		// level -> cost
		case SelectUnitButton.DisplayMode.Level:
			ChangeMode (SelectUnitButton.DisplayMode.Cost);
			break;
		}
	}
	
	/// <summary>
	/// モードを指定して切り替える
	/// </summary>
	/// <param name="mode">モードを指定</param>
	public void ChangeMode(SelectUnitButton.DisplayMode mode) {
		// The label is fetched with the key of the other mode: Cost mode shows the "chasel_level"
		// text, and Level mode shows the "chasel_cost" text.
		string str_mode = string.Empty;
		mDisplayMode = mode;
		switch(mDisplayMode) {
		case SelectUnitButton.DisplayMode.Cost:
			str_mode = Language.Get ("chasel_level");
			break;
		case SelectUnitButton.DisplayMode.Level:
			str_mode = Language.Get ("chasel_cost");
			break;
		}
		
		// 選出リストを更新
		for(int i=0; i<mListSelected.Length; i++) {
			if(mListSelected[i] != null) {
				mListSelected[i].ChangeDisplayMode(mDisplayMode);
			}
		}
		
		// 対象キャラリストを更新
		for(int j=0; j<mListUnit.Length; j++) {
			if(mListUnit[j] != null) {
				mListUnit[j].ChangeDisplayMode(mDisplayMode);
			}
		}
		
		// ボタンを更新
		if(TextMode) {
			TextMode.text = str_mode;
			TextMode.Commit();
		}
	}
	
	#endregion
	
	
	#region レイキャスト関連
	
	/// <summary>
	/// Casts a ray from the screen point through the main camera against each slot's collider, up
	/// to 10000 units. The first slot in index order that is hit wins.
	/// </summary>
	public bool HitCheckSelected(Vector3 vPosition, out int index) {
		index = -1;
		bool bHit = false;
		
		Ray ray = Camera.main.ScreenPointToRay(vPosition);
		for(int i=0; i<mListSelected.Length; i++) {
			SelectUnitButton button = mListSelected[i];
			if(button) {
				RaycastHit info;
				if(button.collider.Raycast(ray, out info, 10000)){
					bHit=true;
					index = i;
					break;
				}
			}
		}
		return bHit;
	}
	
	/// <summary>
	/// Same raycast as HitCheckSelected, but against the lower list buttons.
	/// </summary>
	public bool HitCheckList(Vector3 vPosition, out int index) {
		index = -1;
		bool bHit = false;
		
		Ray ray = Camera.main.ScreenPointToRay(vPosition);
		for(int i=0; i<mListUnit.Length; i++) {
			SelectUnitButton button = mListUnit[i];
			if(button) {
				RaycastHit info;
				if(button.collider.Raycast(ray, out info, 10000)){
					Debug.Log("HitList = " + i);
					bHit=true;
					index = i;
					break;
				}
			}
		}
		return bHit;
	}
	#endregion
	
	
	/// <summary>
	/// マウスカーソルが当たってる時の処理
	/// </summary>
	/// <param name="button"></param>
	/// <param name="vMousePosition"></param>
	/// <returns></returns>
	public bool OverTestUnit(SelectUnitButton button, Vector3 vMousePosition) {
		// While a button is dragged, it highlights the slot under the pointer and shows the cursor
		// there unless that slot's frame is locked.
		bool b_hit = false;

		
		if(button) {
			int slot = 0;
			bool b_hitSel = HitCheckSelected(vMousePosition, out slot);
			if(b_hitSel) {
				if(CursorObject) {
					
					if(mListSelected[slot].LockedEx) {
						CursorObject.SetActiveRecursively(false);
					}
					else {
						Vector3 vpos = mListSelected[slot].transform.position;
						CursorObject.SetActiveRecursively(true);
						CursorObject.transform.position = vpos;
					}
					mListSelected[slot].SetMouseOverEmp(true);
				}
			}
			else {
				if(CursorObject) {
					CursorObject.SetActiveRecursively(false);
				}
				// Off the slots, an already-selected button highlights the list item under the
				// pointer.
				if(isSelected(button)) {
					int listIndex = 0;
					bool b_hitList = HitCheckList(vMousePosition, out listIndex);
					if(b_hitList) {
						mListUnit[listIndex].SetMouseOverEmp(true);
					}
				}
			}

		}

		return b_hit;
	}
	
	
	/// <summary>
	/// マウスがクリックされたときの処理
	/// </summary>
	/// <param name="button"></param>
	/// <param name="vMousePosition"></param>
	/// <returns></returns>
	public bool PushTestUnit(SelectUnitButton button, Vector3 vMousePosition) {
		// Handles a drop. On an unlocked slot it places the button and returns true. On a locked
		// slot it asks to buy that frame. On a list item, a selected button swaps with that item.
		// Anywhere else, a selected button is removed.
		bool b_hit = false;
		
		Shop.ShopItemID extendID = Shop.ShopItemID.Error;
		bool b_set = false;
		if(button) {
			int slot = 0;
			bool b_hitSel = HitCheckSelected(vMousePosition, out slot);
			if(b_hitSel) {
				// A locked frame is not assigned. Its shop ID is kept for the purchase popup.
				if(mListSelected[slot].LockedEx) {
					// クリック
					b_hit = true;
					extendID = mListSelected[slot].MyShopID;
				}
				else {
					HitSelected (button, slot);
					
					b_set = true;
					
					Debug.Log("PushTest x"+slot +"vMousePosition"+vMousePosition+"loc"+SelectBlock.transform.position);
				}
			}
			else if(isSelected(button, out slot)) {
				// b_hitSel is reused here, so the rebuild below also runs after a list hit.
				int listIndex = 0;
				b_hitSel = HitCheckList(vMousePosition, out listIndex);
				if(b_hitSel) {
					// 交換できる
					HitListItem(button, slot, listIndex);
				}
			}


			// Every hit leads to a full rebuild, because the selection edits only touch the type
			// and slot arrays.
			if(b_hitSel) {
				// タッチされたときは位置決め直し
				RebuildList();
				
				if(b_hit) {
					// 解放したいってポップアップ出す
					UIManager.Instance.CreateUIYesNoForShop (Language.Get(StrOpenFrame), extendID);
				}
			}
			else {
				// タッチじゃないときは
				if(isSelected(button)) {
					// 選択されてたとき
					RemoveSelected(button);
					// A drop outside every slot and list item deselects the button.
					RebuildList ();
				}		
			}
		}
		
		return b_set;
	}
	
	/// <summary>
	/// 上部の選択しているキャラが押されたときの処理
	/// </summary>
	/// <param name='slot'></param>
	private void HitSelected(SelectUnitButton button, int slot) {
		// Empty slot: a button already placed elsewhere moves here and its old slot takes the Num
		// type. Otherwise the placeholder is deactivated and the type is assigned.
		if(mListSelected[slot].Type == NiwatoriType.Num) {
			// 空いているロックもされていないボタンに
			int i = 0;
			if(isSelected(button, out i)) {
				SelectUnitButton t = mListSelected[slot];
				mListSelected[slot] = button;
				mListSelected[i] = t;
				
				NiwatoriType swappedType = mListSelectedType[slot];
				mListSelectedType[slot] = button.Type;
				mListSelectedType[i] = swappedType;
			}
			else {
				mListSelected[slot].gameObject.SetActiveRecursively(false);
				mListSelectedType[slot] = button.Type;
			}
		}
		else {
			// 交換します
			int index = 0;
			// Occupied slot: if the button is already in another slot, the two slots trade types.
			// Otherwise the new type overwrites the slot and the old type leaves the selection.
			if(isSelected(button, out index)) {
				// すでにどこかにセットされてたら
				SelectUnitButton t = mListSelected[slot];
				mListSelected[index] = t;
				
				NiwatoriType type = mListSelectedType[slot];
				mListSelectedType[slot] = button.Type;
				mListSelectedType[index] = type;
			}
			else {
				// 選択したら
				mListSelectedType[slot] = button.Type;
			}
		}
	}
	
	/// <summary>
	/// 下部の対象キャラクタが押されたときの処理
	/// </summary>
	/// <param name='button'></param>
	private void HitListItem(SelectUnitButton button, int slot, int index) {
		// Acts only when the list item is unlocked and the dragged button's type is already in a
		// slot.
		if(mListUnit[index].Locked || !isSelectedType(button.Type)) {
			// ロックされてるか、同じ子を押したので何もしない
		}
		else {
			Debug.Log("HitListItem x=" + slot + " index=" + index);
			// その他を押したので交換
			int i = 0;
			// If the list unit is already in slot i, it trades places with the given slot; otherwise it
			// replaces the given slot.
			if(isSelectedType(mListUnit[index].Type, out i)) {
				// Example: slot 1 holds A, slot 3 holds B, and list item B is dropped onto slot 1.
				// The result is slot 1 = B and slot 3 = A.
				NiwatoriType type = mListSelectedType[slot];
				mListSelectedType[slot] = mListUnit[index].Type;
				mListSelectedType[i] = type;
			}
			else {
				// してないので選択させる
				mListSelectedType[slot] = mListUnit[index].Type;
			}
		}
	}
	
	/// <summary>
	/// Clears the first slot holding the button's type.
	/// </summary>
	private void RemoveSelected(SelectUnitButton button) {
		int index = 0;
		if(isSelected(button, out index)) {
			mListSelectedType[index] = NiwatoriType.Num;
		}
	}
	
	/// <summary>
	/// リストを再構築
	/// </summary>
	public void RebuildList() {
		// Resets every pool button to hidden and Num, then re-splits the pool into 18 list buttons
		// and 6 slot buttons before refilling them from the category and selection state.
		if(CursorObject) {
			CursorObject.SetActiveRecursively(false);
		}
		for(int i=0; i<ButtonMax; i++) {
			mListButtons[i].transform.localPosition = vHidePosition;
			mListButtons[i].Type = NiwatoriType.Num;
		}
		
		for(int i=0; i<ListItemMax; i++) {
			mListUnit[i] = mListButtons[i];
		}

		for(int i=0; i<UnitMax; i++) {
			mListSelected[i] = mListButtons[i+ListItemMax];
		}

		// カテゴリ別のキャラクターリストに作り直す
		UpdateCategory();
		
		// UpdateSelect must run after UpdateCategory and before MoveLock, so that locks apply to
		// whichever button ends up in slots 4 and 5.
		UpdateSelect();
		
		MoveLock();
	}
	
	/// <summary>
	/// システムボタン（strat,upgrade) の表示切り替え
	/// </summary>
	/// <param name="v"></param>
	private void SetSystemButtonEnable(bool v) {
		
		// Acts only on a change. Because Open starts SystemButtonEnable as true, the first call
		// with false greys out and disables both buttons.
		if(SystemButtonEnable != v) {
			SystemButtonEnable = v;
			
			if(ButtonUpgrade) {
				tk2dButton button = ButtonUpgrade.GetComponent<tk2dButton>();
				if(button) {
					button.enabled = v;
				}
				if(v) {
					ButtonUpgrade.color = Color.white;
				}
				else {
					ButtonUpgrade.color = Color.gray;
				}
			}
			
			if(ButtonStart) {
				tk2dButton button = ButtonStart.GetComponent<tk2dButton>();
				if(button) {
					button.enabled = v;
				}
				
				if(v) {
					ButtonStart.color = Color.white;
				}
				else {
					ButtonStart.color = Color.gray;
				}
			}
		}
		
	}
	
}
