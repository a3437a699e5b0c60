/*
 * Area-level director: each frame it moves to the next map area when the static goNextFlag is set
 * and adds to AreaTimer. Its bonus lookups return None, orders change nothing, and WatchGame
 * reports a fresh AreaResult that is neither over, won nor lost.
 */
using UnityEngine;

public class AreaDirecter : Directer
{
	/// <summary>
	/// Num counts the ten levels; min and max alias Lv1 and Lv10.
	/// </summary>
	public enum Level
	{
		Lv1,
		Lv2,
		Lv3,
		Lv4,
		Lv5,
		Lv6,
		Lv7,
		Lv8,
		Lv9,
		Lv10,
		Num,
		min = Lv1,
		max = Lv10
	};

	public Level LevelOffence;
	public Level LevelDeffence;
	public Level LevelTechnology;
	public Level LevelDomestic;
	public Level LevelSabotage;

	float AreaTimer;

	/// <summary>
	/// Static: once set, the first AreaDirecter Update to see it calls GotoNextArea, which clears
	/// it, so the area advances once per setting.
	/// </summary>
	public static bool goNextFlag = false;
    
	////////////////////////////////////////////////////////////////////////////////
	/// BounsRate

	int[] BonusCount;	//ボーナスをアイテムに適応させたカウント

	//ボーナスのFix用
	int[] EnemyKillCount;	//敵を1体倒したら+1する（アイテムで初期化とかする）
	int[] NiwatoriKillCount;
	int[] NiwatoriCreateCount;
	int[] NiwatoriBaseLevel;
	int[] InstallationLevel;
	int[] EnemyBaseLevel;
    
	public StageManager.BonusType GetRandomBonus(charaBase character)
	{
		return StageManager.BonusType.None;

	}

	public StageManager.BonusType GetRandomBonus(MapObject obj)
	{
		return StageManager.BonusType.None;
	}

    
	/// <summary>
	/// Allocates zeroed counters: six pattern slots, 23 character slots and five installation
	/// slots.
	/// </summary>
	void Start()
	{
		uint PatternDivSize = 6;	//Lv1から6まで
		uint EnemyDivSize = 23;		//匹
		uint InstallationDivSize = 5;

		AreaTimer = 0.0f;

		EnemyBaseLevel = new int[PatternDivSize];
		EnemyKillCount = new int[PatternDivSize];
		NiwatoriKillCount = new int[EnemyDivSize];
		NiwatoriCreateCount = new int[EnemyDivSize];
		NiwatoriBaseLevel = new int[EnemyDivSize];
		InstallationLevel = new int[InstallationDivSize];
		EnemyBaseLevel = new int[PatternDivSize];
	}

	void Update()
	{
		if (goNextFlag)
		{
			GotoNextArea();
		}

		AreaTimer += Time.deltaTime;
	}

	protected override Directer.IResult WatchGame()
	{
		return new AreaResult();
	}

	//司令を受け取ったら、乗っ取られるかチェック
	protected override void OrderProc(Order order)
	{
		if (order.isPermissionOrder(this))
		{
		}
	}

	/// <summary>
	/// The flag is cleared before advancing, so one set during AreaNext stays for the next frame.
	/// </summary>
	public void GotoNextArea()
	{
		goNextFlag = false;
		MapArea.Instance.AreaNext();
	}

	protected void TransferJob(AreaDirecter predecessor)
	{
	}

	public class AreaResult : Directer.IResult 
	{
        private bool mbAreaGameOver;
        private AreaReport mReport;

        public AreaResult()
		{
            mbAreaGameOver = false;
		}

		public bool isGameOver()
		{
			return mbAreaGameOver;
		}
		public bool isWin()
		{
			return false;
		}
		public bool isLose()
		{
			return false;
		}
	}

	//報告
	public class AreaReport : Directer.IReport
	{
		string text;
		public AreaReport()
		{
			text = string.Empty;
		}

		public string Text
		{
			get { return text; }
		}
		public void SendReportLower()
		{
		}
		public void SendReportBoss()
		{
		}
	}
}
