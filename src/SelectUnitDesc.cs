/*
 * Fills a unit description panel for one unit type: job icon, name, skill form, cost and
 * description text from the stage manager's character descriptions, plus either a live character
 * preview under PreviewRoot or an unlock button showing the cost. Setup does the work. Pop calls
 * it and restarts Timer, and Reset clears the panel. The type value Num means "nothing shown" and
 * routes to Clear. Because the Visible setter switches the whole hierarchy on or off, the unlock
 * button's state has to be chosen after the panel is made visible.
 */
using UnityEngine;

public class SelectUnitDesc : MonoBehaviour {
    //ジョブアイコン
    public tk2dSprite JobIcon;
    //ジョブ名
    public tk2dTextMesh TextName;
    //特技
    public tk2dTextMesh TextForm;
    //コスト
    public tk2dTextMesh TextCost;
    //説明分
    public tk2dTextMesh TextDesc;

    public charaBase.NiwatoriType Type;
    public GameObject PreviewRoot;

    private CharacterDescription mCharaDesc;

    private GameObject mPreviewCharacter;

    public GameObject UnlockButton;
    public tk2dTextMesh UnlockText;

    public bool LockState;
    public int  LockCost;


    private bool mVisible;

    public float Timer;
    public float MaxTime;
    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake() {
        Timer = 0.0f;
        // Starting at the Num sentinel lets the first Setup with a real type get past the
        // same-type check and fill the panel.
        Type = charaBase.NiwatoriType.Num;
    }

    /// <summary>
    /// 表示プロパティ
    /// </summary>
    public bool Visible {
        get{
            return mVisible;
        }

        set{
            mVisible = value;
            // SetActiveRecursively switches every child too, including UnlockButton and any
            // preview, so showing the panel turns the unlock button back on until Setup or Clear
            // hides it again.
            this.gameObject.SetActiveRecursively( mVisible );
        }
    }

    /// <summary>
    /// 起動時の初期化処理
    /// </summary>
    void Start () {
        // The panel stays hidden until a Setup call with a real type.
        Visible = false;

        LockState= false;
        LockCost = 0;
    }
    
    /// <summary>
    /// 更新処理
    /// </summary>
	void Update () {

	}

    /// <summary>
    /// キャラを削除
    /// </summary>
    private void ClearCharacter()
    {
        // Unity's object-to-bool test is false both for null and for an already destroyed preview.
        if( mPreviewCharacter ){
            Object.DestroyObject( mPreviewCharacter );
            mPreviewCharacter = null;
        }
    }

    public void Reset()
    {
        Type = charaBase.NiwatoriType.Num;
        // With Type at Num, Setup only clears, so the lock state and cost passed here are never
        // applied.
        Setup(Type, LockState, LockCost );
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="type">タイプ</param>
    public void Setup( charaBase.NiwatoriType type, bool locked, int cost )
    {
        // Num carries no description, so the panel is emptied and hidden instead of drawn.
        if( type == charaBase.NiwatoriType.Num )
        {
            Clear();
            return;
        }

        //指定タイプと現在表示タイプが同じかつ表示中の場合は何もしない
        if( Type != type || !Visible ) {
            // Type is stored first, so a repeated call for this type while the panel is visible
            // skips the whole refresh.
            Type = type;
            //説明を取得する
            mCharaDesc = StageManager.Instance.CharaDesc;

            //ジョブアイコン
            if( JobIcon ){
                // The icon's sprite id is looked up for this type within the icon's own sprite
                // collection.
                JobIcon.spriteId = UICreateSlide.GetSpriteIdByNiwatoriType( JobIcon, type );
            }

            //反映させる
            CharacterDescription.Description desc = mCharaDesc.GetDesc( type );

            //ジョブ名
            if(TextName)
            {
                TextName.text = desc.name;
                TextName.Commit();
            }

            //キャラ特技説明文
            if(TextDesc)
            {
                TextDesc.text = desc.desc;
                TextDesc.Commit();
           }

            //スキル
            if( TextForm ){
                // The skill form is wrapped in corner brackets, so form X shows as 【X】.
                TextForm.text = "【" + desc.form + "】";
                TextForm.Commit();
            }

            //コスト
            if( TextCost ){
                TextCost.text = desc.cost.ToString();
                TextCost.Commit();
            }

            //プレビュー
            ClearCharacter();

            // The cost is stored before ShowUnlockButton runs, because that method reads LockCost
            // to build its label.
            LockCost  = cost;
            LockState = locked;

            // Set before the unlock button's state, since activating the hierarchy would show the
            // button again.
            Visible = true;

            if( LockState ){
                ShowUnlockButton();
            }
            else{
                HideUnlockButton();

                // A preview is built only for unlocked types. It is parented under PreviewRoot at
                // local zero and kept in mPreviewCharacter, so the next Setup or Clear can destroy
                // it.
                GameObject preview = UIUpgrade.CreateCharacterPreview( type );
                if( preview ){
                    preview.transform.parent        = PreviewRoot.transform;
                    preview.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
                    preview.tag = "Untagged";
                    mPreviewCharacter = preview;
                }
            }
        }
    }

    /// <summary>
    /// カーソルでポップさせる
    /// </summary>
    /// <param name="type"></param>
    public void Pop( charaBase.NiwatoriType type, bool locked, int cost )
    {
        Setup( type, locked, cost );

        // Timer restarts on every Pop, even when Setup skipped the redraw because the type was
        // already shown.
        Timer = 0.0f;
    }

    private void ShowUnlockButton()
    {
        if(UnlockButton){
            UnlockButton.SetActiveRecursively( true );
            if(UnlockText){
                // A cost of 3 reads "x3".
                UnlockText.text = "x" + LockCost.ToString();
                UnlockText.Commit();
            }
        }
    }

    private void HideUnlockButton()
    {
        if(UnlockButton){
            UnlockButton.SetActiveRecursively( false );
        }
    }

    /// <summary>
    /// 表示情報をクリアする
    /// </summary>
    public void Clear()
    {
        ClearCharacter();
        // Hiding comes after the preview is destroyed. The unlock button is also deactivated on
        // its own.
        Visible = false;


        HideUnlockButton();
    }

}
