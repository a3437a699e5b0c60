/*
 * Spending helpers that check a balance before deducting it. Money lives in StageData and crystals
 * in UserData. Each Use method deducts only after the matching Try check passes and returns
 * whether it spent. The other two methods ask UIManager to open the crystal market or the shop.
 */
using UnityEngine;


public class ResourceUser
{
	/**
	 * お金使用
	 */
	public static bool UseMoney(int use)
	{
		bool bRet = false;
		if( StageData.TryUseMoney(use) ){
			// TryUseMoney only checks; the deduction happens here. With 500 held, UseMoney(600)
			// returns false and leaves 500, while UseMoney(200) leaves 300.
			StageData.AddMoney( -use );
			bRet = true;
		}
		return bRet;
	}

	/**
	 * マナ使用
	 */
	public static bool UseCristal(int cristal)
	{
		bool bRet = false;
		if( UserData.TryUseCristal(cristal) ){
			UserData.AddCristal( -cristal );
			bRet = true;
		}
		return bRet;
	}
	
	
	public static void OpenMarket()
	{
		UIManager.Instance.CreateUICrystalMarket();
	}
	
	public static void OpenShop()
	{
		UIManager.Instance.CreateUIShop();
	}
}
