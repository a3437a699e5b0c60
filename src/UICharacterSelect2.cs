/*
 * Runs the pre-stage unit selection screen: a grid of unlocked unit types, a fixed number of empty
 * selection slots, a shared description panel and a guide line. Open creates all of these and
 * pauses the game, and OpenAfter runs Move once. Move counts the slots that still lack valid data
 * and shows the Start button only when none are left. It also refreshes the guide text and turns
 * the drag filter on or off. Pressing Start calls Close, which copies each slot's unit type into
 * the stage setting's mListUseNiwatori, resumes the game and calls UIManager.Setup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using static charaBase;

public class UICharacterSelect2 : AGUI {

    const string StartButtonName = "Start";
    const string MarketButton = "Market";

    public GameObject LowerLeftAnchor;
    public GameObject SeletectBlock;
    public GameObject UnitBlock;
    public GameObject DescBlock;
    public GameObject StartButton;

    public GameObject Filter;
    public tk2dTextMesh TextGuid;

    List<SelectUnitButton> mListUnit;
    List<SelectUnitSelected> mListSelected;

    SelectUnitDesc mUnitDesc;

    StageSetting mSetting;
    CharacterDescription mCharaDesc;

    /// <summary>
    /// Number of slots still lacking valid data as of the last Move; the guide text shows it.
    /// </summary>
    int UnitRestCount = 0;
    /// <summary>
    /// Follows the Start button's active state, but is only written while StartButton is assigned;
    /// UpdateGuidText chooses its wording from it.
    /// </summary>
    bool StartButtonEnable = false;

    protected override void Open()
	{
        mSetting = StageManager.Instance.Setting;
        mCharaDesc = StageManager.Instance.CharaDesc;

        mListUnit = new List<SelectUnitButton>(mSetting.mAllowUnitTypeNum);
        mListSelected = new List<SelectUnitSelected>((int)NiwatoriType.Num);

        mUnitDesc = CreateSelectDesc();
        if (mUnitDesc)
        {
            // The shared panel starts out describing L_Axe, and every grid button gets a reference
            // to it through LinkedDesc.
            mUnitDesc.Setup(NiwatoriType.L_Axe, true, 0);
        }

        // ユニットリストを作る
        for (int i = 0, listIndex = 0; i < (int)NiwatoriType.Num; ++i)
        {
            NiwatoriType type = (NiwatoriType)i;

            // アンロックされているユニットのみ表示
            if (UserData.Instance.isUnlockCharacter(type))
            {
                SelectUnitButton newButton = CreateSelectButton();
                if (newButton)
                {
                    newButton.LinkedDesc = mUnitDesc;
                    newButton.MyAnchor = LowerLeftAnchor;
                    newButton.transform.localPosition = GetButtonPosition(listIndex);
                }
                mListUnit.Add(newButton);

                ++listIndex;
            }
        }

        // 選択されたユニットボタン
        for (int i = 0; i < mSetting.mAllowUnitTypeNum; ++i)
        {
            SelectUnitSelected selectedButton = CreateSelectedButton();
            if (selectedButton)
            {
                // Each slot starts at NiwatoriType.Num, one past the last real type, and is
                // committed before it is positioned.
                selectedButton.Setup(NiwatoriType.Num);
                selectedButton.Commit();

                selectedButton.transform.localPosition = GetSelectedPosition(i);
                // Only slots whose prefab and component were found are added, so UnitRestCount can
                // end up below mAllowUnitTypeNum.
                mListSelected.Add(selectedButton);
            }
        }

        UnitRestCount = mListSelected.Count;

        SetEnableDesc(true);

        GameManager.setGameStop(true);

        base.Open();
    }

    protected override void OpenAfter()
    {
        // Running Move here sets up the Start button, guide text and filter from the fresh slots
        // right after opening.
        Move();

        base.OpenAfter();
    }

    public override void Close()
    {
        // The game resumes before the check below, even when the panel then stays open.
        GameManager.setGameStop(false);

        // 1匹以上いなかったら閉じれない
        if (mListSelected.Count >= 1)
        {
            // The count checked above is of slot objects created in Open, filled or not.
            setUpCharacter();

            base.Close();
        }
    }

    void setUpCharacter() {

        List<NiwatoriType> useTypeList = new List<NiwatoriType>(mListSelected.Count);
        foreach (SelectUnitSelected controller in mListSelected)
        {
            useTypeList.Add(controller.UnitType);
        }

        // Holds one entry per slot, in slot order.
        mSetting.mListUseNiwatori = useTypeList;

        GameManager.setGameStop(false);

        UIManager.Instance.Setup();
    }

    protected override void Move()
    {
        int restCount = 0;
        bool startBtnEnable = true;

        // ユニットカウント処理
        foreach (SelectUnitSelected controller in mListSelected)
        {
            // Each slot without valid data adds one to the remaining count and keeps Start hidden;
            // for example, three slots with one filled give restCount 2.
            if ( ! controller.ValidData())
            {
                ++restCount;
                startBtnEnable = false;
            }
        }

        // スタートボタンの切り替え
        SetEnableStartButton(startBtnEnable);

        UnitRestCount = restCount;

        UpdateGuidText();

        // The filter is visible only while the static SelectUnitButton.AnyDrag reports a drag in
        // progress.
        SetEnableFilter(SelectUnitButton.AnyDrag);

        base.Move();
    }

    protected override void OnPushButton(tk2dButton source)
    {
        if (isStartButton(source))
        {
            Close();
        }
        else if(isMarketButton(source))
        {
            UIManager.Instance.CreateUICrystalShop();
        }
        else
        {
            // Any other button must carry a NiwatoriType member name in messageName, or Enum.Parse
            // throws.
            NiwatoriType type = (NiwatoriType)Enum.Parse(typeof(NiwatoriType), source.messageName);

            if (type < NiwatoriType.Num)
            {
            }
        }
    }

    Vector3 GetButtonPosition(int index)
    {
        // Six columns 50 apart, with rows 50 apart starting 16 below the block origin; index 7
        // gives (50,-66,0).
        return new Vector3((index % 6) * 50, (index / 6) * -50-16, 0.0f);
    }

    Vector3 GetSelectedPosition(int index)
    {
        // Slots stack at x -410 starting from y 120, 70 apart, at z -1; index 2 gives
        // (-410,-20,-1).
        return new Vector3(-410, 120 - (index * 70), -1.0f);
    }

    bool isStartButton(tk2dButton source)
    {
        return source.messageName == StartButtonName;
    }

    public bool isSelected(NiwatoriType type)
    {
        // Linear scan over the slots, returning on the first slot whose UnitType matches.
        foreach (SelectUnitSelected controller in mListSelected)
        {
            if(controller.UnitType == type)
            {
                return true;
            }
        }

        return false;
    }

    void SetEnableStartButton(bool v)
    {
        if (StartButton)
        {
            StartButtonEnable = v;
            StartButton.SetActiveRecursively(v);
        }
    }

    void SetEnableDesc(bool v)
    {
        if (DescBlock)
        {
            DescBlock.SetActiveRecursively(v);
        }
    }

    void SetEnableFilter(bool v)
    {
        if (Filter)
        {
            Filter.SetActiveRecursively(v);
        }
    }

    SelectUnitSelected CreateSelectedButton()
    {
        SelectUnitSelected controller = null;

        GameObject res = (GameObject)Resources.Load("UI/Common/Selected");
        if (res)
        {
            GameObject obj = (GameObject)Instantiate(res);
            if (obj)
            {
                // Assigning transform.parent keeps the world scale and changes localScale, so the
                // scale is reset to one under the block. Returns null when the prefab or the
                // component is missing.
                obj.transform.parent = SeletectBlock.transform;
                obj.transform.localScale = Vector3.one;
                controller = obj.GetComponent<SelectUnitSelected>();
            }
        }

        return controller;
    }

    SelectUnitButton CreateSelectButton()
    {
        SelectUnitButton controller = null;

        GameObject res = (GameObject)Resources.Load("UI/Common/SelectCharacter");
        if (res)
        {
            GameObject obj = (GameObject)Instantiate(res);
            if (obj)
            {
                obj.transform.parent = UnitBlock.transform;
                obj.transform.localScale = Vector3.one;
                controller = obj.GetComponent<SelectUnitButton>();
            }
        }

        return controller;
    }

    SelectUnitDesc CreateSelectDesc()
    {
        SelectUnitDesc controller = null;

        GameObject res = (GameObject)Resources.Load("UI/Common/DescItem");
        if (res)
        {
            GameObject obj = (GameObject)Instantiate(res);
            if (obj)
            {
                obj.transform.parent = DescBlock.transform;
                obj.transform.localPosition = Vector3.zero;
                controller = obj.GetComponent<SelectUnitDesc>();
            }
        }

        return controller;
    }

    bool isMarketButton(tk2dButton btn)
    {
        return btn.messageName == MarketButton;
    }

    void UpdateGuidText()
    {
        if(TextGuid)
        {
            string txt = "No Data";

            // Every branch assigns txt, so the initial value is never shown. While a drag is in
            // progress, the drag-to-assign hint takes priority. Otherwise the line says Start
            // begins the game once every slot is valid, or asks for more units with UnitRestCount
            // appended; with 2 slots left it ends in 2.
            if (StartButtonEnable)
            {
                if(SelectUnitButton.AnyDrag)
                {
                    txt = "ドラッグして出撃ユニットに設定";
                }
                else
                {
                    txt = "Startボタンでゲーム開始";
                }
            }
            else
            {
                if (SelectUnitButton.AnyDrag)
                {
                    txt = "ドラッグして出撃ユニットに設定";
                }
                else
                {
                    txt = "職業リストからユニットを選択してください　残り" + UnitRestCount;
                }
            }

            // Commit rebuilds the mesh only when the text has actually changed.
            if(TextGuid.text != txt)
            {
                TextGuid.text = txt;
                TextGuid.Commit();
            }
        }
    }
}
