/*
 * Holds per-stage progress as static fields: unit and building levels, money, area, result points,
 * chicken count, enemy level raise, give-up count, selected characters and frame unlocks. It saves
 * and loads them per stage slot through SaveBase. Awake sizes the arrays from StageManager's
 * description lists and registers ten entries whose callbacks read and write the static fields, so
 * arrays reassigned later are still the ones saved. SaveStage and LoadStage choose the file
 * "StData" plus the slot number and wrap the file work with StageSetting's character hooks.
 * InitStageData resets everything for a new stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData : SaveBase
{
	/// <summary>
	/// These initial sizes are replaced in Awake and InitStageData by the lengths of the
	/// description lists.
	/// </summary>
	public static int[] unit_lv = new int[50];	//ユニットのレベル
	public static int[] build_lv = new int[5];								//建物のレベル
	
	public static int[] SelectedCharacter;	//現在セットしているキャラ

	public static bool[] FrameUnlock;		//キャラフレームが増えてるかどうか( 0:+3 1:既定(invalid)+5 )

	/// <summary>
	/// Private, so it changes only through AddMoney (which keeps it at or above zero), through
	/// loading, or through InitStageData.
	/// </summary>
	private static int i_Money = 500;				//お金
	public static int nowArea = 0;
	public static int ResultPoint = 0;
	public static int ChickenNum = 0;
	public static int ClearLvUp = 0;
	public static int GameOverNum = 0;

	//シングルトン化
	private static StageData mInstance = null;
	public static StageData Instance
	{
		get {
			return mInstance;
		}
	}

	public static int Money {
		get{ return i_Money; }
	}
	
	private void Awake()
	{
		// StageManager.Instance and its description lists must exist before this runs, or the
		// array sizing fails.
		if( mInstance == null ){
			mInstance = this;
		}else{
			Destroy( this );
			return;
		}

		unit_lv = new int[ StageManager.Instance.CharaDesc.mDescList.Length ];
		build_lv = new int[ StageManager.Instance.DomesticDesc.mDescList.Length ];
		
		SelectedCharacter = new int[6];
		for(int i=0; i<SelectedCharacter.Length; i++){
			SelectedCharacter[i] = (int)charaBase.NiwatoriType.nihilcore;
		}

		FrameUnlock = new bool[2];
		for(int i=0; i<FrameUnlock.Length; i++){
			FrameUnlock[i] = false;
		}

		// Capacity 10 matches the ten entries added below. The value passed to each entry is not
		// kept; the getters read the fields live.
		mListSaveLoadParameter = new List<ISaveLoad>(10);
		mListSaveLoadParameter.Add( new SaveLoadParameter<int[]>("unit_lv",unit_lv,setunit_lv,getunit_lv,saveunit_lv,loadunit_lv) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int[]>("build_lv",build_lv,setbuild_lv,getbuild_lv,savebuild_lv,loadbuild_lv) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("i_Money",i_Money,seti_Money,geti_Money,savei_Money,loadi_Money) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("nowArea",nowArea,setnowArea,getnowArea,savenowArea,loadnowArea) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("ResultPoint",ResultPoint,setSResultPoint,getSResultPoint,saveSResultPoint,loadSResultPoint) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("ChickenNum",ChickenNum,setChickenNum,getChickenNum,saveChickenNum,loadChickenNum) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("ClearLvUp",ClearLvUp,setClearLvUp,getClearLvUp,saveClearLvUp,loadClearLvUp) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int>("GameOverNum",GameOverNum,setGameOverNum,getGameOverNum,saveGameOverNum,loadGameOverNum) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<int[]>("SelectedCharacter",SelectedCharacter,setSelectedCharacter,getSelectedCharacter,saveSelectedCharacter,loadSelectedCharacter) );
		mListSaveLoadParameter.Add( new SaveLoadParameter<bool[]>("FrameUnlock",FrameUnlock,setFrameUnlock,getFrameUnlock,saveFrameUnlock,loadFrameUnlock) );
	}
	
	private string getStageFilePath(int no)
	{
		// Slot 2 gives "StData2"; each slot is a separate ES2 file.
		return "StData" + no;
	}
	
	public void SaveStage(int no)
	{
		StageSetting setting = StageManager.Instance.Setting;
		// Character data is gathered into the setting before the write. On load, it is applied
		// only after all values have been read.
		setting.setSaveCharactersData();
		
		FileName = getStageFilePath(no);
		SaveTo( SaveLocation.SaveData );
	}
	
	public void LoadStage(int no)
	{
		FileName = getStageFilePath(no);
		LoadFrom( SaveLocation.SaveData );

		StageSetting setting = StageManager.Instance.Setting;
		setting.setLoadingCharactersData();
	}
	
	public bool ExistStage(int no){
		// Leaves FileName pointing at this slot, so a later plain SaveTo or LoadFrom uses it.
		FileName = getStageFilePath(no);
		return ExistSaveData();
	}


	//***********************************************************
	// ゲッターセッター
	//***********************************************************
	////　ユーザー状態データ////////////////////////
	void setunit_lv(int[] v){ unit_lv = v; }
	int[] getunit_lv(){ return unit_lv; }	
	void saveunit_lv( string tag ){ ES2.Save( unit_lv , tag ); }
	/// <summary>
	/// ES2.LoadArray returns a new array whose length is whatever was saved, which may differ from
	/// the length set in Awake.
	/// </summary>
	int[] loadunit_lv( string tag ){ return ES2.LoadArray<int>(tag); }
	
	void setbuild_lv(int[] v){ build_lv = v; }
	int[] getbuild_lv(){ return build_lv; }		
	void savebuild_lv( string tag ){ ES2.Save( build_lv , tag ); }
	int[] loadbuild_lv( string tag ){ return ES2.LoadArray<int>(tag); }
	//	////////////////////////////////////////////
	
	void seti_Money(int v){ i_Money = v; }
	int geti_Money(){ return i_Money; }
	void savei_Money( string tag ){ ES2.Save( i_Money , tag ); }
	int loadi_Money( string tag ){ return ES2.Load<int>(tag); }
	
	void setnowArea(int v){ nowArea = v; }
	int getnowArea(){ return nowArea; }
	void savenowArea( string tag ){ ES2.Save( nowArea , tag ); }
	int loadnowArea( string tag ){ return ES2.Load<int>(tag); }
	
	void setSResultPoint(int v){ ResultPoint = v; }
	int getSResultPoint(){ return ResultPoint; }
	void saveSResultPoint( string tag ){ ES2.Save( ResultPoint , tag ); }
	int loadSResultPoint( string tag ){ return ES2.Load<int>(tag); }
	
	void setChickenNum(int v){ ChickenNum = v; }
	int getChickenNum(){ return ChickenNum; }
	void saveChickenNum( string tag ){ ES2.Save( ChickenNum , tag ); }
	int loadChickenNum( string tag ){ return ES2.Load<int>(tag); }
		
	void setClearLvUp(int v){ ClearLvUp = v; }
	int getClearLvUp(){ return ClearLvUp; }
	void saveClearLvUp( string tag ){ ES2.Save( ClearLvUp , tag ); }
	int loadClearLvUp( string tag ){ return ES2.Load<int>(tag); }
	
	void setGameOverNum(int v){ GameOverNum = v; }
	int getGameOverNum(){ return GameOverNum; }
	void saveGameOverNum( string tag ){ ES2.Save( GameOverNum , tag ); }
	int loadGameOverNum( string tag ){ return ES2.Load<int>(tag); }
	
	//***********************************************************
	// ファンクション
	//***********************************************************
	//お金をユーザーデータから使う
	public static void AddMoney(int money){
		// Negative amounts spend. The result is clamped at zero, so 100 + (-300) gives 0 rather
		// than -200.
		i_Money += money;
		
		if( i_Money < 0 ){
			i_Money = 0;
		}
	}

	//お金が足りるかを確認し引いてくれる
	public static bool TryUseMoney(int use){
		bool successFlag = false;
		// Only compares; nothing is deducted here, since ResourceUser.UseMoney does that.
		if( i_Money >= use ){
			successFlag = true;
		}
		
		return successFlag;
	}
	
	
	//今選択してるエリア(序章＝0,Har＝1、Becou＝２)これからの拡張性を考えて書く
	public static void setNowArea( int Area ){
		nowArea = Area;
	}
	
	//今選択してるエリア(序章＝0,Har＝1、Becou＝２)
	public static int getNowArea(  ){
		return nowArea;
	}
	
	
	//今のステージ(序章＝0,Har＝1、Becou＝２)
	public static void setnowStage( int stage){
		// Writes the shared selection in Niwatower rather than a StageData field, so it is not
		// part of the saved stage data.
		Niwatower.SelectNowStage = stage;
	}
	
	//バトル結果　
	//一度クリアした時は　10　　　未一度クリアした時は　３０
	//敗戦ボーナス　負けるごとに　＋　１
	//全滅した時の計算は　(一度でもクリアしたか?10ポイント:30ポイント) + 敗戦ボーナス
	public static void setResultPoint(int point){
		ResultPoint = point;
	}
	
	//今のステージのとり鳥帳数
	public static void addChicken(){
		ChickenNum++;
	}
	
	//敵レベル取得
	public static int getClearLv(){
		return ClearLvUp;
	}
	
	public static int getunit_lv(int kind){
		return unit_lv[kind];
	}
	
	
	public static int getbuild_lv(int kind){
		return build_lv[kind];
	}
	
	public static int getMoney(){
		return Money;
	}
	
	
	//バトル結果
	public static int getResultPoint(){
		return ResultPoint;
	}

	//今のステージのとり鳥帳数
	public static int getChicken(){
		return ChickenNum;
	}
		
	//敵のレベル＋１
	public static void EnemyLvUp(){
		ClearLvUp ++;
	}
	//あきらめるボタンを押すと増える
	public static void GameOverPluss(){
		// Caps the give-up count at 99: at 98 it rises to 99, and at 99 nothing changes. Each
		// counted give-up also adds one result point.
		if(GameOverNum <= 98){
			GameOverNum++;
			ResultPoint++;
		}
	}
	
	
	//各データ初期化
	public static void InitStageData(){
		
		//unit情報
		unit_lv = new int[ StageManager.Instance.CharaDesc.mDescList.Length ];
		
		//建物情報
		build_lv = new int[ StageManager.Instance.DomesticDesc.mDescList.Length ];
		
		//キャラ情報
		SelectedCharacter = new int[6];
		// Every slot starts as nihilcore, the same default Awake uses.
		for(int i=0; i<SelectedCharacter.Length; i++){
			SelectedCharacter[i] = (int)charaBase.NiwatoriType.nihilcore;
		}
		
		//フレーム情報
		FrameUnlock = new bool[2];
		for(int i=0; i<FrameUnlock.Length; i++){
			FrameUnlock[i] = false;
		}
		
		
		// StageDataInit runs before the starting money is read from the setting for UserData's
		// current stage.
		StageSetting setting = StageManager.Instance.Setting;
		setting.StageDataInit();

		//初期所持金の反映
		i_Money = setting.get_StartManey( UserData.Instance.getnowStage() );
		
		nowArea = 0;
		ResultPoint = 0;
		ChickenNum = 0;
		ClearLvUp = 0;
		GameOverNum = 0;
	}

	//選択されているキャラクターか？
	public bool isSelectedCharacter(charaBase.NiwatoriType type)
	{
		bool bRet = false;
		// Fresh slots hold nihilcore, so asking about nihilcore returns true until every slot
		// holds another type.
		for(int i=0; i<SelectedCharacter.Length; i++){
			if( (int)type == SelectedCharacter[i] ){
				bRet = true;
				break;
			}
		}
		
		return bRet;
	}
	
	
	//解放されているスロットか？
	public bool isUnlockFrame(int index)
	{
		bool bRet = false;
		// An index past the end, such as 2, returns false instead of throwing.
		if( index < FrameUnlock.Length ){
			bRet = FrameUnlock[index];
		}

		return bRet;
	}
	
	
	//***********************************************************
	// ゲッターセッター
	//***********************************************************
	////　セットしているキャラクター////////////////////////
	int[] getSelectedCharacter(){ return SelectedCharacter; }
	void  setSelectedCharacter(int[] v){ SelectedCharacter = v; }
	void  saveSelectedCharacter( string tag ){ ES2.Save( SelectedCharacter , tag ); }
	int[] loadSelectedCharacter( string tag ){ return ES2.LoadArray<int>(tag); }
	
	bool[] getFrameUnlock(){ return FrameUnlock; }
	void  setFrameUnlock(bool[] v){ FrameUnlock = v; }
	void  saveFrameUnlock( string tag ){ ES2.Save( FrameUnlock , tag ); }
	bool[] loadFrameUnlock( string tag ){ return ES2.LoadArray<bool>(tag); }
}
