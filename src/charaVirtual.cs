/*
 * Base for per-unit behaviour hooks, all neutral by default: multipliers return 1, checks do
 * nothing, bad status is 0 and the special is null. Subclasses override only the hooks they need.
 */
using UnityEngine;

public class charaVirtual : MonoBehaviour
{
	public virtual float getAttackWeak(charaStatus status, int charaStatusVal)
	{   // スタティクスにステータスと攻撃力などからの弱点
		return 1;
	}

	public virtual void charaPowerUp(charaStatus status)
	{   // 常時行われているチェック
	}

	public virtual void charaCheckerAlways(charaStatus status)
	{   // 常時行われているチェック
	}

	public virtual int getAttackBadStatus()
	{   // キャラが持つ攻撃が持つ異常ステータス
		return 0;
	}

	/// <summary>
	/// Null means no special; subclasses also return null when their chance roll fails.
	/// </summary>
	public virtual StatusBox getCreateSpecial(charaStatus status)
	{   // キャラが最初から持つ攻撃
		return null;
	}

	public virtual float DeffenseWeek(charaStatus status,int type )
	{   // スタティクスにステータスと攻撃力などからの弱点
		return 1;
	}

	public virtual void attackExAction(charaBase charabase, charaStatus status)
	{	//追加攻撃
	}
}
