/*
 * Top-level director whose WatchGame returns a fresh GameResult with both flags false, so the game
 * reads as not over.
 */
using UnityEngine;

public class MainDirecter : Directer {

	void Start () {
	
	}
	
	void Update () {
	
	}

	protected override IResult WatchGame()
	{
		return new GameResult();
	}

	//おそらく戦況です
	public class GameResult : Directer.IResult
	{
		private bool mbGameOver;
		private bool mbWin;

		public GameResult()
		{
			mbGameOver = false;
			mbWin = false;
		}
		public bool isGameOver()
		{
			return mbGameOver;
		}

		public bool isWin()
		{
			// Win and loss both require the game to be over, so at most one of them is true.
			return mbGameOver && mbWin;
		}

		public bool isLose()
		{
			return mbGameOver && !mbWin;
		}
	}
}
