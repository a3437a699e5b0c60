/*
 * A singleton that keeps a stack of AGUI screens. Most Create methods load a prefab from Resources
 * and pass it to CommonInitiate. That method re-parents anchored UIs under the tk2dCamera object
 * and then either pushes the UI, hiding the previous top, or marks it Standalone. PopUI
 * reactivates the screen beneath. CloseUIAll force-closes every AGUI and re-seeds the stack with
 * the basic UI. The class also drives the flick guide arrow and the single tutorial window. Awake
 * must run before the other calls, because it creates the stack and finds the anchor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// UIのスタックを管理する
public class UIManager : MonoBehaviour
{
	public const int CreateSlideWidth = 80;
	static UIManager mInstance;
	
	GameObject					AnchorObject;
	
	FlickArrowGuid				ArrowGuidObject;
	
	GameObject					BasicUIObject;
	
	AGUI						BasicUI;
    
    GameObject CreateSlideObject;
    
	public GameObject	        UIRegionObject;

	AGUI						mCurrentGUI;
	/// <summary>
	/// The top entry normally matches mCurrentGUI; 10 is only the initial capacity.
	/// </summary>
	System.Collections.Generic.Stack<AGUI> mStack;
	
	public static UIManager Instance
	{
		get { return mInstance; }
	}
	
	void Awake()
	{	
		// A second instance destroys only its own component; the rest of Awake still runs on that
		// instance's fields.
		if(mInstance == null)
		{
			mInstance = this;
		}
		else
		{
			Destroy(this);
		}
		
		// If no object has this name, the result is null and CommonInitiate skips re-parenting.
		AnchorObject = GameObject.Find("tk2dCamera");
		
		mStack = new System.Collections.Generic.Stack<AGUI>(10);
		mCurrentGUI = null;
	}
	
	public void Setup()
	{
		// Creates only the pieces that are missing, so repeated calls add nothing.
		if(ArrowGuidObject == null)
		{
			ArrowGuidObject = this.CreateArrowGuid();
		}
		
		if(BasicUIObject == null)
		{
			// The basic UI is the create-slide prefab, which CommonInitiate pushes as the first
			// stack entry.
			BasicUIObject = this.CreateUIBasic();
			BasicUI = BasicUIObject.GetComponent<AGUI>();
		}
	}
	
	public void PopUI()
	{
		if(mStack.Count > 0)
		{
			// The popped GUI's object is not touched here; only the newly exposed top is
			// reactivated and shown.
			mStack.Pop();
			if(mStack.Count > 0)
			{
				mCurrentGUI = mStack.Peek();
				if(mCurrentGUI)
				{
                    Debug.Log(" POP"+mCurrentGUI.gameObject.name);
					mCurrentGUI.gameObject.SetActiveRecursively(true);
					mCurrentGUI.Show ();
				}
			}
			else
			{
				mCurrentGUI = null;
			}
		}
		else
		{
			mCurrentGUI = null;
		}
	}
	
	public void PushUI(AGUI gui)
	{
		// The outgoing top is deactivated and hidden; the incoming GUI is not shown by this
		// method.
		if(mCurrentGUI)
		{
            Debug.Log(" Push"+mCurrentGUI.gameObject.name);
			mCurrentGUI.gameObject.SetActiveRecursively(false);
			mCurrentGUI.Hide();
		}
		
		mStack.Push(gui);
		mCurrentGUI = gui;
	}
	
	public bool isActiveUI(AGUI gui)
	{
		bool bActive = false;
		if(mCurrentGUI)
		{
			// True only when the current top is this GUI.
			bActive = mCurrentGUI.Equals(gui);
		}
		return bActive;
	}
	
	GameObject CommonInitiate(GameObject prefab)
	{
		return this.CommonInitiate(prefab, true);
	}
	
	GameObject CommonInitiate(GameObject prefab, bool addStack)
	{
		GameObject uiObject = (GameObject)Object.Instantiate(prefab);
		if(uiObject)
		{
			AGUI ui = uiObject.GetComponent<AGUI>();
			if(ui)
			{
				if(AnchorObject && ui.Anchor)
				{
					// Setting parent keeps the world position, so restoring the saved local
					// position puts the UI at the prefab's offset relative to the camera.
					Vector3 tmpPos = ui.gameObject.transform.localPosition;
					ui.gameObject.transform.parent = AnchorObject.transform; 
					ui.gameObject.transform.localPosition = tmpPos;
				}
				
				if(addStack)
				{
					this.PushUI(ui);
				}
				else
				{
					// UIs kept off the stack are flagged Standalone instead of being pushed.
					ui.Standalone = true;
				}
			}
		}
		return uiObject;
	}
	
	public void CloseUIAll()
	{
		this.CloseUIAll(false);
	}
	
    // 有効なUIをすべて削除する。
	public void CloseUIAll(bool forcedelete)
	{

		Debug.Log ("CloseUIALL");
		// Each AGUI found is force-closed; a null list skips straight to clearing the stack.
		AGUI[] Ulist = StageCasher.Instance.SearchObjects<AGUI>();
		if(Ulist != null)
		{
			Debug.Log ("ULIST = "+Ulist.Length);
			foreach(AGUI u in Ulist)
			{
				AGUI ui = u;
				if(ui)
				{
					ui.ForceClose ();
				}
			}
		}
		// The stack is cleared even when no UIs were found, so stale entries never survive.
		mStack.Clear();
		
		// 強制削除の指示ならば、基本UIも一緒に削除する。
		if(forcedelete)
		{
			// Both the object and the component are destroyed, and the fields are nulled so Setup
			// recreates them.
			Destroy(BasicUIObject);
			Destroy(BasicUI);
			BasicUIObject = null;
			BasicUI = null;
		}
		
		// If the basic UI survives, it becomes the sole stack entry and current GUI again.
		if(BasicUI)
		{
			mStack.Push(BasicUI);
			mCurrentGUI = BasicUI;
		}
	}
	
    // CreateSlideを切り替える
    public void SwitchCreateSlide()
    {
		// Acts as a toggle: an existing slide is asked to close, otherwise a new one is created
		// and remembered.
		if(CreateSlideObject)
		{
	        AGUI ui = CreateSlideObject.GetComponent<AGUI>();
	        if(ui)
			{
	            ui.Close();
	        }
		}
		else
		{
			CreateSlideObject = this.CreateUICreateSlide();
		}
    }
    
	public GameObject CreateUIBasic()
	{
		// 常時見えているボトムメニュー
		return this.CreateUICreateSlide();
	}
	
	public GameObject CreateUICreateSlide()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UICreateSlideUnder");
		if(prefab)
		{
            return this.CommonInitiate(prefab);
		}
		return null;
	}

    // キャラクリエイトタイプ
    public GameObject CreateUICharacterCreate(Pad.TouchResult result)
    {
        GameObject prefab = (GameObject)Resources.Load("UI/UICreateCharacter");
        if(prefab)
        {
            GameObject uiObject;
            uiObject = this.CommonInitiate(prefab);
            if(uiObject)
            {
                AGUI ui = uiObject.GetComponent<AGUI>();
                if(ui)
                {
                    // Passes the touch that opened this screen to the new UI.
                    ui.OpenTriggerResult = result;
                }
            }
            return uiObject;
        }
        return null;
    }	
	
    // エリアリザルト
    public GameObject CreateUIResultArea()
    {
        GameObject prefab = (GameObject)Resources.Load("UI/UIAreaResult");
        if(prefab)
		{
			return this.CommonInitiate(prefab);
        }
		return null;
    }
	
    // ステージリザルト
	public GameObject CreateUIResultStage()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIStageResult");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	public GameObject CreateUIUpgrade()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIUpgrade");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}	
	
	public GameObject CreateUICharacterSelect()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UICharacter");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	// メニュー画面
	public GameObject CreateUIMenu()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIMenu");
		if(prefab)
		{
			return this.CommonInitiate(prefab, true);
		}
		return null;
	}
	
	// ストーリー
	public GameObject CreateUIStory()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIStory");
		if(prefab)
		{
			return this.CommonInitiate(prefab, true);
		}
		return null;
	}
	
	public GameObject CreateUIYesNo(string comment, UIYesNo.UI_GOTYPE type)
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIYesNo");
		if(prefab)
		{
			GameObject uiObject = this.CommonInitiate(prefab, true);
			if(uiObject)
			{
				UIYesNo yn = uiObject.GetComponent<UIYesNo>();
				if(yn)
				{
					yn.comment = comment;
					yn.UI_Type = type;
				}
			}
			return uiObject;
		}
		return null;
	}
	
	public GameObject CreateUITutoMsg()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UITutoMsg");
		if(prefab)
		{
			// Tutorial messages stay off the stack, so they do not hide the current screen.
			return this.CommonInitiate(prefab, false);
		}
		return null;
	}

	public GameObject CreateUIYesNoForShop(string header, Shop.ShopItemID  id)
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIYesNo");
		if(prefab)
		{
			GameObject gameObject = this.CommonInitiate(prefab, true);
			if(gameObject)
			{
				UIYesNo yn = gameObject.GetComponent<UIYesNo>();
				if(yn)
				{
					yn.comment = header;
					yn.ShopItemID = (int)id;
					yn.UI_Type = UIYesNo.UI_GOTYPE.SHOP_UNLOCK;
				}
			}
			return gameObject;
		}
		return null;
	}
	
	public GameObject CreateUIShop()
	{
		// Always returns null; no shop UI is created.
		return null;
	}
	
	public GameObject CreateUICrystalMarket()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIMarket");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}

	public GameObject CreateUICrystalShop()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIShop");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	// Web メニュー
	public GameObject CreateUIWebMenu()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIWebMenu");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
    
    public GameObject CreateUIGameOverMenu()
    {
        GameObject prefab = (GameObject)Resources.Load("UI/UIGameOverMenu");
        if(prefab)
        {
            return this.CommonInitiate(prefab);
        }
        return null;
    }
    
	// ロゴ
	public GameObject CreateUILogo()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UILogo");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	public GameObject CreateUIConguratulation()
    {
		GameObject prefab = (GameObject)Resources.Load("UI/UIConguratulation");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
    }	
    
    public GameObject CreateUIPop(string title, string text)
    {
        GameObject prefab = (GameObject)Resources.Load("UI/UIPopWindow");
        if(prefab)
        {
            return this.CommonInitiate(prefab);
        }
        return null;
    }
	
	// ステージセレクト
	public GameObject CreateUIStageSelect()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UIStageSelect");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	// セッティング
	public GameObject CreateUISetting()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/UISetting");
		if(prefab)
		{
			return this.CommonInitiate(prefab);
		}
		return null;
	}
	
	public GameObject CreateUIStageNameAnimation(string text)
	{
		GameObject UIObj = null;
		GameObject prefab = (GameObject)Resources.Load("UI/UIStageNameAnimaton");
		if(prefab)
		{
			// Stage-name animation is created standalone and receives its text after creation.
			UIObj = this.CommonInitiate(prefab, false);
			if(UIObj)
			{
				UIStageNameAnimation UIAnime = UIObj.GetComponent<UIStageNameAnimation>();
				if(UIAnime)
				{
					UIAnime.SetText(text);
				}
			}
		}
		return UIObj;
	}
	

    // フェードイン	
	public GameObject CreateUIFadeIn()
    {
		GameObject gameObj = null;
		GameObject prefab = (GameObject)Resources.Load("UI/UIFade");
		if(prefab)
		{
			gameObj = this.CommonInitiate(prefab, false);
			if(gameObj)
			{
				UIFade uiFade = gameObj.GetComponent<UIFade>();
				if(uiFade)
				{
					// The fade prefab is shared; only the play type set here separates fade-in
					// from fade-out.
					uiFade.SetPlayType(Fade.FadeType.FadeIn);
				}
			}
		}
		return gameObj;
    }
    
    // フェードアウト
    public GameObject CreateUIFadeOut()
    {
		GameObject gameObj = null;
		GameObject prefab = (GameObject)Resources.Load("UI/UIFade");
		if(prefab)
		{
			gameObj = this.CommonInitiate(prefab, false);
			if(gameObj)
			{
				UIFade uiFade = gameObj.GetComponent<UIFade>();
				if(uiFade)
				{
					uiFade.SetPlayType(Fade.FadeType.FadeOut);
				}
			}
		}
		return gameObj;
    }
	
	public GameObject CreateUI_Tutowindow(string tutoImg)
	{
		// "Tuto_LvMax" skips the stage check; every other name returns null without a window when
		// getnowStageCuto is false.
		if(tutoImg != "Tuto_LvMax")
		{
			if(UserData.Instance.getnowStageCuto() == false)
			{ 
				return null;
			}
		}
		GameObject prefab = (GameObject)Resources.Load("UI/UITutoWindow");
		if(prefab)
		{
			string windowName = "Tutowindow";
			
			//前と同じ名前のウィンドウがあれば消してあげる。
			GameObject oldWindow = GameObject.Find(windowName);
			// Only one window named "Tutowindow" is kept; replacing it also clears
			// GameManager.TutoStop.
			if(oldWindow != null)
			{
				Destroy(oldWindow);
				// 消したウィンドウが止めていたゲームを戻す
				GameManager.TutoStop = false;
			}
			
			// Instantiated directly rather than through CommonInitiate, so the tutorial window
			// never enters the stack.
			GameObject window = (GameObject)Instantiate(prefab);
			
			//位置調整。
			window.transform.localPosition = new Vector3(0, 0, -705);
			GameObject anchorObject = GameObject.Find("tk2dCamera");
			window.transform.parent = anchorObject.transform;
			
			window.name = windowName;
			
			UI_TutoWindow tutoWindow = window.GetComponent<UI_TutoWindow>();
			tutoWindow.TextuerName = tutoImg;
			
			return window;
		}
		return null;
		
	}
	
	public GameObject CreateUITitle()
    {
		return null;
    }
	
	public bool isCreateSlideOpen()
    {
        return (this.CreateSlideObject != null);
    }
	
	// 指定の型のUIが開いているか
	public bool isOpen(System.Type type)
	{
		if(mCurrentGUI == null)
			return false;

		// Exact type match; a subclass of the requested type returns false.
		return (mCurrentGUI.GetType() == type);
	}
	
	public void CloseBackKey()
	{
		if(mCurrentGUI == null)
			return;
		
		mCurrentGUI.BackKeyClose();
	}
	
    // フリックを教えるガイド矢印
	public FlickArrowGuid CreateArrowGuid()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/Stage/FlickArrowGuid");
		if(prefab)
		{
			GameObject arrowObject = (GameObject)Object.Instantiate(prefab);
			if(arrowObject)
			{
				FlickArrowGuid arrow = arrowObject.GetComponent<FlickArrowGuid>();
				if(arrow)
				{
					// The guide starts hidden and is not pushed on the stack.
					arrow.Hide();
				}
				return arrow;
			}
		}
		return null;
	}
	
    // フリックを教えるガイド矢印
	public void BeginArrowGuid(Vector2 basepos)
	{
		if(ArrowGuidObject)
		{
			Debug.Log("Begin Arrow Guid");
			ArrowGuidObject.Show ();
			// Both ends of the arrow are converted through StageScroller before being set.
			ArrowGuidObject.SetBase(StageScroller.Instance.GetScrolledPosition(basepos));
		}
	}
	
	public void UpdateArrowGuid(Vector2 targetpos)
	{
		if(ArrowGuidObject)
		{
			ArrowGuidObject.SetTarget(StageScroller.Instance.GetScrolledPosition(targetpos));
		}
	}
	
	public void EndArrowGuid()
	{
		if(ArrowGuidObject)
		{
			ArrowGuidObject.Hide();
		}
	}
	
	public void stopTouch(float x, float y)
	{
	}
	
	public bool isTouchUIRegion(Ray ray)
	{
		bool ret = false;
		RaycastHit hitInfo;
		// Only UIRegionObject's own collider is tested, with a very long ray distance.
		if(UIRegionObject && UIRegionObject.collider.Raycast(ray, out hitInfo, 100000000f))
		{
			Library.LogTrade("HitUIRegion");
			ret = true;
		}
	
		return ret;
	}
}
