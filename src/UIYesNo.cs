/*
 * Yes/No dialog whose behaviour depends on UI_Type: a plain message, an OK-only message, a
 * crystal-priced shop unlock, or a move to another stage with a fade. Open sets the text and
 * layout, and Move refreshes button colours and, for the shop, whether Yes is affordable.
 * OnPushButton records the answer in the static LastSelection so other code can read it after the
 * dialog closes. A shop Yes unlocks the item, deducts crystals and saves user and stage data.
 */
using UnityEngine;

//============================================================
/// <summary>
/// 購入はい
/// </summary>
//============================================================
public class UIYesNo : AGUI
{
	/// <summary>
	/// End is not assigned anywhere here.
	/// </summary>
	public enum SelectionCommand
	{
		Yes = 0,
		No,
		End
	}

	const string ConstShop    = "Shop";
	const string PayYesButton = "Yes";
	const string PayNoButton  = "No";

	public tk2dTextMesh TextComment;
	public string comment;
	
	public enum UI_GOTYPE
	{
		GO_STAGE_SEL,
		GO_STAGE_RETRY,
		SHOP_UNLOCK,
		OK_ONRY			// はいのみ
	}
	public UI_GOTYPE UI_Type;
	public int ShopItemID;

	public GameObject	YesObj;	// Yesオブジェ
	public GameObject	NoObj;	// Noオブジェ
	public GameObject	MyCristalRoot;
	public tk2dTextMesh TextMyCristal;
	public tk2dSprite	SpriteYes;
	public tk2dSprite	SpriteNo;

	public bool				YesEnable;
	public bool				NoEnable;

	/// <summary>
	/// Reset on each Open and set by InitializeShop. MoveShopUnlock and the Yes handler compare
	/// crystals against it.
	/// </summary>
	private int           ShopCost = 0;

	public GameObject CristalButton;
	public static SelectionCommand LastSelection;

	//============================================================
	// プロパティ
	//============================================================
	public int MyCristal {
		get {
			return UserData.Cristal;
		}
	}

	//============================================================
	// メソッド
	//============================================================
	///============================================================
	/// <summary>
	/// 開く
	/// </summary>
	//============================================================
	protected override void Open()
	{
		ShopCost = 0;
		bool myCristalVisible = false;
		string tmp = string.Empty;

		switch(UI_Type){
		
		case UI_GOTYPE.SHOP_UNLOCK:	// クリスタル購入画面
			myCristalVisible = true;
			InitializeShop();
			break;
		default:	// それ以外
			TextComment.text = comment;
			TextComment.Commit();
			break;
		}

		if (MyCristalRoot) {
			MyCristalRoot.SetActiveRecursively(myCristalVisible);
		}

		// OKオンリーの場合はNoタンでドカー☆
		if (UI_Type == UI_GOTYPE.OK_ONRY) {
			// Centres Yes horizontally and removes No entirely, leaving one button.
			YesObj.transform.localPosition = new Vector3(0, YesObj.transform.localPosition.y, YesObj.transform.localPosition.z);
			Destroy (NoObj);
		}

		// Both buttons start enabled; for the shop, MoveShopUnlock may later disable Yes.
		YesEnable = true;
		NoEnable  = true;

		base.Open ();
	}

	//============================================================
	/// <summary>
	/// 開くの最後
	/// </summary>
	//============================================================
	protected override void OpenAfter()
	{
		Move ();
		base.OpenAfter();
	}

	private void InitializeShop()
	{
		// shopコストを取得
		ShopCost = Shop.Instance.GetCost((Shop.ShopItemID)ShopItemID);
		// Text is the comment, the cost and a localized suffix.
		string str = string.Format("{0}    x{1} {2}", this.comment, ShopCost, Language.Get("が必要です。"));

		if (TextComment) {
			TextComment.text = str;
			TextComment.Commit();
		}
		if (TextMyCristal) {
			Color color;
			// The crystal count is black when affordable and red otherwise.
			if (MyCristal >= ShopCost) {
				color = Color.black;
			} else {
				color = Color.red;
			}
			TextMyCristal.text = " x" + this.MyCristal;
			TextMyCristal.color = color;
			TextMyCristal.Commit();
		}
	}

	//============================================================
	// 動く
	//============================================================
	protected override void Move()
	{		
		// Set after Yes on a stage move; feedEndMove then counts time toward closing.
		if(FeedEndflag){
			this.feedEndMove();
		}
		
		switch(UI_Type){
		case UI_GOTYPE.SHOP_UNLOCK:
			MoveShopUnlock();
			break;
		default:
			break;
		}
		MoveButton();
	}

	// ボタン
	private void MoveButton()
	{
		Color btnColor;

		// A disabled button is greyed and its sprite hidden.
		if (YesEnable) {
			btnColor = Color.white;
		} else {
			btnColor = Color.gray;
		}

		if (SpriteYes) {
			SpriteYes.color = btnColor;
			SpriteYes.enabled = YesEnable;
		}



		if (NoEnable) {
			btnColor = Color.white;
		} else {
			btnColor = Color.gray;
		}
		if (SpriteNo) {
			SpriteNo.color = btnColor;
			SpriteNo.enabled = NoEnable;
		}
	}

	private void MoveShopUnlock()
	{
		if (TextMyCristal) {
			Color color;
			// クリスタルが足りているか貰えた時
			if (MyCristal >= ShopCost) {
				color = Color.black;
				YesEnable = true;
			} else {
				color = Color.red;
				YesEnable = false;
			}
            TextMyCristal.text = " x" + this.MyCristal;
            TextMyCristal.color = color;
			TextMyCristal.Commit();
		}
	}

	///============================================================
	/// <summary>
	/// ボタンが押された
	/// </summary>
	//============================================================
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
		if (isPayYesButton(source)) {
			LastSelection = SelectionCommand.Yes;
			if (UI_Type == UI_GOTYPE.OK_ONRY) {
				Close();
			} else if (UI_Type == UI_GOTYPE.SHOP_UNLOCK) {
				// Affordability is checked again when Yes is pressed. When short, nothing happens
				// and the dialog stays open.
				if (MyCristal >= ShopCost) {
					Shop.Instance.Unlock((Shop.ShopItemID)this.ShopItemID);
					// Unlock first, then deduct crystals, then save user data and then stage data.
					UserData.AddCristal(-ShopCost);
					UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
					StageData.Instance.SaveStage(Niwatower.SelectNowStage);
					Library.soundPlay("sound_castle_down2");
					Close();
				} else {
					// Nope
				}
			}else if( UI_Type == UI_GOTYPE.GO_STAGE_RETRY){
				// Closes first, then sets the GameOver flow.
				Close();
				GameManager.Instance.SetNextFlowAndPlay(GameManager.GameFlow.GameOver);
			} else { // to Stage

				// Spawns a "FeedIn" effect at the origin. The dialog stays open until feedEndMove
				// closes it.
				Vector3 vec = new Vector3(0,0,0);
				GameObject obj = charaStatics.createEffect("FeedIn",vec,true);
				FeedEndflag = true;
			}
		} else if (isPayNoButton(source)) {
			LastSelection = SelectionCommand.No;
			Close();
		} else if (source.messageName == ConstShop) {
			// Opens the crystal shop without closing this dialog.
			UIManager.Instance.CreateUICrystalShop();
		}
	}

	public bool isPayYesButton(tk2dButton btn)
	{
		return ( btn.messageName == PayYesButton );
	}
	public bool isPayNoButton(tk2dButton btn)
	{
		return ( btn.messageName == PayNoButton );
	}
	
	private bool FeedEndflag = false;
	private float FeedTimer = 0;
	/// <summary>
	/// Accumulates frame time. After 1.5 seconds, GO_STAGE_SEL returns to stage select, and the
	/// dialog then closes.
	/// </summary>
	private void feedEndMove(){
		FeedTimer += Time.deltaTime;
		if(FeedTimer >= 1.5f){
			switch(UI_Type){
			case UI_GOTYPE.GO_STAGE_SEL:
				GameManager.Instance.BackStageSelect();
				break;
			case UI_GOTYPE.GO_STAGE_RETRY:
				break;
			}
			Close();
		}
	}
}
