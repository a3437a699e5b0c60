/*=========================================================
*	簡易データ
===========================================================*/
using UnityEngine;

/*=========================================
 *  データの状態
 ==========================================*/
[System.Serializable]
public class DropData
{
	/// <summary>
	/// Indices into DropMaxNum and DropNum. DROP_KIND_MAX is the length of both arrays.
	/// </summary>
	public const int DROP_COIN = 0;
	public const int DROP_GOLD = 1;
	public const int DROP_CURI = 2;
	public const int DROP_KIND_MAX = 3;
	
	public int[] DropMaxNum;
	/// <summary>
	/// Stage money multiplier, applied to the coin and gold total in getGold.
	/// </summary>
	public float DropRate;
	
	public int[] DropNum;
	
	/// <summary>
	/// Returns 0 when DropNum has no entries.
	/// </summary>
	public int CoinCount
	{
		get
		{
			int count = 0;
			if(DropNum.Length > 0)
			{
				count = DropNum[DROP_COIN];
			}
			return count;
		}
	}
	
	public int GoldCount
	{
		get
		{
			int count = 0;
			if(DropNum.Length > 0)
			{
				count = DropNum[DROP_GOLD];
			}
			return count;
		}
	}
	
	public int TreasureCount
	{
		get
		{
			int count = 0;
			if(DropNum.Length > 0)
			{
				count = DropNum[DROP_CURI];
			}
			return count;
		}
	}
	
	/*=====================================
	 *   ドロップデータをリセット
	 ======================================*/
	public void Reset()
	{
		// Reallocating resets all counts to zero. The caps come from the current stage's crystal
		// count; for example, 4 crystals give caps of 22 coins, 13 gold and 4 treasures.
		DropMaxNum = new int[DROP_KIND_MAX];
		DropNum = new int[DROP_KIND_MAX];
		
		StageSetting setting = StageManager.Instance.Setting;
		
		DropRate = setting.get_stageManeyRate(UserData.Instance.getnowStage());
		DropMaxNum[DROP_COIN] = setting.get_clistalNums(UserData.Instance.getnowStage()) * 3 + 10;
		DropMaxNum[DROP_GOLD] = setting.get_clistalNums(UserData.Instance.getnowStage()) * 2 + 5;
		DropMaxNum[DROP_CURI] = setting.get_clistalNums(UserData.Instance.getnowStage()) * 1;
	}
	
	/*=====================================
	 *  ドロップ情報に数値を加算する
	 *  戻り値 : 取得できたか
	 ======================================*/
	public bool addDropData(StageManager.BonusType kind)
	{
		// Any BonusType other than Gold or TreasureBox keeps key 0 and is counted as a coin.
		int key = 0;
		if(kind == StageManager.BonusType.Coin)
		{
			key = DROP_COIN;
		}
		else if(kind == StageManager.BonusType.Gold)
		{
			key = DROP_GOLD;
		}
		else if(kind == StageManager.BonusType.TreasureBox)
		{
			key = DROP_CURI;
		}
		
		// Once a kind reaches its cap, the count stays unchanged and false is returned. A cap of 0
		// refuses every drop of that kind.
		if(DropNum[key] >= DropMaxNum[key])
		{
			return false;
		}
		
		DropNum[key] ++;
		
		return true;
	}
	
	/*=====================================
	 *  ドロップ情報からゴールドを返す
	 *  戻り値 : 取得金額
	 ======================================*/
	public int getGold()
	{
		int gold = 0;
		// Coins are worth 20 and gold 100 before the rate. For example, 3 coins and 1 gold give
		// 160, and a rate of 1.5 gives 240.
		gold += DropNum[DROP_COIN] * 20;
		gold += DropNum[DROP_GOLD] * 100;
		// ドロップ率を乗算して計算
		gold = (int)(gold * DropRate);
		
		return gold;
	}
	
	/*=====================================
	 *  ドロップ情報から宝物取得数を返す
	 *  戻り値 : 取得数
	 ======================================*/
	public int getCristal()
	{
		int cristal = 0;
		// Treasure count is returned as is, without the drop rate.
		cristal += DropNum[DROP_CURI];
		return cristal;
	}
}
