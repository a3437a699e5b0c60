/*
 * Scans the containers of Localize.Instance in order and returns GetText of the first whose
 * UniqueID equals the key; a missing instance or container list also gives back the key.
 */
using UnityEngine;

/// <summary>
/// 文字列の引き当て。Localize のコンテナを UniqueID で探し、端末の言語のテキストを返す。
/// コンテナの無いキーはそのまま返す。
/// </summary>
public static class Language
{
	public static string Get(string key)
	{
		Localize loc = Localize.Instance;
		if(loc != null && loc.Containers != null)
		{
			foreach(LocalizeText text in loc.Containers)
			{
				if(text != null && text.UniqueID == key)
				{
					return text.GetText();
				}
			}
		}
		return key;
	}
}
