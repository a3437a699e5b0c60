/*
 * Shows a character's name and description in two optional text meshes, and clears them on Hide.
 */
using UnityEngine;

public class DescriptionWindow : MonoBehaviour {

    public tk2dTextMesh TextName;
    public tk2dTextMesh TextDesc;

    private CharacterDescription.Description mCurrentDesc;

	// Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }

    public void ChangeDesc(CharacterDescription.Description desc)
    {
        // A null description leaves the text unchanged, but it is still stored in mCurrentDesc.
        if (desc != null)
        {
            if (TextName)
            {
                TextName.text = desc.name;
                TextName.Commit();
            }

            if (TextDesc)
            {
                TextDesc.text = desc.desc;
                TextDesc.Commit();
            }
        }

        mCurrentDesc = desc;
    }

    /// <summary>
    /// Only the text is cleared. mCurrentDesc keeps the last description.
    /// </summary>
    public void Hide()
    {
        if (TextName)
        {
            TextName.text = string.Empty;
            TextName.Commit();
        }

        if (TextDesc)
        {
            TextDesc.text = string.Empty;
            TextDesc.Commit();
        }
    }
}
