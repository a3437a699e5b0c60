/*
 * Stores per-language text entries and a scene singleton that picks the display language from the
 * device. Localize registers the first instance in Awake and sets LanguageSetting in Start.
 * LocalizeText.GetText() without an argument reads Localize.Instance, so it needs a Localize that
 * has already awoken.
 */
using UnityEngine;

[System.Serializable]
public class LocalizeText
{
	public int SerialID;
	public string UniqueID;
	public string[] TextContainer;
	
	public bool NoLocalize = false;
	
	public LocalizeText()
	{
		// There is one slot per language, and Num is the slot count, so a new Language must be
		// added before Num.
		TextContainer = new string[(int)Localize.Language.Num];
		TextContainer[(int)Localize.Language.Japanese] = "Japanese";
		TextContainer[(int)Localize.Language.English] = "English";
	}
	
	public string GetText()
	{
		Localize.Language setting;
		// NoLocalize entries ignore the setting and return the Japanese slot.
		if(NoLocalize)
		{
			setting = Localize.Language.Japanese;
		}else
		{
			setting = Localize.Instance.LanguageSetting;
		}
		
		return GetText (setting);
	}
	
	public string GetText(Localize.Language setting)
	{
		string res = string.Empty;
		// Passing Num yields an empty string instead of reading past the array.
		if(setting < Localize.Language.Num)
		{
			res = TextContainer[(int)setting];
		}
		
		return res;
	}
}

public class Localize : MonoBehaviour
{
	public enum Language{
		Japanese,
		English,
		Num,
	}
	public const Language DefaultLanguage = Language.Japanese;
	
	static Localize mInstance;
	
	public Language LanguageSetting;
	
	public LocalizeText[] Containers;
	
	public static Localize Instance { get { return mInstance; }}
	
	void Awake()
	{
		if ( mInstance == null ) 
		{
			mInstance = this;
		}else{
			// Only the component is destroyed, so a duplicate leaves its GameObject in place.
			Destroy(this);
		}
	}
	
	void Start()
	{
		ReadDeviceLanguage();
	}
	
	public void ReadDeviceLanguage()
	{
		Language id = Language.Japanese;
		SystemLanguage l_setting = Application.systemLanguage;

		// Japanese devices get Japanese; every other system language falls back to English.
		switch(l_setting)
		{
		case SystemLanguage.Japanese:
			{
				id = Language.Japanese;
			}break;
		default:
			{
				id = Language.English;
			}break;
		}
		
		LanguageSetting = id;
	}
}
