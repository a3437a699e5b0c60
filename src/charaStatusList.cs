/*
 * Parallel per-character stat arrays, one shared index per character, sized for up to 50 entries.
 */
using UnityEngine;

//最大50体のステータス最大値がある状態に対応
public class charaStatusList : MonoBehaviour {
	public int[] attack = new int[50];
	public int[] life = new int[50];
	public int[] range = new int[50];
	public int[] gold = new int[50];
	public string [] draw_name = new string[50];
	public string [] obj_name = new string[50];
	public string [] create_name = new string[50];
}
