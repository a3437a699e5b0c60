/*
 * Prices and applies shop purchases identified by ShopItemID ranges. IDs 1000–1001 unlock extra
 * character frames, and IDs from 2000 unlock a character whose type is the ID minus 2000. Unlock
 * and GetCost both pass the ID through GetOptimizeID first, which turns any frame request into the
 * next frame still locked, so frames are bought in order. Costs come from constants or from the
 * character description. The first Shop to wake becomes the static instance.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	
	private static Shop mInstance = null;
	public static Shop Instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public enum ShopItemID : int
	{
		Error = 0,
		
		// 拡張フレーム開放
		ExtendFrame_Begin = 1000,
		ExtendFrame_00 = 1000,
		ExtendFrame_01 = 1001,
		/// <summary>
		/// End is exclusive, so isExtendFrameGroup accepts only 1000 and 1001.
		/// </summary>
		ExtendFrame_End = 1001 + 1,

		// ユニット開放
		UnitUnlock_Begin = 2000,
		UnitUnlock_End = 2999,
	};
	
	public bool isExtendFrameGroup(int id)
	{
		bool bRet = false;
		
		int min = (int)ShopItemID.ExtendFrame_Begin;
		int max = (int)ShopItemID.ExtendFrame_End;
		if( (min <= id) && (id < max) ){
			bRet = true;
		}
		
		return bRet;
	}
	
	public bool isUnitUnlockGroup(int id)
	{
		bool bRet = false;
		
		int min = (int)ShopItemID.UnitUnlock_Begin;
		int max = (int)ShopItemID.UnitUnlock_End;
		if( (min <= id) && (id < max) ){
			bRet = true;
		}
		
		return bRet;
	}
	

	//アンロック処理をする
	public void Unlock(ShopItemID ItemID)
	{
		bool bCriticalError = false;
		
		ShopItemID id = GetOptimizeID(ItemID);
		if( isExtendFrameGroup((int)id) ){
			switch(id){
			case ShopItemID.ExtendFrame_Begin: StageData.FrameUnlock[0] = true; break;
			case ShopItemID.ExtendFrame_01: StageData.FrameUnlock[1] = true; break;
			}
		}else if( isUnitUnlockGroup((int)id) ){
			// Example: ID 2003 maps to NiwatoriType value 3, the same offset GetCost uses.
			charaBase.NiwatoriType type = (charaBase.NiwatoriType)( (int)id - (int)ShopItemID.UnitUnlock_Begin);
			UserData.Instance.UnlockCharacter[ (int)type ] = true;
		}
		
		if( bCriticalError ){
			Library.LogError("!!!!!!二重開放になってんぞ id=" + ItemID);
		}
	}
	
	private ShopItemID GetOptimizeID(ShopItemID id)
	{
		ShopItemID type = id;
		if( isExtendFrameGroup((int)id) ){
			// Example: a request for ExtendFrame_01 while frame 0 is still locked becomes
			// ExtendFrame_Begin (1000), costing 3. Once frame 0 is open, any frame request becomes
			// ExtendFrame_01, costing 10. StageData.Instance must exist here.
			if( !StageData.Instance.isUnlockFrame(0) ){
				type = ShopItemID.ExtendFrame_Begin;
			}else{
				type = ShopItemID.ExtendFrame_01;
			}
		}

		return type;
	}
	
	//コスト取得
	public const int ExtendFrame_00_UnlockCost = 3;
	public const int ExtendFrame_01_UnlockCost = 10;
	public int GetCost(ShopItemID inID)
	{
		int result = 0;
	
		ShopItemID id = GetOptimizeID(inID);
		if( isExtendFrameGroup((int)id) ){
			switch(id){
				case ShopItemID.ExtendFrame_Begin: result = ExtendFrame_00_UnlockCost; break;
				case ShopItemID.ExtendFrame_01: result = ExtendFrame_01_UnlockCost; break;
			}
		}else if( isUnitUnlockGroup((int)id) ){
			charaBase.NiwatoriType type = (charaBase.NiwatoriType)( (int)id - (int)ShopItemID.UnitUnlock_Begin);
			result = StageManager.Instance.CharaDesc.GetDesc((charaBase.NiwatoriType)type).UnlockCost;
		}
		
		return result;
	}
	
	private void Awake()
	{
		if( mInstance == null ){
			mInstance = this;
		}else{
			// A later duplicate removes only this component, not its GameObject.
			Destroy( this );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
