/*
 * Market window that builds its item list from the chosen source when opened. From Rom it
 * instantiates six MarketItem prefabs under this window and wraps each in a MarketData record; Web
 * and Vritual leave Items null.
 */
using System;
using UnityEngine;
public class UIMarket : AGUI
{
	public	const	string	KEY_PUBLIC_ANDROID = "YOUR_ANDROID_PUBLIC_KEY";
	public enum MarketDataLocation
	{
		Rom,
		Web,
		Vritual,
	}
	
	[Serializable]
	public class MarketData
	{
		public int Num;
		public int Value;
		public bool SaleFlag;
		
		private MarketItem LinkedObject;
		public MarketData(MarketItem obj)
		{
			Num = 1;
			Value = 1;
			SaleFlag = false;
			LinkedObject = obj;
		}
		
		public void Update()
		{
			LinkedObject.SetParameter(Num, Value);
		}
	}
	
	public tk2dTextMesh TextMyCristal;
	public MarketData[] Items;

	private bool stopFlag;
	
	private const int ItemMax = 6;
	public MarketDataLocation DataLocation;
	
	protected override void Open()
	{
		Items = GetMarketData(DataLocation);
		
		base.Open();
	}
	
	protected override void OnPushButton(tk2dButton source)
	{		
		if (isCloseButton(source))
		{
			Close();
		}
		else
		{
			//何かが選択された場合その番号を自動的に返すとのことなので、ここに無条件でくる
            int index;
            // Item buttons carry their index in messageName; names that are not numbers are
            // ignored.
            if (int.TryParse(source.messageName, out index))
			{

			}
		}
	}
	
	MarketData[] GetMarketData(MarketDataLocation location)
	{
		MarketData[] Items = null;
		
		switch(location)
		{
			case MarketDataLocation.Rom:
				Items = GetMarketDataFromRom();
				break;
			case MarketDataLocation.Web:
				break;
		}
		
		return Items;
	}
	
	MarketData[] GetMarketDataFromRom()
	{
		MarketData[] Items = new MarketData[ItemMax];
		
		for (int i = 0; i < ItemMax ; ++i)
		{
			MarketItem Item = CreateItem(i);
			
			Items[i] = new MarketData(Item);
		}
		
		return Items;
	}
	
	MarketItem CreateItem(int index)
	{
		// Returns null when the prefab fails to load or lacks a MarketItem; the index is set so
		// the item knows its slot.
		MarketItem thisObject = null;
		GameObject resources = (GameObject)Resources.Load("UI/Common/MarketItem");
		
		if (resources)
		{
			GameObject dupObject = (GameObject)Instantiate(resources);
			
			if (dupObject)
			{
				thisObject = dupObject.GetComponent<MarketItem>();
				
				if (thisObject)
				{
					thisObject.index = index;
				}
				
				dupObject.transform.parent = this.transform;
			}
		}
		
		return thisObject;
	}
}
