/*
 * Toggles a debug stop with the boot key release or Escape. The first press sets
 * DebugCommand.DebugStop and parents a copy of EnemyText under CenterAnchor. The next press clears
 * the flag, destroys that copy and ends editing.
 */
using UnityEngine;

/// <summary>
/// ステージエディタ表示系
/// </summary>
public class EditEnemy : Editter
{
	public GameObject EnemyText;
	GameObject drawObj;

	public static bool EnemyDebugStop = false;

	//キーを押されているとき
	public override void MoveKey()
	{
		//エディタ強制終了してリトライ
		if (Input.GetKeyUp (bootkey) || 
		    Input.GetKeyDown(KeyCode.Escape)) {

			//デバッグ停止解除
			if(DebugCommand.DebugStop == true)
			{
				DebugCommand.DebugStop = false;
				Destroy (drawObj);
				EndEdit();

			}else{
				DebugCommand.DebugStop = true;
				drawObj = (GameObject)Instantiate(EnemyText);
				GameObject canvas = GameObject.Find("CenterAnchor");
				drawObj.transform.parent = canvas.transform;
			}
		}
	}
}
