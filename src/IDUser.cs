/*
 * Gets a unique ID from StageCasher under this object's category and key, registering in Start and
 * releasing on destroy. Reading the ID property registers first if no ID is held yet.
 */
using UnityEngine;

/// <summary>
/// ユニークID
/// </summary>
public class IDUser : MonoBehaviour {

    IDNetwork myIDNet;
    public int showID;
    public enum IDCategory
    {
        Missing = 0,
        PlayerBase,
        PlayerCharacter,
        EnemyBase,
        EnemyBuilding,
        EnemyCharacter,
        Route,
        Effect,
        Trap,
        PlayerStatus,
        EnemyStatus,
        MapObjectStatus,
        UI,
    };

    public IDCategory myCategory;
    public string myKey;

    public int ID
    {
        get
        {
            if (myIDNet == null)
            {
                RegistryID();
            }
            return myIDNet.ID;
        }
    }

    //開始時及びOnActiveから呼び出す
    public void RegistryID()
    {
        // Any earlier ID is released first, so calling this again swaps IDs instead of holding
        // two.
        UnregistryID();
        myIDNet = StageCasher.CreateNewID(this, myCategory);
        myIDNet.Key = myKey;
        // Public copy of the current ID number.
        showID = myIDNet.ID;
    }

    //破棄時及びOnNoActiveから呼び出す
    public void UnregistryID()
    {
        if (myIDNet != null)
        {
            myIDNet.Release();
            myIDNet = null;
        }
    }

	void Start () {
        RegistryID();
	}

    void OnDestroy()
	{
        UnregistryID();
	}
}
