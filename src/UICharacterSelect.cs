/*
 * Builds a grid of buttons for the unlocked unit types and pauses the game while the panel is
 * open. Pressing Start closes the panel and reinitialises the stage's manpower. The grid comes
 * from UserData's unlock checks in Open. Any other button's messageName is parsed into a unit
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using static charaBase;

public class UICharacterSelect : AGUI {

    const string StartButton = "Start";

    public CharacterDescription CurrentItem;

    public GameObject SlideBlock;
    public GameObject SelectBlock;
    public GameObject DescBlock;

    public DescriptionWindow[] DescItems;

    SelectUnitDesc mUnitDesc;

    List<SelectUnitButton> mListUnit;
    List<SelectUnitSelected> mListSelected;

    StageSetting mSetting;
    CharacterDescription mCharaDesc;

    protected override void Open()
	{
        mSetting = StageManager.Instance.Setting;
        mCharaDesc = StageManager.Instance.CharaDesc;

        // The capacity argument only presizes the list; it does not limit how many unlocked types
        // are added.
        mListUnit = new List<SelectUnitButton>(mSetting.mAllowUnitTypeNum);
        mListSelected = new List<SelectUnitSelected>((int)NiwatoriType.Num);

        // ユニットリストを作る
        for (int i = 0, listIndex = 0; i < (int)NiwatoriType.Num; ++i)
        {
            NiwatoriType type = (NiwatoriType)i;

            // アンロックされているユニットのみ表示
            if (UserData.Instance.isUnlockCharacter(type))
            {
                SelectUnitButton newButton = CreateUnitButton();
                if (newButton)
                {
                    newButton.Setup(null, type);
                    // listIndex counts only unlocked types, so locked types leave no gaps in the
                    // grid.
                    newButton.transform.localPosition = GetUnitPosition(listIndex);
                }
                mListUnit.Add(newButton);

                ++listIndex;
            }
        }

        GameManager.setGameStop(true);

        base.Open();
    }

    public override void Close()
    {
        // Manpower is reinitialised before the base close runs.
        StageManager.Instance.initManpower();

        base.Close();
    }

    protected override void OnPushButton(tk2dButton source)
    {
        if (isStartButton(source))
        {
            Close();
        }
        else
        {
            // messageName must be a NiwatoriType member name or Enum.Parse throws; the check below
            // filters out the Num sentinel.
            NiwatoriType type = (NiwatoriType)Enum.Parse(typeof(NiwatoriType), source.messageName);

            if (type < NiwatoriType.Num)
            {
                SwitchUnit(source);
                ListUpdate();
                DescUpdate();
            }
        }
    }

    void ListUpdate()
    {
    }

    void DescUpdate()
    {
    }

    SelectUnitButton CreateUnitButton()
    {
        SelectUnitButton controller = null;

        return controller;
    }

    Vector3 GetUnitPosition(int index)
    {
        // Four columns 80 apart, with rows going downward; index 5 gives (80,-80,0).
        return new Vector3((index % 4) * 80, (index / 4) * -80, 0.0f);
    }

    Vector3 GetSlidePosition(int index)
    {
        // A single column at x -410, stepping 85 down per index at z -1; index 2 gives
        // (-410,0,-1).
        return new Vector3(-410, 170 - (index * 85), -1.0f);
    }

    bool isStartButton(tk2dButton source)
    {
        return source.messageName == StartButton;
    }

    void SwitchUnit(tk2dButton button)
    {
    }

    bool isSelectUnitMax()
    {
        return false;
    }

}
