/*
 * Abstract base for a tree of directors linked by Boss and Children, each holding a running plan
 * name and a queued next plan. Orders pass down through OrderToChildren, and each child acts only
 * if its level meets the order's.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Directer : MonoBehaviour {
    public string myname;
    public string division;
    public DirecterLevel level;
    public Directer Boss = null;
    public List<Directer> Children;	//下手をすると敵味方両方の

    public string ExecutionPlanName;	//実行中
    public string NextPlanName;			//切り替え中

	protected abstract IResult WatchGame();	//現在の勝利状態

	public string Plan
	{
		get{ return ExecutionPlanName; }
	}

    void Start()
    {
    }

    void Update()
    {
        
    }
    /// <summary>
    /// Promotes the queued plan to running and empties the queue.
    /// </summary>
    protected void PlanToNext()
	{
        ExecutionPlanName = NextPlanName;
        NextPlanName = string.Empty;
	}

    //デフォルトだと、予約キャンセルも兼ねている
    protected void SetNextPlan(string nextplanname)
	{
        NextPlanName = nextplanname;
	}
		
	protected void SendOrder(Order order)
	{
	}

	//Boss/Administerから下ろされてくる司令
	protected virtual void OrderProc(Order order)
	{
		if (order.isPermissionOrder(this))
		{
		}
	}

    //Childrenに命令
    protected void OrderToChildren(Order order)
	{
        // Each child's OrderProc decides on its own whether the order applies.
        foreach (var child in Children)
        {
            child.OrderProc(order);
        }
    }

    public class Order
    {
        //誰が命令したか
		DirecterLevel permissionLevel;
        //命令レベル
        public Order()
		{
			// Every order carries Level_1, so isPermissionOrder passes for any director at or
			// above that level.
			permissionLevel = DirecterLevel.Level_1;
		}

		public DirecterLevel Level
		{
			get{ return permissionLevel; }
		}

		//自分にかかる命令かわかります。
		public bool isPermissionOrder(Directer man)
		{
			if ( man.level >= Level)
			{
				return true;
			}
			return false;
		}
    }

    // 報告
	public interface IReport
	{
		//上に
		void SendReportLower();
		//上に
        void SendReportBoss();
	}

    // 結果
	public interface IResult
	{
		//勝敗が決まったか
		bool isGameOver();
		//勝敗決まったとき、自分の勝敗
		bool isWin();
		//勝敗決まったとき、自分の勝敗
		bool isLose();
	}
}
