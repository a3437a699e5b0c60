/*
 * On creation, gives the effect a random 0 to 360 degree Z rotation and shifts its local position
 * randomly by up to 5 units per axis.
 */
using UnityEngine;

public class SamuraiZan : effectMove
{
    public override void createFirst(GameObject obj)
    {
        float rot = Random.Range(0f,360f);
        moveBase.setAngleZ(obj.transform, rot);
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + Random.Range(-5f,5f),obj.transform.localPosition.y + Random.Range(-5f,5f),obj.transform.localPosition.z + Random.Range(-5f,5f));
    }
}
