/*
 * Base component for saving and loading a set of named values with the ES2 library. A subclass
 * fills mListSaveLoadParameter with SaveLoadParameter entries, each holding callbacks that get,
 * set, save and load one value. SaveTo and LoadFrom walk that list against the current FileName.
 * Character data is gathered before the per-value saves and applied after the per-value loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveBase : MonoBehaviour
{
	public enum SaveLocation
	{
		SaveData,
		Web
	}

	public interface ISaveLoad
	{
		void Save( string name );
		void Load( string name );
	}

	/// <summary>
	/// Wraps one value by name. The value is not stored here; it is reached only through the getter
	/// and setter callbacks, so it reflects the live field.
	/// </summary>
	public class SaveLoadParameter<T> : ISaveLoad
	{
		public delegate void callbacksetter( T param );
		public delegate T callbackgetter();
		public delegate void callbacksave( string tag );
		public delegate T callbackload( string tag );

		private string name;
		private callbacksetter setter;
		private callbackgetter getter;
		private callbacksave saver;
		private callbackload loader;

		public SaveLoadParameter( string name,T paramater,callbacksetter setter,callbackgetter getter,callbacksave saver,callbackload loader )
		{
			this.name = name;
			this.setter = setter;
			this.getter = getter;
			this.saver = saver;
			this.loader = loader;
		}
		public string Name
		{
			get{ return name; }
		}
		public T Parameter
		{
			get{
				// With no getter this yields default(T), such as 0 or null; with no setter,
				// assigning only logs an error.
				if( getter == null ) return default(T);
				return getter();
			}
			set
			{
				if( setter == null ) Library.LogError("セッターが登録されていません Name[" + Name + "]");
				else setter(value);
			}
		}
		public void Load( string filepath )
		{
			Library.LogConsole(filepath + " UDLoad " + Name);
			// Appends ?tag=Name to the file path, ES2's form for keeping several values in one
			// file under separate tags. The loaded value goes through the setter.
			Parameter = loader(filepath+"?tag="+Name);
		}
		public void Save( string filepath )
		{
			Library.LogConsole(filepath + " UDSave " + Name);
			saver(filepath+"?tag="+Name);
		}
	}

	public string FileName = "Unknown";
	/// <summary>
	/// Must be filled before SaveTo or LoadFrom, because both iterate it without a null check.
	/// </summary>
	public List<ISaveLoad> mListSaveLoadParameter;

	public void SaveTo( SaveLocation location )
	{
		switch (location) {
		case SaveLocation.SaveData: SaveToData(); break;
		case SaveLocation.Web:		SaveToWeb(); break;
		}
	}
	private void SaveToData()
	{
		//データセーブ前にキャラ状況を保存させる。
		charaStatics.setSaveCharacterData();
		
		// Runs after setSaveCharacterData so that character data is current when it is written.
		foreach( ISaveLoad data in mListSaveLoadParameter )
		{
			data.Save( FileName );
		}
	}
	private void SaveToWeb()
	{

	}
	public void LoadFrom( SaveLocation location ) {
		switch (location) {
		case SaveLocation.SaveData: LoadFromSaveData(); break;
		case SaveLocation.Web:		LoadFromWeb(); break;
		}
		// After any load, writes the current sound-effect setting back through its own setter, so
		// whatever that setter applies takes effect even when nothing was loaded.
		UserData.Instance.set_setting_se( UserData.Instance.get_setting_se() );
	}
	public bool LoadFromSaveData()
	{
		// A missing file returns false before any value or character data is touched, leaving
		// current state in place.
		if( !ES2.Exists(FileName) ) return false;

		foreach( ISaveLoad data in mListSaveLoadParameter )
		{
			data.Load( FileName );
		}
		
		//loadの後にセットさせる。
		charaStatics.setLoadCharacterData();

		return true;
	}
	public bool LoadFromWeb()
	{

		return false;
	}

	/// <summary>
	/// Empty by default; subclasses may override it.
	/// </summary>
	public virtual void CreateDefaultSaveData()	{}

	public bool ExistSaveData()
	{
		return ES2.Exists( FileName );
	}
}
