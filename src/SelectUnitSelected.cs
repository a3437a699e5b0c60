/*
 * Holds one chosen unit slot with a pending type (ReqUnitType) and a committed type (UnitType).
 * Setup draws a type's icon, name and button sprites and records it as pending. Commit promotes
 * the pending type to committed, and Revert redraws the committed one. While a SelectUnitButton
 * collider overlaps the slot and the mouse ray hits the slot's collider, that button's type is
 * previewed and the button is linked to this slot. Otherwise the display reverts. ValidData
 * reports whether a real type has been committed.
 */
using UnityEngine;

public class SelectUnitSelected : MonoBehaviour {
    //ジョブアイコン
    public tk2dSprite JobIcon;
    //ジョブ名
    public tk2dTextMesh TextName;

    public charaBase.NiwatoriType UnitType;
    private charaBase.NiwatoriType OldUnitType;
    private charaBase.NiwatoriType ReqUnitType;

    private CharacterDescription mCharaDesc;
    
    //ボタン
    private tk2dButton MyButton;
    
    //マウス入力用コライダー
    public BoxCollider MyCollider;

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake(){
        // If no tk2dButton is found among the children, Setup skips all button updates.
        MyButton = GetComponentInChildren<tk2dButton>();
        // All three types start at Num, so ValidData is false until a Commit with a real type.
        UnitType    = charaBase.NiwatoriType.Num;
        OldUnitType = UnitType;
        ReqUnitType = UnitType;
    }
    
    /// <summary>
    /// 起動時の初期化処理
    /// </summary>
    void Start () {
        MyCollider = GetComponent<BoxCollider>();
    }
    
    /// <summary>
    /// 更新処理
    /// </summary>
	void Update () {
	}

    /// <summary>
    /// ひよっこセット
    /// </summary>
    /// <param name="type">対象のひよっこ</param>
    public void Setup( charaBase.NiwatoriType type ){
        // The description source is fetched on each call. A null source only skips the name text.
        mCharaDesc = StageManager.Instance.CharaDesc;
        //予定の番号を更新
        if( ReqUnitType != type ){
                //ロード
                ReqUnitType = type;
                
                //ジョブアイコン
                if( JobIcon ){
                    JobIcon.spriteId = UICreateSlide.GetSpriteIdByNiwatoriType( JobIcon, type );
                }
                
                //ジョブ名
                if( mCharaDesc != null )
                {
                    CharacterDescription.Description desc = mCharaDesc.GetDesc( type );
                    if( TextName && desc != null ){
                        TextName.text = desc.name;
                        TextName.Commit();
                    }
                }
                if(MyButton){
                    // The button's message name becomes the type's enum name, so each type sends a
                    // differently named message.
                    MyButton.messageName= type.ToString();

                    string spritename = UICreateSlide.GetSpriteNameByNiwatoriType( type );
                    // The same sprite is used for the down, up and pressed states, so the button
                    // keeps one look for this type.
                    MyButton.buttonDownSprite     = spritename;
                    MyButton.buttonUpSprite       = spritename;    
                    MyButton.buttonPressedSprite  = spritename;

                    MyButton.gameObject.name = type.ToString();

                    tk2dSprite sprite = MyButton.GetComponent<tk2dSprite>();
                    if( sprite ){
                        sprite.spriteId = UICreateSlide.GetSpriteIdByNiwatoriType( sprite, type );
                    }
                }
        }
    }
    
    /// <summary>
    /// セットしていたひよっこをひよこボックスに入れる
    /// </summary>
    public void Commit(){
        // ReqUnitType already matches here, so Setup normally redraws nothing. The pending type
        // then becomes the committed one.
        Setup( ReqUnitType );

        // OldUnitType keeps the previously committed type.
        OldUnitType = UnitType;
        UnitType = ReqUnitType;
    }

    /// <summary>
    /// もとに戻す
    /// </summary>
    public void Revert(){
        // Setting up the committed type also resets ReqUnitType to it, so a later Commit keeps the
        // current unit instead of the previewed one.
        Setup( UnitType ); //現在を表示維持

        OldUnitType = UnitType;
    }

    /// <summary>
    /// トリガー判定
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerStay(Collider col) 
    {
        Debug.Log("EnterTrigger");
        
        // A ray is cast from the mouse through the tk2d main camera and tested against this slot's
        // own collider at a very large range.
        Ray ray = tk2dCamera.inst.mainCamera.ScreenPointToRay( Input.mousePosition );
        RaycastHit hit;
        if ( collider.Raycast(ray, out hit, 100000000.0f) == true ) {
            SelectUnitButton btn = col.GetComponent<SelectUnitButton>();
            if(btn){
                // Linking lets the button know which slot it is hovering over.
                btn.LinkedSelected = this;
                Setup( btn.Type );
            }
        }else{
            Revert();
            OldUnitType = UnitType;
        }
    }

    /// <summary>
    /// トリガー判定
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerExit(Collider col) 
    {
        Debug.Log("EnterExit");
        
        // Leaving restores the committed look. The link is cleared only when it points at this
        // slot, so a link another slot has set is left alone.
        Revert();

        SelectUnitButton btn = col.GetComponent<SelectUnitButton>();
        if(btn){
            Revert();

            //リンク切れていなければ処理しない
            if( btn.LinkedSelected != null && btn.LinkedSelected.Equals( this ) ){
                btn.LinkedSelected = null;
            }
        }
    }

    /// <summary>
    /// データが有効か調べる
    /// </summary>
    /// <returns></returns>
    public bool ValidData()
    {
        bool valid = true;
        // Num is the empty marker, so a slot that never committed a real type is invalid.
        if( UnitType == charaBase.NiwatoriType.Num ){
            valid = false;
        }

        return valid;
    }
}
