/*
 * Shows a shortcut list of the other Editter components on the same object while the boot key is
 * held. In edit mode it hands control to whichever editor on the edit tool object has its boot key
 * pressed. Holding the key refreshes the heading text every frame, and releasing it ends editing.
 */
using UnityEngine;

/// <summary>
/// ステージエディタ表示系
/// </summary>
public class EditDispInfo : Editter
{
	public int LineStringCount = 30;

	//キーを押されているとき
	public override void MoveKey()
	{
		if (Input.GetKeyUp (bootkey)) {
			OnPushKeyUp();
		}else if (Input.GetKey (bootkey)) {
			OnPushKey();
		}		
		// Any key press is also checked here, so another editor's boot key can take over while
		// this one is active.
		if (Input.anyKeyDown) {
			OnPushKeyDown();
		}
	}

	//キーを押した時カーソルを移動
	//対象のturretdataがない場合は終了
	public override void OnPushKeyDown ()
	{
		if (isEditMode ()) {
			GameObject editor = GameObject.Find (Niwatower.EditToolObjectName);
			if (editor) {
				Component[] editters = editor.GetComponents<Editter> ();
				foreach(Editter c in editters) {
					// The first editor in component order whose boot key is down wins; this editor
					// ends editing before that one receives the key press.
					if (c.isPushBootKey ()) {
						EndEdit ();
						c.OnPushKeyDown ();
						break;
					}
				}
			}
		} else {
			base.OnPushKeyDown ();
		}
	}	

	public override void OnPushKey ()
	{
		Niwatower.SetTextMidashi(GetTextShortcutList ());
	}

	public override void OnPushKeyUp ()
	{
		EndEdit();
	}

	//ショートカット一覧を更新する
	public string GetTextShortcutList()
	{
		string outstring = "ShotcutList\n";
		string linestring = string.Empty;
		//自分のコンポーネントをさがして
		//本クラス以外のショートカットキーだけ一覧に並べます（一覧表示が即更新されるわけではない）
		Component[] editters = GetComponents<Editter> ();
		foreach(Editter c in editters) {
			//自分じゃない
			if(c.Equals(this) == true)
			{
				continue;
			}
			linestring += c.LabelText + " ";

			// A line is emitted once it reaches LineStringCount characters. With 30, labels are
			// joined with spaces until the text is 30 or longer, so a line can run past the limit
			// by up to one label.
			if(linestring.Length >= LineStringCount)
			{
				outstring += linestring + "\n";
				linestring = string.Empty;
			}
		}
		outstring += linestring;

		return outstring;
	}
}
