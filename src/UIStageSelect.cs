/*
 * Stage selection screen built from one page per entry of the stage setting, with one page
 * selected at a time. Open builds and places the pages and then restores the last selected page
 * from UserData. Left and Right cycle through the pages, and Close stores the current page back.
 * PageNo and Niwatower.SelectNowStage are set together on every page change, so New Game and
 * Continue act on the stage shown. On Android, Home, Escape or Menu quits the application.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStageSelect	: AGUI
{
	public const string NameLeft  = "Left";
	public const string NameRight = "Right";

	public const string NameNewGame = "NewGame";
	public const string NameContinue = "Continue";


	public const string StageName = "stage1";
	public const string StageName2 = "stage2";
	public const string NameStory	= "Story";
	public const string StageName3 = "stage3";
    public const string StageName4 = "stage4";
	public const string StageName5 = "stage5";
	public const string StageName6 = "stage6";
	public const string StageName7 = "stage7";

	public GameObject RootPage;
	public GameObject ListBlock;
	public GameObject InfoBlock;
	public int PageNo;
	public List<StagePage> ListStagePage;
	public float ScrollValue;
	public float ScrollMax;
	public bool ScrollPlay;
	public GameObject ContinueButtom; //コンティニューボタンオブジェクト    
	public GameObject ContinueButtomText; //コンティニューボタン


    StageSetting Setting;

	//--------------------------------------------------
	// UI
	//--------------------------------------------------
	protected override void Open()
	{
		Library.BgmPlay("bgm_Menu");

		Vector3 pos = new Vector3(0, 0, 0);
		charaStatics.createEffect ("FeedOut",pos,true);		//エフェクトのブラックアウトを見るためのタイムラグ生成
		base.Open();
		// Pages must exist before SetStage, which indexes ListStagePage.
		SetupStagePage();
		StageData.setnowStage(0);
		// Reset first because SetStage moves the page at the previous PageNo off to x=800.
		PageNo = 0;
		SetStage(UserData.Instance.GetLastSelectStageNo());
	}

	//ストーリーから戻ったとき（全部アクティブに戻されるのでページを作り直す）
	public override void Show()
	{
		Library.BgmPlay("bgm_Menu");
		foreach(StagePage page in ListStagePage) page.Setup();
	}

	public override void Close ()
	{
		// Stored so the next Open returns to the same page.
		UserData.Instance.SetLastSelectStageNo(PageNo);
		base.Close ();
	}
	protected override void Move()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKey(KeyCode.Home)||Input.GetKey(KeyCode.Escape)||Input.GetKey(KeyCode.Menu))
			{
				Application.Quit();
			}
		}
	}
	protected override void OnPushButton(tk2dButton	source)
	{
        // Stays -1 unless a stage button was pressed; it only decides whether the selection sound
        // plays.
        int stageNo = -1;

        if ( isNewGameButton(source))
		{
            Debug.Log("SelectStage = " + Niwatower.SelectNowStage);
			// New game resets stage data and the tutorial before closing.
			StageData.InitStageData();
            Niwatower.tutoClass.Init();
            Close();
			
		}
		else if(isContinueButton(source))
		{
            Library.LogTrade("ContinueButton Push");
            // Continue loads saved data for the stage currently shown, as tracked by
            // SelectNowStage.
            StageData.Instance.LoadStage(Niwatower.SelectNowStage);
            Niwatower.tutoClass.Init();
            Close();
		}
		else if (isLeft(source))				PagePrevAuto();
		else
		if (isRight(source))					PageNextAuto();
		else
		if (isStageNameButton(source))
		{
			stageNo = 0;
		}else
		if (isStageName2Button(source))
		{
			stageNo = 1;
		}else
		if (isStageName3Button(source))
		{
			stageNo = 2;
		}else
        if (isStageName4Button(source))
        {
            stageNo = 3;
        }
        else
		if (isStageName5Button(source))
		{
			stageNo = 4;
		}
		else
		if (isStageName6Button(source))
		{
			stageNo = 5;
		}
		else
		if (isStageName7Button(source))
		{
			stageNo = 6;
		}
		else
		if (isNameStoryButton(source))
		{
			UIManager.Instance.CreateUIStory();
		}

		if(stageNo >= 0)
		{
			Library.soundPlay ( "sound_sel");
		}
		// The base class receives every press after this screen's own handling.
		base.OnPushButton(source);
	}

	//--------------------------------------------------
	// Trade
	//--------------------------------------------------
    private void SetupStagePage()
    {
        Setting = StageManager.Instance.Setting;
        // One page per entry; a page's StageNo is its index and its RealStageNo is the value
        // stored in the setting.
        int count = Setting.stageNumbers.Length;
        for (int i = 0; i < count; i++)
        {
            GameObject pageObject = CreateStagePage();
            if (pageObject)
            {
                StagePage page = pageObject.GetComponent<StagePage>();
                // An instance without StagePage is still parented and placed but never listed, so
                // paging skips it.
                if (page)
                {
                    page.StageNo = i;
                    page.RealStageNo = Setting.stageNumbers[i];
                    ListStagePage.Add(page);
                }
                pageObject.transform.parent = RootPage.transform;
                // Pages sit 800 units apart, so the third is at x=1600 until paging moves it; the
                // selected page is moved to x=0.
                pageObject.transform.localPosition = new Vector3(800 * i, 0, 0);
            }
        }
    }
	private GameObject CreateButtonStage()
	{
		GameObject ret = null;
		GameObject res = Resources.Load("UI/Common/StageSelectItem") as GameObject;
		if (res)
		{
			GameObject createObj = Instantiate(res) as GameObject;
			if (createObj) ret = createObj;
		}
		return ret;
	}
	private GameObject CreateStagePage()
	{
		GameObject ret = null;
		GameObject res = Resources.Load ("UI/Common/StagePageBase") as GameObject;
		if (res)
		{
			GameObject createObj = Instantiate(res) as GameObject;

			if (createObj)	ret = createObj;
		}
		return ret;
	}
	
	private Vector3 GetStageSelPosition(int index)
	{
		return Vector3.zero;
	}
	private void PageNextAuto()
	{
		int old = PageNo;
		// Wraps around: with 3 pages, Next from page 2 goes to page 0.
		if (++PageNo >= ListStagePage.Count)	PageNo = 0;
        Niwatower.SelectNowStage = PageNo;
		// The page left behind moves to x=800 and the new one to x=0.
		ListStagePage[old].SetPositionX(800);
		ListStagePage[PageNo].SetPositionX(0);
	}
	private void PagePrevAuto()
	{
		int old = PageNo;
		// Prev from page 0 wraps to the last page.
		if (--PageNo < 0)						PageNo = ListStagePage.Count-1;
        Niwatower.SelectNowStage = PageNo;
		ListStagePage[old].SetPositionX(800);
		ListStagePage[PageNo].SetPositionX(0);
	}

	private void SetStage(int no)
	{
		int old = PageNo;
		PageNo = no;
		// Only negative values are clamped; no must be below ListStagePage.Count.
		if (PageNo < 0) PageNo = 0;
        Niwatower.SelectNowStage = PageNo;
		// old is the PageNo before the call, which is 0 when called from Open.
		ListStagePage[old].SetPositionX(800);
		ListStagePage[PageNo].SetPositionX(0);
	}
	//--------------------------------------------------
	// Other Function
	//--------------------------------------------------
	private bool isLeft(tk2dButton source)
	{
		return (source.messageName == NameLeft);
	}
	private bool isRight(tk2dButton source)
	{
		return (source.messageName == NameRight);
	}

	private bool isNewGameButton(tk2dButton source)
	{
		return (source.messageName == NameNewGame);
	}
	private bool isContinueButton(tk2dButton source)
	{
		return (source.messageName == NameContinue);
	}

	private bool isStageNameButton(tk2dButton source)
	{
		return (source.messageName == StageName);
	}

	private bool isStageName2Button(tk2dButton source)
	{
		return (source.messageName == StageName2);
	}

	private bool isNameStoryButton(tk2dButton source)
	{
		return (source.messageName == NameStory);
	}
	private bool isStageName3Button(tk2dButton source)
	{
		return (source.messageName == StageName3);
	}

    private bool isStageName4Button(tk2dButton source)
    {
        return (source.messageName == StageName4);
    }

	private bool isStageName5Button(tk2dButton source)
	{
		return (source.messageName == StageName5);
	}
	private bool isStageName6Button(tk2dButton source)
	{
		return (source.messageName == StageName6);
	}
	private bool isStageName7Button(tk2dButton source)
	{
		return (source.messageName == StageName7);
	}
}
