/*
 * Shows one spawn button for each unit type listed in the stage setting, lets the player choose a
 * map route by touching it, and spawns the pressed type at the map object stored in
 * OpenTriggerResult. Open builds and lays out the buttons and starts the route animation. OnTouch
 * stores the touched route in mCurrentRouteType and mCurrentRouteData, and CreateNiwatori reads
 * the route type from there. Each button is named after its type's enum name, and OnPushButton
 * parses that name back into the type. Close stops the route animation before the base close runs.
 */
using UnityEngine;
using System;

using static charaBase;

public class UICharacterCreate : AGUI {

    tk2dButton mCloseButton = null;

    /// <summary>
    /// Route picked by the last successful route touch and used by CreateNiwatori; until a route is
    /// touched it keeps the enum's default value.
    /// </summary>
    public MapRouteGuid.RouteType mCurrentRouteType;
    public MapRoute mCurrentRouteData;

    protected override void Open()
	{
        StageSetting setting = StageManager.Instance.Setting;

        for (int i = 0; i < setting.mListUseNiwatori.Count; ++i)
        {
            GameObject createButton = CreateCharacterButton();
            if (createButton)
            {
                NiwatoriType type = setting.mListUseNiwatori[i];

                tk2dSprite sprite = createButton.GetComponent< tk2dSprite >();
                if (sprite)
                {
                    sprite.spriteId = GetSpriteIdByNiwatoriType(sprite, type);
                    sprite.transform.localPosition = GetCreateButtonPosition(i, setting.mListUseNiwatori.Count, Vector3.zero);
                }

                tk2dButton button = createButton.GetComponent< tk2dButton >();
                if (button)
                {
                    button.buttonDownSprite = GetSpriteNameByNiwatoriType(type);
                    button.buttonUpSprite = GetSpriteNameByNiwatoriType(type);
                    button.buttonPressedSprite = GetSpriteNameByNiwatoriType(type);
                    // OnPushButton passes this enum name to Enum.Parse, so the name given here and
                    // that parse must match.
                    button.name = type.ToString();
                }
            }
        }

        MapRouteGuid.Instance.PlayRouteAnimation();

        base.Open();

        GameObject closeButton = CreateCloseButton();
        if (closeButton)
        {
            closeButton.transform.localPosition = Vector3.zero;
        }
	}

    public override void Close()
    {
        MapRouteGuid.Instance.StopRouteAnimation();

        base.Close();
    }

    protected override void OnTouch(float touchX, float touchY)
    {
        Pad.TouchResult touch = MapRouteGuid.Instance.GetTouchRoute(touchX, touchY);

        if (touch.isSuccess())
        {
            // Codes at or above RouteType.Num are not route types and leave the current route
            // unchanged.
            if (touch.code < (int)MapRouteGuid.RouteType.Num)
            {
                mCurrentRouteType = (MapRouteGuid.RouteType)touch.code;
                mCurrentRouteData = touch.route;

                MapRouteGuid.Instance.ChangeRouteAnimation(mCurrentRouteType);
            }
        }
        else
        {
            Vector2 scroll = StageScroller.Instance.GetScroll();

            // Only x and y count, because the centre's z is zeroed and the touch point is built
            // with z 0. The touch is offset by the stage scroll before it is compared with the
            // panel's position. For example, scroll (100,0) and touch (50,0) give (150,0), which
            // is 150 from a centre at the origin, so the panel stays open.
            Vector3 vCenter = transform.position;
            vCenter.z = 0.0f;

            Vector3 vTouch = new Vector3(touchX + scroll.x, touchY + scroll.y);

            float distance = Vector3.Distance(vCenter, vTouch);

            // A touch that hits no route and lands 200 units or more from the centre closes the
            // panel.
            if (distance >= 200)
            {
                Close();
            }
        }
    }

    protected override void OnPushButton(tk2dButton source)
    {
        if (isCloseButton(source))
        {
            Close();
        }
        else
        {
            // Unit buttons carry their type's enum name, set in Open; a name that is not a
            // NiwatoriType member makes Enum.Parse throw.
            NiwatoriType type = (NiwatoriType)Enum.Parse(typeof(NiwatoriType), source.name);

            CreateNiwatori(type);
        }
    }

    void CreateNiwatori(NiwatoriType type)
    {
        MapObject mapobj = OpenTriggerResult.mapobj;
        // The unit starts at the map object recorded in OpenTriggerResult, on the route last
        // chosen in OnTouch.
        charaStatics.createPlayerBasic(type, mapobj, mCurrentRouteType,true);
    }

    Vector3 GetCreateButtonPosition(int index, int maxNum, Vector3 centerPosition)
    {
        Vector3 position = centerPosition;

        // maxNum selects the layout, and a count of 0 or above 6 matches no case and returns
        // centerPosition unchanged. Two buttons get x -32 and 32. Three buttons get (-96,0),
        // (0,96) and (96,0), with index%2 raising the middle one. Cases 2 and 3 ignore
        // centerPosition.y, and case 1 ignores centerPosition entirely.
        switch (maxNum)
        {
            case 1:
                position = Vector3.zero;
                break;
            case 2:
                position = new Vector3(centerPosition.x - 32 + (64 * index), 0, 0);
                break;
            case 3:
                position = new Vector3(centerPosition.x - 96 + (96 * index), (index%2)*96, 0);
                break;
            case 4:
            case 5:
            case 6:
                // Four to six buttons take places on a hexagon; an index above 5 throws
                // IndexOutOfRangeException.
                position = new Vector2[]
                {
                    new Vector2(- 48,  64),
                    new Vector3(  48,  64),
                    new Vector3(- 96,   0),
                    new Vector3(  96,   0),
                    new Vector3(- 48, -64),
                    new Vector3(  48, -64),
                }[index];
                break;
        }

        return position;
    }

    string GetSpriteNameByNiwatoriType(NiwatoriType type)
    {
        string ret = "notfound";

        // Types without a case keep "notfound" as their sprite name.
        switch (type)
        {
            case NiwatoriType.L_Sword:      ret = "wepon1";     break;
            case NiwatoriType.L_Bow:        ret = "yumi01";     break;
            case NiwatoriType.L_Lance:      ret = "yari01";     break;

            case NiwatoriType.L_Medic:      ret = "medic00";    break;
            case NiwatoriType.M_Ninja:      ret = "ninja01";    break;

            case NiwatoriType.M_Samurai:    ret = "samurai01";  break;
        }

        return ret;
    }

    int GetSpriteIdByNiwatoriType(tk2dSprite sprite, NiwatoriType type)
    {
        return sprite.GetSpriteIdByName(GetSpriteNameByNiwatoriType(type));
    }

    GameObject CreateCharacterButton()
	{
        // Loads the prefab on every call and parents the copy to this panel; returns null when the
        // resource is missing.
        GameObject res = (GameObject)Resources.Load("UI/Stage/CreateCharacter");
		if(res)
		{
            GameObject obj = (GameObject)Instantiate(res);
            if (obj)
            {
                obj.transform.parent = transform;
            }

            return obj;
		}

        return null;
	}
}
