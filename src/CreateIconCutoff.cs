/*
 * Drives one character-creation icon. Start finds the character type from the button object's name
 * and looks up its index in the stage settings. Each frame, the cooldown progress is written to
 * the cutoff child. The button is grayed out and disabled unless manpower, the cooldown and the
 * unit cap all allow a creation.
 */
using UnityEngine;

public class CreateIconCutoff : MonoBehaviour {

    private tk2dSprite mMySprite;
    private tk2dButton mMyButton;
    cutoff mCutOff;
    DelayTimer mDelayTimer;

    public charaBase.NiwatoriType mMyType;
    public int mMyCost;
    public int mMyIndex;

    AreaInfo mAreaInfo; 

	// Use this for initialization
    void Start()
    {
        mMySprite = GetComponent<tk2dSprite>();
        mMyButton = GetComponent<tk2dButton>();
        mCutOff = GetComponentInChildren<cutoff>();
        mDelayTimer = StageManager.Instance.Delay;
        mAreaInfo = StageManager.Instance.CurrentAreaInfo;

        tk2dButton btn = GetComponent<tk2dButton>();
        if( btn )
        {
            // Enum.Parse throws if the button's name is not a member of NiwatoriType.
            mMyType = (charaBase.NiwatoriType)System.Enum.Parse(typeof(charaBase.NiwatoriType), btn.name);
        	mMyIndex = StageManager.Instance.Setting.GetNiwatoriTypeIndex( mMyType );
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        // A ready slot shows 100. A progress rate of 0.4 shows 40, and negative rates are clamped
        // to 0.
        float currentRatio = 100f;
        if (!mDelayTimer.isReady(mMyIndex))
        {
            currentRatio = mDelayTimer.GetProgressRate(mMyIndex) * 100f;
            if (currentRatio < 0)
            {
                currentRatio = 0;
            }
        }

        if (mCutOff)
        {
            mCutOff.currentvalue = currentRatio;
        }

        if (!isCreateState())
        {
            mMySprite.color = Color.gray;
            mMyButton.enabled = false;
        }
        else
        {
            mMySprite.color = Color.white;
            mMyButton.enabled = true;
        }
    }

    private bool isCreateState()
    {
        bool ret = false;

        // The && short-circuits, so the cooldown and unit-cap checks run only after
        // TryUseManpower(mMyCost) returns true.
        if (mAreaInfo.TryUseManpower(mMyCost) &&
            mDelayTimer.isReady(mMyIndex) &&
            isValidCreation())
        {
            ret = true;
        }

        return ret;
    }

    private bool isValidCreation()
    {
        // The comparison is strict, so once the character count reaches UnitMax, creation is
        // disabled.
        return charaStatics.getCharacterNum() < StageManager.Instance.UnitMax;
    }
}
