/*
 * Plain holder of first-play tutorial flags, counters and the current character-select tutorial
 * step. One shared instance lives in Niwatower.tutoClass. Init puts every field back to false,
 * zero or CHARASEL_NONE. The step getter and setter always go through that shared instance, so
 * calling them on another Tutorial object reads or changes the shared step, not its own.
 */
using UnityEngine;

//初回チュートリアルモードか
public class Tutorial {

	//最初のフラグ
	public bool cuto_ToushBuilding = false;
	public bool CreateFirstPop = false;
	public bool First_CharaSelect = false;		//初めてキャラクター選択したか（Bluecoreチュートリアル）
	public bool CharaCreateUi_Tuto = false;
	public bool CharaClickEnemy_Tuto = false;
	public bool Moving_Tuto = false;		//ターン入って一度でも移動したらフラグをがす
	public int  Update_Tuto = 0;			//チュートリアルガ終わったらカウント
	public bool Tower_Tuto = false;		//タワー出たら
	public bool Poison_Tuto = false;		//毒出たら
	
	public int Result_Tuto = 0;			//リザルトチュートリアル
		
	public int Shop_Tuto = 0;				//ショップチュートリアル
	
	public bool firstTutoEnd = false;		//初回チュートリアル終わったか
	
	
	//キャラ選択チュートリアル種
	public enum Tutorial_CharaSelType{
		CHARASEL_NONE,				//何もないとき
		CHARASEL_START,				//最初の説明
		CHARASEL_SEL_SOLZYA,		//兵士雑魚だけ選択
		CHARASEL_SLIDE,				//一覧をスライド
		CHARASEL_CATEGORY,			//カテゴリーを変更
		CHARASEL_END,				//最後の説明会
	}
	
	/// <summary>
	/// Starts at CHARASEL_NONE; the enum values run from 0 for NONE to 5 for END.
	/// </summary>
	public Tutorial_CharaSelType nowTutoRialType = Tutorial_CharaSelType.CHARASEL_NONE;
	
	//初期化しよう
	public void Init(){
		cuto_ToushBuilding = false;
		CreateFirstPop = false;
		First_CharaSelect = false;		//初めてキャラクター選択したか（Bluecoreチュートリアル）
		CharaCreateUi_Tuto = false;
		CharaClickEnemy_Tuto = false;
		
		Moving_Tuto = false;
		Update_Tuto = 0;
		
		Tower_Tuto = false;			//タワー出たら
		Poison_Tuto = false;		//毒出たら
	
		Result_Tuto = 0;

		Shop_Tuto = 0;
		nowTutoRialType = Tutorial_CharaSelType.CHARASEL_NONE;
		
		firstTutoEnd = false;
		
	}
	
	//今自分がどのチュートリアルか
	public Tutorial_CharaSelType getNowTutoRialType(){
		return Niwatower.tutoClass.nowTutoRialType;
	}
	
	//今のチュートリアル状態を教える
	public void SetNowTutoRialType(Tutorial_CharaSelType data){
		Niwatower.tutoClass.nowTutoRialType = data;
	}
}
