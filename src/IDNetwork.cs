/*
 * Wraps any object with an integer ID, a category and a string Key, so it can be registered in
 * StageCasher and later cast back to its concrete type. The ID is -1 until SetID assigns one.
 * SetID first calls Release when an ID is already set, then adds this instance under the new ID.
 * The gameObject property accepts any MonoBehaviour, while the charaObject, statusObject,
 * mapObject and routeObject properties need an exact runtime-type match. The GetObject overloads
 * also accept derived types, can filter by category, key or both, and return default(T) when
 * anything does not match.
 */
using UnityEngine;

/*=========================================
 * IDと本体の関連情報
 *=========================================*/
[System.Serializable]
public class IDNetwork
{
	/// <summary>
	/// -1 means no ID has been assigned yet.
	/// </summary>
	int myID;
	
	IDUser.IDCategory myCategory;
	
	public string Key;
	
	object myLinkedObject;
	
	public IDNetwork(object body, IDUser.IDCategory category)
	{
		myLinkedObject = body;
		myCategory = category;
		myID = -1;
	}
	
	public int ID{
		get{ return myID; }
	}
	
	public IDUser.IDCategory Category
	{
		get{ return myCategory; }
	}
	
	/*=====================================
	 * 蓄積庫から消す
	 *=====================================*/
	public void Release()
	{
		StageCasher.Instance.DeleteID(this);
	}
	
	/*=====================================
	 * 新しいIDを設つける
	 *=====================================*/
	public void SetID(int setid)
	{
		// Release runs while myID still holds the old value, before the new ID is stored and added
		// again.
		if(myID != -1)
		{
			Release();
		}
		myID = setid;
		StageCasher.Instance.AddID(this);
	}
	
	/*=====================================
	 * 持ち主のゲームオブジェクトを返す MonoBehaviour持ちのみ
	 *=====================================*/
	public GameObject gameObject
	{
		get
		{
			if(myLinkedObject != null && myLinkedObject is MonoBehaviour )
			{
				MonoBehaviour mono = (MonoBehaviour)myLinkedObject;
				return mono.gameObject;
			}
			return null;
		}
	}
	
	/*=====================================
	 * 持ち主のキャラクター情報を返す charaBase持ちのみ
	 *=====================================*/
	public charaBase charaObject{
		get
		{
			// Exact type comparison: an object of a type derived from charaBase gives null here,
			// whereas TypeCheck or GetObject<T> would accept it.
			if(myLinkedObject != null && myLinkedObject.GetType().Equals( typeof(charaBase)) )
			{
				return (charaBase)myLinkedObject;
			}
			return null;
		}
	}
	
	public charaStatus statusObject{
		get
		{
			if(myLinkedObject != null && myLinkedObject.GetType().Equals( typeof(charaStatus)) )
			{
				return (charaStatus)myLinkedObject;
			}
			return null;
		}
	}
	
	public MapObject mapObject{
		get
		{
			if(myLinkedObject != null && myLinkedObject.GetType().Equals( typeof(MapObject)) )
			{
				return (MapObject)myLinkedObject;
			}
			return null;
		}
	}
	
	public MapRoute routeObject{
		get
		{
			if(myLinkedObject != null && myLinkedObject.GetType().Equals( typeof(MapRoute)) )
			{
				return (MapRoute)myLinkedObject;
			}
			return null;
		}
	}
	
	/*=====================================
	 * 持ち主のタイプを返す
	 *=====================================*/
	public System.Type GetObjectType()
	{
		
		return myLinkedObject.GetType();
	}
	public bool TypeCheck<T>()
	{
		// The is test accepts derived types and interfaces and is false for null.
		if(myLinkedObject != null && myLinkedObject is T)
		{
			return true;
		}
		return false;
	}
	
	/*=====================================
	 * 型修飾子を使って
	 *=====================================*/
	public T GetObject<T>()
	{
		if(myLinkedObject != null && myLinkedObject is T)
		{
			return (T)myLinkedObject;
		}
		// Gives null for reference types and zero or empty for value types when the cast does not
		// fit.
		return default(T);
	}
	
	public T GetObject<T>(IDUser.IDCategory category)
	{
		if(Category == category)
		{
			return GetObject<T>();
		}
		return default(T);
	}
	
	public T GetObject<T>(string key)
	{
		// Ordinal string equality, so a null Key only matches a null argument.
		if(Key == key)
		{
			return GetObject<T>();
		}
		return default(T);
	}
	
	public T GetObject<T>(IDUser.IDCategory category, string key)
	{
		if(Category == category && Key == key)
		{
			return GetObject<T>();
		}
		return default(T);
	}
}
