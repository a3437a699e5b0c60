/*
 * Provides a small debug editor for user data. While in edit mode, S saves the UserData instance
 * to the save-data location and L loads it from there, logging each, and the key help is shown as
 * the header text. mFlow stays at Top, so UpdateTop is the only state handled.
 */
using UnityEngine;

public class EditWorld : Editter
{
    public enum Flow
    {
        Top,
        Num,
    }

    private Flow mFlow;

    private string showtext;

    private KeyCode key_save = KeyCode.S;
    private KeyCode key_load = KeyCode.L;

    public EditWorld()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update() 
    {
        if (isEditMode())
        {
            switch (mFlow)
            {

            case Flow.Top:
                UpdateTop();
                break;
            }

            UpdateText();
        }
    }

    private void UpdateTop()
    {
        showtext = string.Concat(" TopMenu\n[", key_save, "]UserDataSave\n[", key_load, "]UserDataLoad");

        if (Input.GetKeyDown(key_save))
        {
            UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
            Library.LogTrade("ユーザーデータをセーブしました");
        }
        else if (Input.GetKeyDown(key_load))
        {
            UserData.Instance.LoadFrom(SaveBase.SaveLocation.SaveData);
            Library.LogTrade("ユーザーデータをロードしました");
        }
    }


    private void UpdateText()
    {

        // The header is only reassigned when the text changed; CommitText runs every frame.
        if (showtext != midashiText)
        {
            midashiText = showtext;
        }

        CommitText();
    }

    public override void callbackTouchEditter(float touchX, float touchY)
    {
        base.callbackTouchEditter(touchX ,touchY);
    }
}
