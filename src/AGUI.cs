/*
 * Base class for UI panels. Start opens the panel, hooks every child button to OnPushButton,
 * registers the panel as a UI ID and then runs the OpenAfter hook. Each frame, Move and Draw run
 * only while Active is true, and the panel is counter-scaled against the camera's ForceScale.
 * Active is true when UIManager reports this panel as its active UI, during ForceClose, or for a
 * Standalone panel. Close returns the panel to UIManager and releases the touch callback, except
 * for standalone panels, and then destroys the GameObject.
 */
using UnityEngine;

public class AGUI : IDUser {

    public bool ShowActive;

    public bool Anchor;

    //スタンドアローン動作
    public bool Standalone;

    public bool backClose;

    //開いていることを判定
    protected bool bOpen;

    //開くために押したタッチの取得
    public Pad.TouchResult OpenTriggerResult;

    //ForceClose用
    private bool bForceClose;

    private tk2dButton CloseButton;

    private float MyScale = 1f;

    void Start ()
    {
        // Open reads Standalone, so that flag has to be set before Start runs. OpenAfter runs
        // last, after ShowActive and bForceClose are reset.
        Open();
        Build();
        myCategory = IDUser.IDCategory.UI;
        RegistryID();

        ShowActive = false;
        bForceClose = false;

        OpenAfter();
    }

    void Update()
    {
        // While the tutorial is stopped, Move is skipped, but LateUpdate still draws and rescales.
        if (GameManager.isTutoStop()) return;

        if(Active)
        {
            Move ();
        }
    }

    void LateUpdate ()
    {
        if(Active)
        {
            Draw ();
        }

        // MyScale starts at 1, so this only writes the scale once ForceScale differs from the
        // cached value. With ForceScale 2, localScale becomes 0.5 on every axis.
        if (MyScale != tk2dCamera.inst.ForceScale)
        {
            MyScale = tk2dCamera.inst.ForceScale;
            float invScale = 1f / MyScale;
            transform.localScale = new Vector3(invScale, invScale, invScale);
        }
    }

    // ボタンイベント追加
    public void Build()
    {
        foreach (tk2dButton button in GetComponentsInChildren<tk2dButton>())
        {
            // Removing the handler before adding it means calling Build again never subscribes a
            // button twice. Only buttons that are children at the time of the call get hooked.
            button.ButtonUpEvent -= OnPushButton;
            button.ButtonUpEvent += OnPushButton;
        }
    }

    protected virtual void OnPushButton(tk2dButton source)
    {
        // CloseButtonを押したら消える
        if (isCloseButton(source))
        {
            Close();
        }
        // Twitterボタン
        if (isTwitterButton(source))
        {
            Library.tweetForWebPlayer(StageData.getResultPoint(), StageData.getChicken());
        }
        // Facebookボタン
        if (isFaceBockButton(source))
        {
            Library.facebockForWebPlayer();
        }

        // Homeボタン
        if( isHomeButton(source))
        {
            Library.gotoHome();
        }
    }

    /// <summary>
    /// Reading Active also writes ShowActive. bForceClose lets Close get past its Active check even
    /// when this panel is not UIManager's active UI.
    /// </summary>
    public bool Active {	get{ ShowActive = UIManager.Instance.isActiveUI(this) || bForceClose || Standalone; return ShowActive; }	}

    //開いたかどうか
    public bool isOpen()
    {
        return bOpen;
    }

    //なにかして表示
    public virtual void Show()
    {
    }

    //なにかして非表示
    public virtual void Hide()
    {
    }

    //開くとき
    protected virtual void Open()
    {
        bOpen = true;

        //スタンドアロンは登録しない
        if(!Standalone)
        {
            // Close sets this callback back to null, so a standalone panel never touches it.
            Pad.Instance.setCallbackTouchUI(OnTouch);
        }
    }

    //開いた後一回だけ実行するとき
    protected virtual void OpenAfter()
    {
    }

    //閉じる時
    //UIManagerからpop
    public virtual void Close()
    {
        // If the panel is not Active, Close does nothing, including the destroy. ForceClose gets
        // around this through bForceClose.
        if (Active)
        {
            if( !Standalone )
            {
                UIManager.Instance.PopUI();
                Pad.Instance.setCallbackTouchUI(null);
            }

            bOpen = false;
            Destroy(this.gameObject);
        }
    }

    public void ForceClose()
    {
        Library.LogTrade ("ForceClose "+name);
        // The flag stays true only for the length of the Close call.
        bForceClose = true;
        Close ();
        bForceClose = false;
    }

    //あったりんぐ
    protected virtual void Move()
    {
    }

    //ひょうじ
    protected virtual void Draw()
    {
    }

    public virtual void BackKeyClose()
    {
        // The back key closes the panel only when backClose is set, and Close still requires
        // Active.
        if(backClose)
        {
            Close();
        }
    }

    protected virtual void OnTouch(float touchX, float touchY)
    {
    }

    protected bool isCloseButton ( tk2dButton button)
    {
        return button.messageName == "CloseButton";
    }

    protected bool isTwitterButton(tk2dButton button)
    {
        return button.messageName == "Twitter";
    }

    protected bool isFaceBockButton(tk2dButton button)
    {
        return button.messageName == "Facebook";
    }

    protected bool isHomeButton(tk2dButton button)
    {
        return button.messageName == "Home";
    }

    protected GameObject CreateCloseButton ()
    {
        // Returns null if the prefab does not load. The new button is not hooked to OnPushButton
        // until Build is called again.
        GameObject prefab = (GameObject)Resources.Load("UI/Common/CloseButton");
        if( prefab ) {
            GameObject obj = (GameObject)Instantiate(prefab);
            if( obj ) {
                obj.transform.parent = this.transform;
                CloseButton = obj.GetComponent<tk2dButton>();
            }
            return obj;
        }
        return null;
    }
}
