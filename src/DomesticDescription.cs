/*=========================================================
*	内政情報
===========================================================*/
using UnityEngine;

/*=========================================
 * 内政(部屋)の詳細を格納する構造体
 *=========================================*/
[System.Serializable]
public class DomesticDescription
{
	[System.Serializable]
	public class Description
	{
		public string name;
		public string desc;
		
		public StageManager.DomesticStatus type;
		
		/// <summary>
		/// Guard so each entry goes through Language.Get only once.
		/// </summary>
		bool _localized = false;
		
		/*=====================================
		* テキストのローカライズ化を一度だけ行う
		======================================*/
		public void ApplyLocalization()
		{
			if(_localized == true)
			{
				return;
			}
			
			_localized = true;
			name = Language.Get(name);
			// Newline and bell characters at both ends are trimmed so the lookup key matches.
			desc = Language.Get(desc.Trim(new char[]{'\n', '\a'}));
		}
	}
	
	public Description[] mDescList;
	
	/*=====================================
	 * コンストラクタ
	 *=====================================*/
	public DomesticDescription()
	{
		// One slot per DomesticStatus. The entries themselves are not created here.
		mDescList = new Description[(int)StageManager.DomesticStatus.Num];
	}
	
	/*=====================================
	 * 指定した要素を返す
	 *
	 * @param:	type	欲しい室の種類
	 *
	 * @return: 指定した部屋の説明要素を返す
	 *=====================================*/
	public Description GetDesc(StageManager.DomesticStatus type)
	{
		// An out-of-range type returns null. A valid type returns the shared entry, localized in
		// place for every later caller.
		Description desc = null;
		if(type < StageManager.DomesticStatus.Num)
		{
			desc = mDescList[(int)type];
			desc.ApplyLocalization();
		}
		
		return desc;
	}
}
