/*=========================================================
*	キャラクター情報
===========================================================*/

/*=========================================
 * ニワトリの詳細を格納する構造体
 *=========================================*/
[System.Serializable]
public class CharacterDescription
{
    /*=====================================
   	 * @brief: ニワトリのステータスに関する要素定義
   	 ======================================*/
    [System.Serializable]
	public class Description
	{
        public enum FormType
        {
            Balance = 0,    //バランス
            Offensive,      //攻撃的
            Defensive,      //防御的
            Special,        //特殊

            /// <summary>
            /// Count sentinel, used as the upper bound in GetFormName rather than as a real form.
            /// </summary>
            Num,
        }

		public string name;
		public string form;
        public FormType formtype;
		public string desc;
		public string upgrade;
		public charaBase.NiwatoriType type;
		public int cost;

		public int UnlockCost;
		
		public UnityEngine.GameObject DisplayObject;
		
		/// <summary>
		/// Placeholder values for an entry with no data. NiwatoriType.Num as type marks that no
		/// real chicken is bound, and cost starts at 10.
		/// </summary>
		public Description()
		{
			name = "？？？？？？？？";
			form = "？？？？";
			desc = "No data";
			upgrade = "No data";
			type = charaBase.NiwatoriType.Num;
			cost = 10;
		}

        /*=====================================
         * 指定したフォーム番号に対応する文字列を返す
         *=====================================*/
        public static string GetFormName(int index)
        {
            string name = "Nothing";

            // An index outside 0..Num-1 returns "Nothing". Otherwise it returns the enum name, so
            // 1 gives "Offensive".
            if (0 <= index && index < ((int)FormType.Num))
            {
                FormType type = (FormType)index;
                name = type.ToString();
            }

            return name;
        }

		public int Getcost()
		{
			return cost;
		}
		
		/// <summary>
		/// Per-instance flag. Without it a second call would pass already translated text back into
		/// Language.Get.
		/// </summary>
		bool _localized = false;
		
		/*=====================================
		* テキストのローカライズ化を一度だけ行う
		======================================*/
		public void ApplyLocalzation()
		{
			if(_localized == true)
			{
				return;
			}
			
			_localized = true;
			name = Language.Get(name);
			form = Language.Get(form);
			// Newline and bell characters at both ends are removed before lookup, so the key
			// matches the stored entry.
			desc = Language.Get(desc.Trim(new char[]{'\n', '\a'}));
			upgrade = Language.Get(upgrade.Trim(new char[]{'\n', '\a'}));
		}
	}
	
	public Description[] mDescList;
	
	/*=====================================
	*  コンストラクタ
	* @param なし
	* @return なし
	======================================*/
	public CharacterDescription()
	{
		// One slot per NiwatoriType. Both name arrays are read with the same index, so each needs
		// at least NiwatoriType.Num entries, and each lists 23 here.
		mDescList = new Description[(int)charaBase.NiwatoriType.Num];
		string[] charaNames = {"Sword", "Bow", "Lance", "Dagger", "Hummer", "Axe", "Bomb", "Gun", "Fire", "Ice", 
								"Wing", "Thunder", "Medic", "Ninja", "Samurai", "General", "Brimos", "Robo", 
								"Shield", "Poison", "Time", "Stick", "Hime"};
		string[] charaForm = {"Basic", "Deffense", "Deffense", "Assasin", "Broken", "Knock", "Highrange", "Anti Boss", "Attack", "Slow", "Blow", 
								"Highrange", "Support", "Quickly", "Powerful", "Support", "Powerful", "Maximun", "Shield", "Poison", "Time", "Stick", "Hime"};
		for(int i = 0; i < (int)charaBase.NiwatoriType.Num; ++i)
		{
			// Each slot gets a fresh Description with placeholder text before its name, desc and
			// type are overwritten from the arrays.
			mDescList[i] = new Description();
			mDescList[i].name = charaNames[i];
			mDescList[i].desc = charaForm[i];
			mDescList[i].type = (charaBase.NiwatoriType)i;
		}
	}
	
	/*=====================================
	*  テキスト内容
	* @return: 指定したタイプのテキスト要素の参照を返却
	======================================*/
	public Description GetDesc(charaBase.NiwatoriType type)
	{
		// An out-of-range type yields a new, unlocalized placeholder, never null.
		Description desc = new Description();
		if(type < charaBase.NiwatoriType.Num)
		{
			// A valid type returns the shared list entry, localized in place, so every caller sees
			// the translated strings from then on.
			desc = mDescList[(int)type];
			desc.ApplyLocalzation();
		}
		
		return desc;
	}
}
