/*
 * Static helpers around StageData's building data. getVoidBuildData returns the number of
 * building-level entries, or 0 when the array is null.
 */
using UnityEngine;

//入力値チェック
public class SaveLoadStatic : MonoBehaviour {
	
	
	//***********************************************************
	//　建物の全数を取る 役に立たないかも
	//***********************************************************
	public static int getVoidBuildData(){
		int getNum = 0;
		if(StageData.build_lv == null){
		}else{
			// Counts array entries, not buildings actually built: the initial five-element array
			// yields 5 even when every level is zero.
			getNum = StageData.build_lv.Length;
		}
		for(int i = 1; i < getNum; i ++){
		}
		
		return getNum;
	}

	//***********************************************************
	//　ビルドデータの全部作る
	//***********************************************************
	public static void addBuildData(MapObject obj,int idx){
				
	}
	
	//***********************************************************
	//　ビルドデータを取る
	//***********************************************************
	public static void mainusBuildData(int idx){
		
	}
	
	//***********************************************************
	//　ビルドデータの全部作る
	//***********************************************************
	public static void createBuildData(){
			
	}
}
