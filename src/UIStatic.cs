/*
 * Three static helpers that lazily build a board under UI_Anchor and register a map object with
 * CreateUI using a type code. The caller passes its current reference and stores the result.
 * Passing a live object returns it unchanged and skips the registration, so each board is
 * registered only when it is created.
 */
using UnityEngine;

public class UIStatic : MonoBehaviour {

    //キャラクター作成画面。
    public static GameObject CreateUI_Obj(GameObject m_UIObject, MapObject mapobj)
    {
        // Unity's null check also treats a destroyed object as null, so a destroyed board is
        // rebuilt.
        if (m_UIObject == null)
        {
            string m_Path = "UI/characreateBoard";
            GameObject prefab = (GameObject)Resources.Load(m_Path);
            m_UIObject = (GameObject)Instantiate(prefab);

            GameObject anchorObject = GameObject.Find("UI_Anchor");
            // Parenting keeps the board's world position.
            m_UIObject.transform.parent = anchorObject.transform;

            //先に登録
            CreateUI.setCreatePoint(mapobj, CreateUI.UI_CHARA);
        }
      

        return m_UIObject;
    } 

    public static GameObject CreateUI_Building_Obj(GameObject m_UIObject, MapObject mapobj)
    {
        if (m_UIObject == null)
        {
            string m_Path = "UI/BuildcreateBoard";
            GameObject prefab = (GameObject)Resources.Load(m_Path);
            m_UIObject = (GameObject)Instantiate(prefab);

            GameObject anchorObject = GameObject.Find("UI_Anchor");
            // Same pattern for the building board, registered as UI_BUILDING.
            m_UIObject.transform.parent = anchorObject.transform;

            //先に登録
            CreateUI.setCreatePoint(mapobj, CreateUI.UI_BUILDING);
        }
        return m_UIObject;
    } 
    
    public static GameObject CreateUI_Delete_Obj(GameObject m_UIObject, MapObject mapobj)
    {
        if(m_UIObject == null)
        { 
            string m_Path = "UI/DeleteBoard";
            GameObject prefab = (GameObject)Resources.Load(m_Path);
            m_UIObject = (GameObject)Instantiate(prefab);
            
            GameObject anchorObject = GameObject.Find("UI_Anchor");
            // Same pattern for the delete board, registered as UI_CANCEL.
            m_UIObject.transform.parent = anchorObject.transform;
            
            //先に登録
            CreateUI.setCreatePoint(mapobj, CreateUI.UI_CANCEL);
        }
        return m_UIObject;
    }
}
