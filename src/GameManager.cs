/*
 * Drives the game's screen sequence as a flow state machine. Each frame, Update dispatches on
 * mFlow to a Proc method. Most Proc methods poll UIManager and, once their window has closed,
 * request the next flow through SetNextFlow then FlowToNext. ExecutionFlow then runs the matching
 * Initialize method, but only when the flow actually changes. From Start the path is WebMenu,
 * Logo, StageSelect, then Story or GameInit, then GamePlay, and the result flows lead back to
 * GamePlay or GameInit. Result initializers credit dropped gold and crystals and save user and
 * stage data. The static pause flags are read elsewhere through isGameStop.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    #region private

    /// <summary>
    /// Set by the first Awake; a later GameManager destroys only its own component, not its
    /// GameObject.
    /// </summary>
    private static GameManager mInstance = null;

    private const float ResultTimeMax = 6.0f;
    private const float GameOverTimeMax = 6.0f;

    /// <summary>
    /// Missing also means no flow is pending, and neither ExecutionFlow nor UpdateFlow has a case
    /// for it, so entering Missing does nothing each frame.
    /// </summary>
    public enum GameFlow
    {
        Missing,
        Logo,
        Title,
        TitleMenu,

        WebMenu,
        StageSelect,
        GameInit,
        GamePlay,
        AreaResult,
        StageResult,
        GameOver,
        Conguratulation,
        Story,
    }

    /// <summary>
    /// ExecutionFlow updates this only after the new flow's initializer has run.
    /// </summary>
    public GameFlow mFlow = GameFlow.Missing;
    /// <summary>
    /// Consumed by FlowToNext, which sets it back to Missing.
    /// </summary>
    private GameFlow mNextFlow = GameFlow.Missing;

    /// <summary>
    /// Reset to 0 by FlowToNext on every transition.
    /// </summary>
    public int mStep = 0;

    /// <summary>
    /// Found by name in Start; changeGameStop parents the time-stop label to it, so changeGameStop
    /// must run after Start.
    /// </summary>
    public static GameObject CenterCenter;
    /// <summary>
    /// True while time is stopped.
    /// </summary>
    private static bool is_gameTime = false;

    /// <summary>
    /// Cached from StageManager on the first area result, then kept.
    /// </summary>
    private AreaInfo mManPowerClass = null;
    /// <summary>
    /// Cached on the first areaInit and Reset on every areaInit.
    /// </summary>
    private DropData mDropClass = null;
    /// <summary>
    /// Assigned in ProcGameInit; InitializeCongratulation reads it, so a stage must pass through
    /// GameInit before its congratulations.
    /// </summary>
    private StageSetting mSetting;

    /// <summary>
    /// Raised by ProcGameInit so that the first GamePlay frame sets the area and loads the castles.
    /// </summary>
    private bool firstUpdate = false;
    public static bool TutoStop = false;

    /// <summary>
    /// Only ever set to true in this class, by areaInit and setNoCreate.
    /// </summary>
    private bool noCreate = false;

    /// <summary>
    /// Seconds left during which ProcGamePlay re-sorts draw priority every frame.
    /// </summary>
    float firstPriority = 0.0f;

    #endregion

    #region public

    //シングルトン化
    public static GameManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    //チュートリアルストップ
    public static bool isTutoStop()
    {
        return TutoStop;
    }

    //ゲームが止まっているか
    public static bool isGameStop()
    {
        // Either flag stops the game, so clearing time stop does not resume play while TutoStop is
        // set.
        if (is_gameTime || TutoStop)
        {
            return true;
        }
        return false;
    }

    //ゲームが止まっているか(時間関連のみ)
    public static bool isGameTime()
    {
        return is_gameTime;
    }

    //クリアかゲームオーバーか判別
    public static bool isGameResult()
    {
        // Reads the singleton, so an Awake must have run; both clear flows count as results, along
        // with GameOver and Conguratulation.
        if (Instance.GetFlow() == GameFlow.StageResult
            || Instance.GetFlow() == GameFlow.AreaResult
            || Instance.GetFlow() == GameFlow.GameOver
            || Instance.GetFlow() == GameFlow.Conguratulation)
        {
            return true;
        }

        return false;
    }


    //時間停止ON、OFF
    public static void setGameStop(bool flag)
    {
        // Sets only the flag; unlike changeGameStop, it neither creates nor removes the time-stop
        // label.
        is_gameTime = flag;
    }

    public static void changeGameStop()
    {
        if (is_gameTime)
        {
            is_gameTime = false;
            //タイムストップ文字削除
            GameObject deleteObj = GameObject.Find("TimeStr(Clone)");
            Destroy(deleteObj);
        }
        else
        {
            is_gameTime = true;
            //タイムストップ文字生成
            GameObject time = (GameObject)Resources.Load("UI/TimeStr");
            GameObject timeObj = (GameObject)Instantiate(time);
            timeObj.transform.parent = CenterCenter.transform;
            // The label sits at the centre of CenterCenter, with Niwatower.PRI_EFFECT as its
            // depth.
            timeObj.transform.localPosition = new Vector3(0, 0, Niwatower.PRI_EFFECT);
        }
    }

    #endregion

    #region private

    //インスタンスセット
    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        else
        {
            // Destroy(this) removes only this component, so just one GameManager stays active.
            Destroy(this);
        }
    }

    // Use this for initialization
    //---------------------
    //  スタート
    //---------------------
    void Start()
    {
        //BGM再生テスト
        Library.BgmPlay("bgm_Menu");

        // WebMenu is entered before user data is loaded and before CenterCenter is looked up, so
        // InitializeWebMenu runs ahead of both.
        SetNextFlow(GameFlow.WebMenu);
        FlowToNext();

        UserData.Instance.LoadFrom(SaveBase.SaveLocation.SaveData);

        CenterCenter = GameObject.Find("CenterCenter");
    }

    //--------------------------
    //  アップデート
    //--------------------------
    void Update()
    {
        UpdateFlow();
    }

    //---------------------------
    //  フロー更新
    //---------------------------
    private void UpdateFlow()
    {
        // Missing, Title and TitleMenu have no case here and do nothing until a caller changes the
        // flow.
        switch (GetFlow())
        {
            //ロゴ
            case GameFlow.Logo:
                ProcLogo();
                break;

            //Webメニュー
            case GameFlow.WebMenu:
                ProcWebMenu();
                break;

            //ステージ選択
            case GameFlow.StageSelect:
                ProcStageSelect();
                break;

            case GameFlow.GameInit:
                ProcGameInit();
                break;

            //ゲームプレイ
            case GameFlow.GamePlay:
                ProcGamePlay();
                break;

            //ゲームオーバー
            case GameFlow.GameOver:
                ProcGameOver();
                break;

            //ステージクリア
            case GameFlow.StageResult:
                ProcStageResult();
                break;
            //エリアクリア
            case GameFlow.AreaResult:
                ProcAreaResult();
                break;

            case GameFlow.Conguratulation:
                ProcConguratulation();
                break;

            case GameFlow.Story:
                ProcStory();
                break;
        }
    }

    //--------------------------
    //  フロー設定して即次へ
    //--------------------------
    public void SetNextFlowAndPlay(GameFlow flow)
    {
        SetNextFlow(flow);
        FlowToNext();
    }

    //-----------------------
    //  次のフローをセット
    //-----------------------
    public void SetNextFlow(GameFlow flow)
    {
        mNextFlow = flow;
    }

    //-----------------------
    //  現在のフローを取得
    //-----------------------
    public GameFlow GetFlow()
    {
        return mFlow;
    }

    //-----------------------
    //  フローを変える
    //-----------------------
    public void FlowToNext()
    {
        // Calling this with nothing queued switches to Missing, because mNextFlow is Missing after
        // every transition.
        mStep = 0;
        ExecutionFlow(mNextFlow);


        mNextFlow = GameFlow.Missing;

    }

    //-----------------------
    //  フローの実行
    //-----------------------
    protected virtual void ExecutionFlow(GameFlow flow)
    {
        // Requesting the current flow skips its initializer and leaves mFlow unchanged. Because
        // mFlow changes only after the initializer, GetFlow inside an Initialize method still
        // returns the previous flow.
        if (mFlow != flow)
        {
            switch (flow)
            {
                case GameFlow.Logo:
                    InitializeLogo();
                    break;

                case GameFlow.WebMenu:
                    InitializeWebMenu();
                    break;

                //ステージ選択初期化
                case GameFlow.StageSelect:
                    InitializeStageSelect();
                    break;

                case GameFlow.GameInit:
                    InitializeGameInit();
                    break;

                case GameFlow.GamePlay:
                    InitializeGamePlay();
                    break;

                case GameFlow.AreaResult:
                    InitializeAreaResult();
                    break;

                case GameFlow.StageResult:
                    InitializeStageResult();
                    break;

                case GameFlow.GameOver:
                    InitializeGameOver();
                    break;

                case GameFlow.Conguratulation:
                    InitializeCongratulation();
                    break;

                case GameFlow.Story:
                    InitializeStory();
                    break;
            }
            mFlow = flow;
        }
    }
    //ロゴ初期化
    private void InitializeLogo()
    {
        UIManager.Instance.CreateUILogo();
    }

    private void InitializeWebMenu()
    {
        UIManager.Instance.CreateUIWebMenu();
    }

    //ステージ選択初期化
    private void InitializeStageSelect()
    {
        UIManager.Instance.CreateUIStageSelect();
    }

    //ゲーム開始初期化
    private void InitializeGameInit()
    {

    }

    //ゲーム開始初期化
    private void InitializeGamePlay()
    {
        // Gives two seconds of per-frame draw-priority sorting, both at the start of play and
        // after each area result.
        firstPriority = 2.0f;
        charaStatics.objDrawPriority();
        Niwatower.ResetTextMidashi();
    }

    // ゲームオーバー初期化
    private void InitializeGameOver()
    {
        // Drops are credited before the menu opens and before the save, so the saved totals
        // include them.
        ResultManeyAdd();
        StageData.GameOverPluss();
        UIManager.Instance.CreateUIGameOverMenu();
        saveGame();
    }

    // ステージクリア初期化
    private void InitializeStageResult()
    {

    }

    // エリアクリア初期化
    private void InitializeAreaResult()
    {

        // Opens the result window, starts the area scroll and deletes characters, then credits
        // drops and advances the area index before saving. For example, clearing area 2 saves area
        // 3.
        UIManager.Instance.CreateUIResultArea();

        //エリア移動用のスクロールバー開始
        MapArea.Instance.BeginAreaScroll();

        charaStatics.DeleteCharacter(false);


        if (mManPowerClass == null)
        {
            mManPowerClass = StageManager.Instance.CurrentAreaInfo;
        }

        ResultManeyAdd();

        StageData.setNowArea(StageData.getNowArea() + 1);

        saveGame();
    }

    // コングラッチレーション初期化
    private void InitializeCongratulation()
    {
        int cristal = 0;

        int nowStage = Niwatower.SelectNowStage;

        // A first clear marks the stage cleared and uses the first-clear crystal reward; repeat
        // clears use the repeat reward.
        if (!UserData.Instance.get_ClearStage(nowStage))
        {
            Niwatower.isNowFirstClear = true;
            UserData.Instance.set_ClearStage(nowStage);
            cristal = mSetting.get_clistalFirstGets(nowStage);
        }
        else
        {
            Niwatower.isNowFirstClear = false;
            cristal = mSetting.get_clistalNextGets(nowStage);
        }

        // Drops are credited first, so the "Now" crystal total recorded below includes dropped
        // crystals but not the clear reward. For example, 10 held, 2 dropped and a reward of 5
        // records 12 and ends at 17.
        ResultManeyAdd();
        Niwatower.Set_Result_ConglaCristal(cristal);
        Niwatower.Set_Result_ConglaCristal_Now(UserData.Cristal);

        UIManager.Instance.CreateUIConguratulation();

        //クリアの報酬クリスタルを与える
        if (cristal >= 1)
        {
            UserData.AddCristal(cristal);
        }


        if (!UserData.Instance.getnowStageCuto())
        {
            StageData.EnemyLvUp();
        }

        // The next run of the stage starts from area 0.
        StageData.nowArea = 0;

        saveGame();
    }

    // ストーリー初期化
    private void InitializeStory()
    {
        UIManager.Instance.CreateUIStory();
    }

    //リザルトのお金更新
    private void ResultManeyAdd()
    {
        // Records the current crystal and gold totals, then each dropped amount, and only then
        // credits the drops. For example, with 100 money and 30 dropped gold, Now is 100, Gold is
        // 30 and money becomes 130.
        Niwatower.Set_Result_Cristal_Now(UserData.Cristal);

        Niwatower.Set_Result_Gold_Now(StageData.getMoney());


        int getMoney = StageManager.Instance.dropDataBase.getGold();

        Niwatower.Set_Result_Gold(getMoney);

        StageData.AddMoney(getMoney);

        int getCristal = StageManager.Instance.dropDataBase.getCristal();

        Niwatower.Set_Result_Cristal(getCristal);

        UserData.AddCristal(getCristal);
    }

    private void areaInit()
    {
        // This overload always plays the area BGM.
        areaInit(false);
    }
    //エリア切り替え時の処理
    private void areaInit(bool noBgm)
    {
        // Resets all per-area state: drops, manpower, character count, unit cap, characters, enemy
        // route, bonus timer and leftover items. It then rebuilds the stage cache and re-sorts
        // draw order. The final area plays bgm_warFinal and other areas play bgm_warNormal, while
        // noBgm keeps the current music.
        if (mDropClass == null)
        {
            mDropClass = StageManager.Instance.dropDataBase;
        }
        mDropClass.Reset();

        StageManager.Instance.initManpower();

        //キャラ数初期化
        charaStatics.InitCharacterNum();

        StageManager.Instance.updateUnitMax();

        if (!noBgm)
        {
            if (MapArea.Instance.isEndArea())
            {
                //BGM再生テスト
                Library.BgmPlay("bgm_warFinal");
            }
            else
            {
                //BGM再生テスト
                Library.BgmPlay("bgm_warNormal");
            }
        }
        //キャラクター削除
        charaStatics.DeleteCharacter(true);

        //ルート削除
        Niwatower.EnemyRoute = null;

        //ボーナスタイマー初期化
        charaStatics.InitBounus();

        //カウンターアイテムなども全削除
        charaStatics.ALLDelete();

        StageCasher.Instance.Rebuild();

        charaStatics.objDrawPriority();
    

        noCreate = true;

        //バトル終了フラグ解除
        Niwatower.Set_BattleEnd(false);
    }

    //ロゴ中
    private void ProcLogo()
    {
        if (!UIManager.Instance.isOpen(typeof(UILogo)))
        {
            GameManager.Instance.SetNextFlow(GameFlow.StageSelect);
            GameManager.Instance.FlowToNext();
        }
    }

    //Webメニュー中
    private void ProcWebMenu()
    {
        // Leaving the web menu goes to the logo, and the logo then goes to stage select.
        if (!UIManager.Instance.isOpen(typeof(UIWebMenu)))
        {
            GameManager.Instance.SetNextFlow(GameFlow.Logo);
            GameManager.Instance.FlowToNext();
        }
    }

    //ステージ選択中
    private void ProcStageSelect()
    {
        // Play starts only once the stage select, shop and story windows are all closed.
        if (!UIManager.Instance.isOpen(typeof(UIStageSelect))
            && !UIManager.Instance.isOpen(typeof(UIShop))
            && !UIManager.Instance.isOpen(typeof(UIStory)))
        {
            Vector3 pos = new Vector3(0, 0, 0);
            charaStatics.createEffect("FeedOut", pos, true);
            //ストーリーへ行く場合
            if (StageData.getNowArea() == 0 && UserData.Instance.getnowStageCuto())
            {
                GameManager.Instance.SetNextFlow(GameFlow.Story);
            }
            else
            {
                GameManager.Instance.SetNextFlow(GameFlow.GameInit);
            }
            GameManager.Instance.FlowToNext();
        }
    }

    /// <summary>
    /// Runs for a single frame, because it switches to GamePlay itself.
    /// </summary>
    private void ProcGameInit()
    {
        // マップ情報読み込み
        MapGrid.Instance.LoadMap(UserData.Instance.getnowStageNumber());

        mSetting = StageManager.Instance.Setting;

        mSetting.mStageNo = UserData.Instance.getnowStageNumber();
        mSetting.mStageName = mSetting.get_stageNames(UserData.Instance.getnowStage());

        // エリアシステム初期化
        StageManager.Instance.StageBegin();



        // Switching here runs InitializeGamePlay in the same frame, before the manpower reset and
        // areaInit below.
        GameManager.Instance.SetNextFlow(GameFlow.GamePlay);
        GameManager.Instance.FlowToNext();

        // 各種初期化

        StageManager.Instance.initManpower();

        StageManager.Instance.updateUnitMax();

        firstUpdate = true;

        areaInit(false);

        //エリアスタートをセットする
        StageScroller.Instance.GotoScrollEnd();
        // Jumps the scroller to its end, then starts the first scroll.
        StageScroller.Instance.ScrollFirst();
    }

    //ゲームプレイ中
    private void ProcGamePlay()
    {
        // With the >= test, a countdown that lands exactly on 0 gets one more sort.
        if (firstPriority >= 0.0f)
        {
            firstPriority -= Time.deltaTime;
            charaStatics.objDrawPriority();
        }

        // The first frame sets the area and loads castles even while the game is stopped; later
        // frames advance bonus time only while it is running.
        if (firstUpdate)
        {
            MapArea.Instance.SetArea((uint)StageData.getNowArea());

            //プレイヤー側と敵側の建物読み込み
            charaStatics.ChangeLoadCharaCastle();

            firstUpdate = false;

            charaStatics.objDrawPriority();
        }
        else
        {
            if (!isGameStop())
            {
                charaStatics.AddBounusTimer();

                // Opens the character-create tutorial once, on the first running frame without the
                // character select window; the flag stops it reopening.
                if (!UIManager.Instance.isOpen(typeof(UICharacterSelect))
                    && !Niwatower.tutoClass.CharaCreateUi_Tuto)
                {
                    UIManager.Instance.CreateUI_Tutowindow("Tuto_CharaCreate");
                    Niwatower.tutoClass.CharaCreateUi_Tuto = true;
                }
            }
        }
    }

    //ゲームオーバー中
    private void ProcGameOver()
    {

        bool isYesNoOpen = UIManager.Instance.isOpen(typeof(UIYesNo));

        // Retries automatically once the game over menu, yes/no dialog and upgrade window are all
        // closed.
        if (!UIManager.Instance.isOpen(typeof(UIGameOverMenu))
            && !isYesNoOpen
            && !UIManager.Instance.isOpen(typeof(UIUpgrade)))
        {
            RetryGame();
        }
    }

    //　ゲームリトライ
    public void RetryGame()
    {
        // Queues GameInit, so ProcGameInit rebuilds the stage next frame and runs areaInit again;
        // the save here records the state after this areaInit.
        UIManager.Instance.CloseUIAll(true);
        GameManager.Instance.SetNextFlow(GameFlow.GameInit);
        GameManager.Instance.FlowToNext();

        charaStatics.DeleteCharacter(true);


        areaInit();
        Vector3 pos = new Vector3(0, 0, 0);
        charaStatics.createEffect("FeedOut", pos, true);

        saveGame();
    }

    //　ステージ選択に戻る
    public void BackStageSelect()
    {
        // Clears the map, UI, characters, buildings, scrollers and stage data, then enters
        // StageSelect, which creates the stage select UI if the flow was different.
        MapGrid.Instance.NewMap();
        UIManager.Instance.CloseUIAll(true);
        charaStatics.DeleteCharacter(true);


        StageScroller.Instance.Init();

        charaStatics.ALLBuildDelete();
        //エリア移動用のスクロールバーストップ
        MapArea.Instance.EndAreaScroll();


        MapArea.Instance.Init();
        StageData.InitStageData();
        // The coroutine reinitialises the area a second later and requests StageSelect again,
        // unless a stage was picked meanwhile and the flow has moved on.
        StartCoroutine(BackStageSelect2());
        SetNextFlowAndPlay(GameFlow.StageSelect);
    }
    IEnumerator BackStageSelect2()
    {
        yield return new WaitForSeconds(1.0f);
        // Runs only if still at stage select. It re-runs areaInit without touching the music, and
        // the repeated StageSelect request only resets mStep, because ExecutionFlow ignores the
        // current flow.
        if (mFlow != GameFlow.StageSelect) yield break;
        areaInit(true);
        SetNextFlow(GameFlow.StageSelect);
        GameManager.Instance.FlowToNext();
    }
    //　ステージクリア中
    private void ProcStageResult()
    {
        // Runs once: it closes the UI, resets the scroller and moves straight to Conguratulation.
        UIManager.Instance.CloseUIAll(true);

        StageScroller.Instance.Init();

        GameManager.Instance.SetNextFlow(GameFlow.Conguratulation);
        GameManager.Instance.FlowToNext();
    }

    //　コングラッチレーション中
    private void ProcConguratulation()
    {
        bool isYesNoOpen = UIManager.Instance.isOpen(typeof(UIYesNo));

        // Restarts the stage from GameInit at area 0; setNowArea runs after the switch but before
        // ProcGameInit on the next frame.
        if (!UIManager.Instance.isOpen(typeof(UIConguratulation))
            && !isYesNoOpen)
        {
            GameManager.Instance.SetNextFlow(GameFlow.GameInit);
            GameManager.Instance.FlowToNext();

            charaStatics.DeleteCharacter(true);

            StageData.setNowArea(0);
        }
    }

    //　ストーリー時の動き
    private void ProcStory()
    {
        if (!UIManager.Instance.isOpen(typeof(UIStory)))
        {
            GameManager.Instance.SetNextFlow(GameFlow.GameInit);
            GameManager.Instance.FlowToNext();
        }
    }

    //　エリアクリア中の処理
    private void ProcAreaResult()
    {
        //エリア移動するかどうか
        bool isNext = false;

        bool isAreaResultOpen = UIManager.Instance.isOpen(typeof(UIAreaResult));
        bool isUpgradeOpen = UIManager.Instance.isOpen(typeof(UIUpgrade));
        bool isShopOpen = UIManager.Instance.isOpen(typeof(UIShop));
        bool isYesNoOpen = UIManager.Instance.isOpen(typeof(UIYesNo));

        // Moves on only when the result, upgrade, shop and yes/no windows are all closed.
        if (!isAreaResultOpen
            && !isUpgradeOpen
            && !isShopOpen
            && !isYesNoOpen)
        {
            isNext = true;
        }

        //エリア移動、エリアの更新処理
        if (isNext)
        {
            // InitializeGamePlay restarts the two-second sort, but firstUpdate stays false, so
            // ProcGamePlay does not call SetArea; the save below runs before areaInit.
            GameManager.Instance.SetNextFlow(GameFlow.GamePlay);
            GameManager.Instance.FlowToNext();

            //エリア移動用のスクロールバーストップ
            MapArea.Instance.EndAreaScroll();


            UIManager.Instance.CloseUIAll();
            AreaDirecter.goNextFlag = true;


            saveGame();

            areaInit();
        }
    }

    //ゲームをプレイしているか
    public bool isPlayGame()
    {
        // Requires the GamePlay flow with the UICreateSlideUnder window open, while isInGame
        // checks the flow alone.
        return (GetFlow() == GameFlow.GamePlay) &&
            UIManager.Instance.isOpen(typeof(UICreateSlideUnder));
    }

    //Gameのムーブ中か
    public bool isInGame()
    {
        return (GetFlow() == GameFlow.GamePlay);
    }

    //リザルト表示中か
    public bool isPlayAreaResult()
    {
        return (GetFlow() == GameFlow.AreaResult);
    }

    //セーブする
    private void saveGame()
    {
        // Saves user data, then the selected stage's data, with a log warning before, between and
        // after.
        Library.LogWarning("saveGame");
        UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
        Library.LogWarning("saveGame2");
        StageData.Instance.SaveStage(Niwatower.SelectNowStage);
        Library.LogWarning("saveGame3");
    }

    public bool getNoCreate()
    {
        return noCreate;
    }
    public void setNoCreate()
    {
        noCreate = true;
    }

    #endregion

}
