/*
 * Moves a projectile or effect object in one of four modes chosen by type, and applies its damage.
 * Start does one-time placement for the mode and runs its step once; Update then runs the same
 * step each frame unless the game is paused. Damage goes through hitConclusion: LargeHit applies
 * splash damage, and hit adds direct damage when a target is given. effectCreateHit spawns the
 * visual effects. Each mode removes its own object with DestroyObject, on a hit, on a missing
 * target or when its time runs out.
 */
using UnityEngine;

public class shotmove : moveBase
{
    /// <summary>
    /// Seconds between damage ticks of a poison cloud.
    /// </summary>
    private const float MAX_POIZON = 0.5f;

    /// <summary>
    /// Lifetime in seconds that Start gives a poison cloud, replacing life_time.
    /// </summary>
    private const float MAX_MOVE_POIZON_TIME = 12f;

    /// <summary>
    /// Seconds between changes of a poison cloud's drift direction and breathing phase.
    /// </summary>
    private const float MAX_MOVE_POIZON = 1.6f;

    public float Angle;

    public float speed;

    /// <summary>
    /// Looked up through charaStatics each time a mode needs the target, so the target's current
    /// position is always used.
    /// </summary>
    public int Target_Id;

	public int attack_Type;

    /// <summary>
    /// Splash radius passed to nearObjLarge; zero or less turns splash off. For poison it also sets
    /// the full cloud scale, Large / 150.
    /// </summary>
    public float Large;	
    
    public bool Rotation;

    public bool noChangeAngle;

    public GameObject hitEffect;

    public bool randamEffectAngle;

    public float effectAngle;

    /// <summary>
    /// BadStatus, attack_Type, shock and the element arrays are passed unchanged to
    /// charaStatus.Damage.
    /// </summary>
    public int BadStatus;

    public ShotType type;

    public int[] attackElementWeekType;

    public float[] attackElementWeekTypeRate;

    public bool shotFirst;

    /// <summary>
    /// Delay before a thunder bolt acts; Start sets it to a random 0 to 0.5 seconds.
    /// </summary>
    public float randomWaitTimer = 0;

    public float life_time = 15;

    /// <summary>
    /// A negative value flips which side LargeHit searches.
    /// </summary>
    public int attack = 10;

    public float nockPower = 0.07f;

    public float shock = 0.01f;

    public string effectName = string.Empty;

    public Vector3 effectBig = new Vector3(1, 1, 1);

    public int effectNum = 1;
    
    private float EffectDesTimer = 0;

    private tk2dAnimatedSprite animeData;

    private float poizonTimer;

    private bool poizonEnd;

    private float poizonMoveTimer;

    private bool poizonMoveEnd;

    private float randMoveX;

    private float randMoveY;

    void Start()
    {
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, Niwatower.PRI_EFFECT);

        this.animeData = (tk2dAnimatedSprite)base.gameObject.GetComponent(typeof(tk2dAnimatedSprite));

        if (this.type == ShotType.TYPE_POIZON)
        {
            this.life_time = MAX_MOVE_POIZON_TIME;
            this.PoizonMove();
            // Alpha starts near zero so the cloud fades in during PoizonMove's growth phase.
            this.animeData.color = new Color(1f, 1f, 1f, 0.01f);
        }
        else if (this.type == ShotType.TYPE_THUNDER)
        {
            // A target gone before the bolt starts removes it, as a gone target does a shot.
            charaStatus hitData = charaStatics.getIdObject_charaStatusCastam(this.Target_Id);
            if (hitData == null)
            {
                DestroyObject(base.gameObject);
                return;
            }

            // Scatters the bolt about 1.5 cells on each axis around the target's centre, so
            // several bolts do not land on one spot.
            float RANGE = (float)(Niwatower.CellSize * 3 / 2);

            base.transform.localPosition = new Vector3(hitData.getPoint().x + hitData.pointCenterX + Random.Range(-RANGE, RANGE), hitData.getPoint().y + hitData.pointCenterY + Random.Range(-RANGE, RANGE), hitData.getPoint().z);

            Library.AnimeStop(true, base.gameObject);

            this.randomWaitTimer = Random.Range(0.0f, 0.5f);

            this.ThunderMove();
        }
        else if (this.type == ShotType.TYPE_SHOT)
        {
            this.ShotMove();
        }
        else if (this.type == ShotType.TYPE_WEPON)
        {
            this.WeponMove();
        }

        EffectDesTimer += Time.deltaTime;

        if (EffectDesTimer >= 20)
        {
            Destroy(base.gameObject);
        }

    }


    void Update()
    {
        // While paused no mode steps, so none of the Time.deltaTime timers advance.
        if (GameManager.isGameStop())
        {
            Library.AnimeStop(true, base.gameObject);
            return;
        }


        Library.AnimeStop(false, base.gameObject);

        if (this.type == ShotType.TYPE_POIZON)
        {
            this.PoizonMove();
        }
        else if (this.type == ShotType.TYPE_THUNDER)
        {
            this.ThunderMove();
        }
        else if (this.type == ShotType.TYPE_SHOT)
        {
            this.ShotMove();
        }
        else if (this.type == ShotType.TYPE_WEPON)
        {
            this.WeponMove();
        }
    }

    private void ThunderMove()
    {
        if (this.randomWaitTimer > 0.0f)
        {
            this.randomWaitTimer -= Time.deltaTime;

            Library.AnimeStop(true, base.gameObject);

            return;
        }

        Library.AnimeStop(false, base.gameObject);

        // On the first active frame the bolt is lifted 150 units and moved 50 down in z. The
        // reverse shift before the hit puts it back on the struck point.
        if (this.shotFirst == false)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + 150, base.transform.localPosition.z - 50);
            this.shotFirst = true;
        }

        // Once the animation has played through one round, damage lands. The target is null, so
        // only LargeHit acts, and a bolt whose Large is zero or less deals no damage.
        if (this.animeData.Get_A_round_Anime() == true)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y - 150, base.transform.localPosition.z + 50);

            this.hitConclusion(null);

            this.effectCreateHit(null);

            DestroyObject(base.gameObject);
        }
    }

    private void WeponMove()
    {
        // Hits on its first step and removes itself, with no travel. If the target is gone,
        // hitConclusion gets null and only splash around the weapon's own position applies.
        if (this.shotFirst == false)
        {
            charaStatus hitData = charaStatics.getIdObject_charaStatusCastam(this.Target_Id);

            this.shotFirst = true;

            this.hitConclusion(hitData);
            DestroyObject(base.gameObject);
        }
    }

    private void PoizonMove()
    {
        if (this.shotFirst == false)
        {
            charaStatus hitData = charaStatics.getIdObject_charaStatusCastam(this.Target_Id);

            this.shotFirst = true;

            // A target gone before the cloud starts removes it, as a gone target does a shot.
            if (hitData == null)
            {
                DestroyObject(base.gameObject);
                return;
            }

            // The cloud lands within a quarter cell of the target's centre and starts at scale 0.
            float rang = (float)(Niwatower.CellSize / 4);
            base.transform.localPosition = new Vector3(hitData.getPoint().x + hitData.pointCenterX + Random.Range(-rang, rang), hitData.getPoint().y + hitData.pointCenterY + Random.Range(-rang, rang), hitData.getPoint().z);
            base.transform.localScale = new Vector3(0f, 0f, 1f);
        }

        // After life_time runs out the cloud loses a third of full alpha per second. The drift,
        // breathing and damage ticks below keep running during the fade.
        if (this.poizonEnd)
        {
            this.animeData.color = new Color(1f, 1f, 1f, this.animeData.color.a - (Time.deltaTime / 3));
            if (this.animeData.color.a <= 0)
            {
                DestroyObject(base.gameObject);
            }
        }
        else
        {
            // Growth phase, the first two seconds of the 12-second life. Alpha rises to a cap of
            // 0.8, and scale grows by Large/300 per second up to Large/150. With Large 150 the
            // target scale is 1 at 0.5 per second, reached as life_time passes 10.
            if (this.life_time >= 10)
            {
                if (this.animeData.color.a < 0.8f)
                {
                    this.animeData.color = new Color(1f, 1f, 1f, this.animeData.color.a + (Time.deltaTime / 4));

                    if (this.animeData.color.a >= 0.8f)
                    {
                        this.animeData.color = new Color(1f, 1f, 1f, 0.8f);
                    }
                }

                if (base.transform.localScale.x <= this.Large / 150)
                {
                    base.transform.localScale = new Vector3(base.transform.localScale.x +
                                                            ((this.Large * Time.deltaTime) / 300), base.transform.localScale.y +
                                                            ((this.Large * Time.deltaTime) / 300), 1f);
                }
                else
                {
                    base.transform.localScale = new Vector3(this.Large / 150, this.Large / 150, 1f);
                }
            }
        }

        this.poizonMoveTimer += Time.deltaTime;

        // Every 1.6 seconds a new drift of up to 0.13 units per axis is picked and the breathing
        // phase flips. The drift is zero until the first pick. It is added every frame without
        // time scaling.
        if (this.poizonMoveTimer >= MAX_MOVE_POIZON)
        {
            this.randMoveX = Random.Range(-0.13f, 0.13f);

            this.randMoveY = Random.Range(-0.13f, 0.13f);

            if (this.poizonMoveEnd == false)
            {
                this.poizonMoveEnd = true;
            }
            else
            {
                this.poizonMoveEnd = false;
            }

            this.poizonMoveTimer = 0f;
        }

        // The two phases mirror each other. One raises alpha by 2 per second and shrinks scale by
        // 1/34 per second; the other does the reverse.
        if (this.poizonMoveEnd == false)
        {
            this.animeData.color = new Color(1f, 1f, 1f, this.animeData.color.a + (Time.deltaTime * 2));

            base.transform.localScale = new Vector3(base.transform.localScale.x - (Time.deltaTime / 34.0f), base.transform.localScale.y - (Time.deltaTime / 34.0f), 1f);
            base.transform.localPosition = new Vector3(base.transform.localPosition.x + this.randMoveX, base.transform.localPosition.y + this.randMoveY, base.transform.localPosition.z);

        }
        else
        {
            this.animeData.color = new Color(1f, 1f, 1f, this.animeData.color.a - (Time.deltaTime * 2));

            base.transform.localScale = new Vector3(base.transform.localScale.x + (Time.deltaTime / 34.0f), base.transform.localScale.y + (Time.deltaTime / 34.0f), 1f);
            base.transform.localPosition = new Vector3(base.transform.localPosition.x + this.randMoveX, base.transform.localPosition.y + this.randMoveY, base.transform.localPosition.z);
        }

        this.poizonTimer += Time.deltaTime;

        // Every 0.5 seconds the cloud deals splash damage around its current position. A null
        // target makes this splash-only, with none of LargeHit's target-based filters.
        if (Mathf.Abs(this.poizonTimer) >= MAX_POIZON)
        {
            this.poizonTimer = 0f;
            this.hitConclusion(null);
        }
        this.life_time -= Time.deltaTime;
        if (this.life_time <= 0)
        {
            this.poizonEnd = true;
        }
    }

    private void ShotMove()
    {
        // The target is looked up every frame, so the shot homes on its current centre. A vanished
        // target removes the shot without a hit.
        charaStatus hitData = charaStatics.getIdObject_charaStatusCastam(this.Target_Id);

        if (hitData == null)
        {
            DestroyObject(base.gameObject);
            return;
        }
            
        Vector3 targetPos = new Vector3(hitData.getPoint().x + hitData.pointCenterX, hitData.getPoint().y + hitData.pointCenterY, hitData.getPoint().z);
        base.gotoTarget(base.transform.localPosition, targetPos, this.speed, true);

        if (this.noChangeAngle)
        {

        }
        else if (this.Rotation) // 回転弾
        { 
            // Spins 15 degrees per frame. Angle is also what hit passes as knockback direction, so
            // a spinning shot knocks back along whatever angle it has reached.
            this.Angle += -15f;
            moveBase.setAngleZ(base.gameObject.transform, this.Angle);
        }
        else
        {
            // Faces the target: 180 is added to the computed angle and taken off again when the
            // target lies to the right.
            float tangle = 180.0f + moveBase.getTargetAngle(base.transform.localPosition, targetPos);

            if (base.transform.localPosition.x < targetPos.x)
            {
                tangle -= 180.0f;
            }

            moveBase.setAngleZ(base.gameObject.transform, tangle);
        }

        float targetDesitans = moveBase.getDestans(base.transform.localPosition, targetPos);

        // The hit radius is twice the speed, so a shot with speed 5 hits within 10 units.
        if (targetDesitans <= this.speed * 2)
        {
            this.hitConclusion(hitData);
            DestroyObject(base.gameObject);
        }

        // A shot that never reaches its target is removed after life_time seconds, 15 by default.
        this.life_time -= Time.deltaTime;
        if (this.life_time <= 0)
        {
            DestroyObject(base.gameObject);
        }
    }

    private void hitConclusion(charaStatus obj)
    {
        // Splash is resolved before the direct hit. LargeHit gets the direct target so it can skip
        // it.
        this.LargeHit(obj);

        if (obj != null)
        {
            this.hit(obj);
        }

    }

    private void hit(charaStatus obj)
    {
        this.hit(obj, false);
    }

    private void hit(charaStatus obj, bool noEffect)
    {
        if (obj == null)
        {
            return;
        }


        obj.Damage(this.attack, this.attack_Type, this.shock, this.BadStatus, this.attackElementWeekType, this.attackElementWeekTypeRate);


        // Knockback uses the shot's stored Angle, not the angle from the shot to the target.
        obj.setNockBack(this.nockPower, this.Angle);

        if (this.hitEffect != null && noEffect == false)
        {

            // Spawns effectNum effects, each with its own random jitter. Splash hits pass noEffect
            // and spawn none.
            for (int i = 0; i < this.effectNum; i++)
            {
                this.effectCreateHit(obj);
            }
        }
    }

    private void effectCreateHit(charaStatus obj)
    {
        // charaStatics.createEffectOk can refuse, and then no effect is created.
        if (charaStatics.createEffectOk() == false)
        {
            return;
        }

        GameObject effect = (GameObject)Object.Instantiate(this.hitEffect);

        // Puts the effect 101 to 200 units below this object's z (the int overload of Random.Range
        // excludes 0), then clamps it to no lower than PRI_EFFECT. With z -200 the range is -400
        // to -301 before the clamp.
        float addZ = base.transform.localPosition.z - 100 + Random.Range(-100, 0);

        if (addZ <= Niwatower.PRI_EFFECT)
        {
            addZ = Niwatower.PRI_EFFECT;
        }

        // Jitters x and y by -10 to 9 units so repeated effects do not overlap exactly.
        Vector3 pos = new Vector3(base.transform.localPosition.x + Random.Range(-10, 10), base.transform.localPosition.y + Random.Range(-10, 10), addZ);
        effect.transform.localPosition = pos;

        effect.transform.localScale = this.effectBig;


        if (this.randamEffectAngle)
        {
            moveBase.setAngleZ(effect.transform, Random.Range(0, 360));
        }
        else
        {
            Vector3 target;
            if (obj == null)
            {
                target = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
            }
            else
            {
                target = new Vector3(obj.getPoint().x + obj.pointCenterX, obj.getPoint().y + obj.pointCenterY, obj.getPoint().z);
            }


            // A target to the right mirrors the effect on x and turns it by effectAngle; otherwise
            // it turns by -effectAngle. A null target compares against this object itself, so the
            // unmirrored branch is taken.
            if (base.transform.localPosition.x < target.x)
            {
                effect.transform.localScale = new Vector3(effect.transform.localScale.x * -1f, effect.transform.localScale.y, effect.transform.localScale.z);
                moveBase.setAngleZ(effect.transform, this.effectAngle);
            }
            else
            {
                moveBase.setAngleZ(effect.transform, this.effectAngle * -1f);
            }
        }




    }

    private void LargeHit(charaStatus obj)
    {
        if (this.Large <= 0)
        {
            return;
        }

        // The side to search depends on the sign of attack and on the tag. Attack 10 tagged
        // player_attack searches enemies; attack -5 with the same tag does not; any other tag
        // passes false.
        bool hitsEnemies = false;

        if (this.attack >= 0)
        {
            if (base.gameObject.tag == "enemy_attack")
            {
                hitsEnemies = false;
            }
            else if (base.gameObject.tag == "player_attack")
            {
                hitsEnemies = true;
            }
        }
        else
        {
            if (base.gameObject.tag == "enemy_attack")
            {
                hitsEnemies = true;
            }
            else if (base.gameObject.tag == "player_attack")
            {
                hitsEnemies = false;

            }
        }

        // With a direct target its id goes to nearObjLarge; with none, -1 is passed.
        int excludeId = this.Target_Id;

        if (obj == null)
        {
            excludeId = -1;
        }


        charaStatus[] topChara = charaStatics.nearObjLarge(hitsEnemies, base.transform.localPosition, excludeId, this.Large);

        for (int topChara_index = 0; topChara_index < topChara.Length; topChara_index++)
        {
            if (topChara[topChara_index] == null)
            {
                continue;
            }

            // These filters apply only when there is a direct target. The invincibility check
            // reads the direct target, so an invincible one skips every splash victim. Shots and
            // weapons also skip buildings and castles.
            if (obj != null)
            {
                if (obj.get_i_ID() == topChara[topChara_index].get_i_ID())
                {
                    continue;
                }

                if (obj.get_Invincibility())
                {
                    continue;
                }

                if (this.type != shotmove.ShotType.TYPE_POIZON && this.type != shotmove.ShotType.TYPE_THUNDER)
                {
                    if (topChara[topChara_index].get_charaType() == charaStatus.CHARATYPE.Building
                        || topChara[topChara_index].get_charaType() == charaStatus.CHARATYPE.Castle)
                    {
                        continue;
                    }
                }
            }
            // Splash victims take full damage and knockback but get no hit effect.
            this.hit(topChara[topChara_index], true);
        }
    }

    /// <summary>
    /// Set per prefab. Unity stores enum fields by number, so reordering these members changes the
    /// mode of existing objects.
    /// </summary>
    public enum ShotType
    {
        TYPE_SHOT,
        TYPE_WEPON,
        TYPE_THUNDER,
        TYPE_POIZON

    }
}
