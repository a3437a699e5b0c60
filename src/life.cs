/*
 * Draws a bar for a percentage. par, from 0 to 100, scales obj across, and the trailing down_par
 * scales down_obj and drains toward par after a drop. Chara bars also crop obj's UVs to the fill,
 * show a status icon, and destroy themselves after time seconds or when a result flow begins.
 * Other types only scale, and everything pauses while the game is stopped.
 */
using UnityEngine;

public class life : MonoBehaviour
{
    public GameObject obj;
    public GameObject down_obj;
    public GameObject status_obj;
    private float par = 100.0f;
    /// <summary>
    /// For Chara the trail starts at par; other types start at 0.
    /// </summary>
    private float down_par;
    public float time = 4.5f;
    /// <summary>
    /// Copied once in Start, so each crop is computed from the full bar.
    /// </summary>
    private Vector2[] saveUv;
    private float var_Width;
    /// <summary>
    /// 1 shows speed-down, 2 poison and 3 power-up; any other value leaves the icon unchanged.
    /// </summary>
    public int statusType = 0;
    /// <summary>
    /// For Chara, zero-scales the three sprites in Start and stops Update from restoring them.
    /// </summary>
    public bool noDamege = false;

	public LINE_TYPE LineType = LINE_TYPE.Chara;

    // Use this for initialization
    void Start()
    {
	    if( LineType == LINE_TYPE.Chara )
    	{
	        down_par = par;
		}

        // obj may carry a plain or a sliced sprite, and the mesh comes from whichever one is
        // present.
        tk2dSprite plainSprite = (tk2dSprite)obj.GetComponent(typeof(tk2dSprite));
        Mesh mesh = null;
        if (plainSprite == null)
        {
            tk2dSlicedSprite sliced = (tk2dSlicedSprite)obj.GetComponent(typeof(tk2dSlicedSprite));
            mesh = sliced.getMesh();
        }
        else
        {
            mesh = plainSprite.getMesh();
        }
        saveUv = mesh.uv;

        var_Width = saveUv[1].y - saveUv[0].y;
   	 
                //ダメージなしになら非表示に
            if( LineType == LINE_TYPE.Chara && noDamege )
        	{
                tk2dSprite sprite = (tk2dSprite)obj.GetComponent(typeof(tk2dSprite));
                sprite.scale = new Vector3(0, 0, 0);
                sprite = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
                sprite.scale = new Vector3(0, 0, 0);
                sprite = (tk2dSprite)down_obj.GetComponent(typeof(tk2dSprite));
                sprite.scale = new Vector3(0, 0, 0);
    	    }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.isGameResult())
        {
            down_par = 0;

            if (LineType == LINE_TYPE.Chara)
            {
                // On results, Chara bars are destroyed, while other types stay with the trail
                // zeroed.
                Destroy(gameObject);
            }

            return;
        }

        if (GameManager.isGameStop())
        {
            return;
        }

        if (par <= 0)
        {
            par = 0;
        }

        pardownMove();
        if (LineType == LINE_TYPE.Chara)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                Destroy(gameObject);
                return;
            }
            else if( !noDamege )
            {
                tk2dSprite sprite = (tk2dSprite)obj.GetComponent(typeof(tk2dSprite));
                sprite.scale = new Vector3(1, 1, 1);
                sprite = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
                sprite.scale = new Vector3(1, 1, 1);
            }
        }

        // For example, par 50 gives an x scale of 0.5; y and z come from this object's scale.
        Vector3 scale = new Vector3(0.01f * par, transform.localScale.y, transform.localScale.z);
        obj.transform.localScale = scale;
        scale = new Vector3(0.01f * down_par, transform.localScale.y, transform.localScale.z);
        down_obj.transform.localScale = scale;

        if (LineType == LINE_TYPE.Chara)
        {
            //体力値バー
            tk2dSprite plainSprite = (tk2dSprite)obj.GetComponent(typeof(tk2dSprite));
            Mesh mesh = null;
            if (plainSprite == null)
            {
                tk2dSlicedSprite sliced = (tk2dSlicedSprite)obj.GetComponent(typeof(tk2dSlicedSprite));
                mesh = sliced.getMesh();
            }
            else
            {
                mesh = plainSprite.getMesh();
            }

            // Only indices 0 to 3 are written, so the mesh needs at least four UVs; any beyond
            // that stay at zero.
            Vector2[] uvs = new Vector2[mesh.uv.Length];
            uvs[0].x = saveUv[0].x;
            uvs[0].y = saveUv[0].y;
            if (LineType == LINE_TYPE.Chara)
            {
                uvs[1].x = saveUv[1].x;
                // With par 50 and span w, the top V becomes saveUv[1].y - w/2.
                uvs[1].y = saveUv[1].y - var_Width + (var_Width * par) / 100;
            }
            else
            {
                uvs[1].x = saveUv[1].x;
                uvs[1].y = saveUv[1].y;
            }

            uvs[2].x = saveUv[2].x;
            uvs[2].y = saveUv[2].y;

            if (LineType == LINE_TYPE.Chara)
            {
                uvs[3].x = saveUv[3].x;
                uvs[3].y = saveUv[3].y - var_Width + (var_Width * par) / 100;
            }
            else
            {
                uvs[3].x = saveUv[3].x;
                uvs[3].y = saveUv[3].y;
            }
            mesh.uv = uvs;

            if( LineType == LINE_TYPE.Chara )
            {
                tk2dSprite mobj = (tk2dSprite)status_obj.GetComponent(typeof(tk2dSprite));
                if (statusType == 2)
                {
                    mobj.spriteId = mobj.GetSpriteIdByName("IconPoison");
                }
                else if (statusType == 1)
                {
                    mobj.spriteId = mobj.GetSpriteIdByName("IconSpeedDown");
                }
                else if (statusType == 3)
                {
                    mobj.spriteId = mobj.GetSpriteIdByName("IconPowerup");
                }
            }
        }
    }

    private void pardownMove()
    {
        if (down_par <= -1)
        {
            down_par = 0;
        }
        // Drains 5 units per second, so a fall from 80 to 50 takes 6 seconds. The check runs
        // before subtracting, so the trail can end up to one step below par.
        if (par < down_par)
        {
            down_par -= Time.deltaTime * 5;
        }

    }

    public void resetPar()
    {
        par = 0.0f;
        down_par = par;
    }

    public void setPar(float parVal)
    {
        // A drop leaves the trail to drain, while a rise lifts the trail to the new value unless
        // it is already higher.
        if (par > parVal)
        {
        }
        else
        {
            if (down_par <= parVal)
            {
                down_par = parVal;
            }
        }

        // This uses the old par. From 0, setPar(100) lifts the trail to 100, and this line then
        // resets it to 0.
        if (par <= 0 || down_par <= -1)
        {
            down_par = 0;
        }

        par = parVal;
    }

    /// <summary>
    /// Chara gets the timeout, UV crop and status icon; Status and Num get only the two scales.
    /// </summary>
    public enum LINE_TYPE
    {
        Chara,
        Status,
        Num,
    }
}
