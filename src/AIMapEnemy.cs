/*
 * Drives an enemy base on the map. In Start it removes itself if the stage clear level is too low,
 * scales its stats by that level and loads the prefabs of the characters it can spawn; each Update
 * then ticks timers and spawns characters toward the player base. Spawning spends a ManPower
 * budget that refills every eight seconds and loses a point every sixty. A cooldown array is
 * indexed like enemyDatas and enemyDataStatus. TurnAI picks one of four AIType modes every
 * enemy_turn_time_Max seconds, and turnMove runs that mode each frame; erase-type bases instead
 * spawn one burst after a second in the active area and destroy themselves.
 */
using UnityEngine;

public class AIMapEnemy : MonoBehaviour {
    public enum AIType{
        TYPE_NORMAL = 0,//無
        TYPE_DEFENSE,//立てこもり
        TYPE_REST,//回復
        TYPW_TECHONOLOGY,//技術
    };
	/// <summary>
	/// Seconds between addPower calls, which add ManPowerAdd up to ManPowerMax.
	/// </summary>
	const float enemy_PowerAdd_time_Max = 8.0f;
	/// <summary>
	/// Seconds between one-point ManPower decreases in powerAdd_Decrease.
	/// </summary>
	const float enemy_PowerAdd_time_Max_decreases = 60.0f;
	
	/// <summary>
	/// Cap on enem_num; Start raises it by half the clear level and clamps it to 10.
	/// </summary>
	public int enemy_max = 2;
	/// <summary>
	/// Count of characters this base has spawned; createCharacter increments it and refuses once it
	/// reaches enemy_max.
	/// </summary>
	public int enem_num;
    public float enemy_turn_time_Max = 5.1f;
	
    /// <summary>
    /// Minimum stage clear level for this base to exist; a higher value removes it in Start and
    /// idles it in Update.
    /// </summary>
    public int create_ClearLv = 0;
    public float enemy_turn_time = 0.0f;

	/// <summary>
	/// Prefab names under Resources/chara; Start builds enemyCrateTimer and enemyDataStatus with
	/// the same length and indexing.
	/// </summary>
	public string[] enemyDatas;
	public float[] enemyCrateTimer;
	public charaStatus[] enemyDataStatus;

	//自身のステータス
	charaStatus o_Status;
	/// <summary>
	/// Delay before regular spawning starts, counted down in Update and seeded from the status
	/// component's wait-stop timer.
	/// </summary>
	public float waitCreateTimer;
    float debugEraseTimer;

	//現在の思考
	public AIType Now_AI_type = AIType.TYPE_REST;

	/// <summary>
	/// Spawn budget: each spawn subtracts the character's creation cost, and Start fills it to the
	/// scaled ManPowerMax.
	/// </summary>
	int ManPower = 10;
	public int ManPowerMax = 50;
	public int ManPowerAdd = 4;
    /// <summary>
    /// Higher values make TurnAI favour technology mode and lower the refusal chance for high
    /// charaAILV characters in createCharacter.
    /// </summary>
    public int ThinkingLv = 0;
    /// <summary>
    /// Passed to charaStatics.createEnemyBasic for every spawn.
    /// </summary>
    public int CreateLv = 0;

    float enemy_PowerAdd_time = 0.0f;
    float enemy_PowerAdd_time_decreases = 0.0f;

	//	MapObject
	MapObject map;

	/// <summary>
	/// BASE_DEFENSE and the two erase bases change the spawn flag in createCharacter; erase bases
	/// also take the one-shot spawn path in Update.
	/// </summary>
	public AIBASE Now_AIBASE;
	public enum AIBASE
	{
		BASE_NORMAL = 0,
		BASE_DEFENSE,
		BASE_ATTACK,
        BASE_CREATE_ELASE,
        BASE_CREATE_ELASE_ATTACK,
	};


	void Start()
	{
        if( ! Editter.isLaunchEditter() )
        {
            if( create_ClearLv > StageData.getClearLv() )
            {
                Library.LogTrade("create_ClearLv" + create_ClearLv
                    + "StageData.getClearLv()" + StageData.getClearLv() );
                Library.LogTrade("DES1" + gameObject.name);
                Destroy(gameObject);
                return;
            }
        }
        

        // Erase bases are scaled to zero, so they stay invisible until they spawn and destroy
        // themselves.
        if (Now_AIBASE == AIBASE.BASE_CREATE_ELASE
            || Now_AIBASE == AIBASE.BASE_CREATE_ELASE_ATTACK)
        {
            transform.localScale = new Vector3(0, 0, 0);
        }
		o_Status = GetComponent<charaStatus>();
		//キャラクターリストの読み込み
		//存在確認
		enemyDataStatus = new charaStatus[enemyDatas.Length];
		for (int i = 0; i < enemyDatas.Length; i++)
		{
			string prefabPath = "chara/" + enemyDatas[i];
			// Loaded from Resources/chara/<name>. A missing prefab is logged and its entry left
			// null, so the spawn rolls skip it.
			GameObject prefab = (GameObject)Resources.Load(prefabPath);
			if (prefab == null)
			{ Library.LogTrade("AIChara " + prefabPath); continue; }
			enemyDataStatus[i] = prefab.GetComponent<charaStatus>();
		}
		//クールタイムの初期化
		enemyCrateTimer = new float[enemyDatas.Length];

		map = GetComponent<MapObject>();
        //ステージ毎に敵を強くする

        if (ManPowerMax > 0)
        {
            // Worked example at clear level 2 from defaults: ManPowerMax becomes 50 + 50*2/3 (33
            // by integer division) = 83, ThinkingLv rises by 6, CreateLv by 4 + 3 = 7, enemy_max
            // becomes 3 and ManPowerAdd 6. None of this applies unless ManPowerMax starts
            // positive.
            ManPowerMax += ManPowerMax * StageData.getClearLv() / 3;
            ThinkingLv += StageData.getClearLv() * 3;
            CreateLv += StageData.getClearLv() * 2;
            if (StageData.getClearLv() >= 2)
            {
                CreateLv += 3;
            }
            enemy_max += StageData.getClearLv() / 2;
            if (enemy_max >= 10)
            {
                enemy_max = 10;
            }
            ManPowerAdd += StageData.getClearLv() ;
        }
        ManPower = ManPowerMax;
        // Life maximum becomes (1 + clear level) times getLifeMAX, e.g. 100 at level 2 gives 300,
        // and life is refilled to it.
        o_Status.i_lifeMax = o_Status.getLifeMAX() + StageData.getClearLv() * o_Status.getLifeMAX();
        o_Status.i_life = o_Status.i_lifeMax;
		//生成開始時期を設定する
		waitCreateTimer = o_Status.get_waitStopTimer();
	}

	void Update()
	{
        // A dead base stops all activity, timers included.
        if (o_Status != null)
        {
            if (o_Status.get_now_status() == charaStatus.NowStatus.Dead)
            {
                return;
            }
        }

        if (!Editter.isLaunchEditter())
        {
            debugEraseTimer += Time.deltaTime;
        }
        
        // Covers bases kept in Start because an editor was active then.
        if (create_ClearLv > StageData.getClearLv())
        {
            return;
        }

        // Bases at or past the left edge of the current area are destroyed.
        if( transform.localPosition.x <= MapArea.Instance.mCurrentAreaRect.PositionLeft)
        {
            Destroy(gameObject);
            return;
        }

		// Spawn permission and pause are checked before the shared route lookup, and the route is
		// searched only while none is stored.
		if (!StageManager.isCreateEnemyObject(gameObject.tag))		{ return; }
		if (GameManager.isGameStop())	{ return; }
		if (Niwatower.EnemyRoute == null)
		{
			setEnemyRoute();
		}

        // Everything below runs only while this base lies inside the current map area.
        if (!MapArea.Instance.isExistInCurrentArea(map))
        {
            return;
        }
        // Outside an editor, erase bases spawn a burst of enemyDatas[0] one second after entering
        // the area and then destroy this object. Under an editor, BASE_CREATE_ELASE idles and
        // BASE_CREATE_ELASE_ATTACK falls through to the regular logic.
        if( !Editter.isLaunchEditter() )
        {
            if (Now_AIBASE == AIBASE.BASE_CREATE_ELASE
                || Now_AIBASE == AIBASE.BASE_CREATE_ELASE_ATTACK)
            {
                enemy_turn_time_Max = 1.0f;
                enemy_turn_time += Time.deltaTime;
                if (enemy_turn_time >= 1.0f)
                {
                    int score = ThinkingLv +  Random.Range( 0 , 10);
                    // Runs at least once, then keeps going while score exceeds charaAILV, taking
                    // 1.5 times charaAILV off per pass and stopping after pass enemy_max. Example:
                    // ThinkingLv 6, roll 4, charaAILV 2, enemy_max 3 gives scores 10, 7, 4, 1, so
                    // three spawn attempts.
                    for (int i = 0; i == 0 || score > enemyDataStatus[0].charaAILV; i++)
                    {
                        if (createCharacter(0))
                        { }
                        score -= enemyDataStatus[0].charaAILV * 3 / 2;
                        if (i >= enemy_max)
                        {
                            break;
                        }
                    }
                    Library.LogTrade("DES2");
                    Destroy(gameObject);
                }
                return;
            }
        }

        if (Now_AIBASE == AIBASE.BASE_CREATE_ELASE)
        {
            return;
        }
        // ManPower decay keeps running during the start delay.
        powerAdd_Decrease();

        if (waitCreateTimer >= 0.0f)
		{
			waitCreateTimer -= Time.deltaTime;
			return;
		}
        // Only bases whose MapObject status marks them as an enemy with life left go on.
        if (map.Status == null) { return; }

        if (!map.Status.getisEnemy()) { return; }
        if (map.Status.getLife() <= 0) { return; }
        
		// The current mode acts every frame, while the mode itself is chosen again every
		// enemy_turn_time_Max seconds, 5.1 by default.
		turnMove();
		enemy_turn_time += Time.deltaTime;
		if (enemy_turn_time >= enemy_turn_time_Max)
		{
			enemy_turn_time = 0.0f;
			TurnAI();
		}
        // While chasing, spawn cooldowns and ManPower refill are paused.
        if (o_Status != null)
        {
            if (o_Status.get_now_status() == charaStatus.NowStatus.Chase)
            {
                return;
            }
        }
		
		createIntrval();

		enemy_PowerAdd_time += Time.deltaTime;
		if (enemy_PowerAdd_time >= enemy_PowerAdd_time_Max)
		{
			enemy_PowerAdd_time = 0.0f;
			addPower();
		}
	}


    /// <summary>
    /// Every 60 accumulated seconds ManPower drops by one, never below zero.
    /// </summary>
    void powerAdd_Decrease()
    {
        enemy_PowerAdd_time_decreases += Time.deltaTime;
        if (enemy_PowerAdd_time_decreases >= enemy_PowerAdd_time_Max_decreases)
        {
            enemy_PowerAdd_time_decreases = 0;
            if (ManPower >= 1)
            {
                ManPower--;
            }
        }
    }

	/// <summary>
	/// Returns true only when a character was spawned. Regular bases must pass, in order, the spawn
	/// cap, a zero cap, the charaStatics check, the cooldown, the ManPower cost and an intelligence
	/// roll; erase bases check only the spawn cap. Both need the shared enemy route and use its
	/// first entry.
	/// </summary>
	bool createCharacter(int index)
	{
		if (enem_num >= enemy_max)                    { return false; }
		
        if (Now_AIBASE != AIBASE.BASE_CREATE_ELASE && Now_AIBASE != AIBASE.BASE_CREATE_ELASE_ATTACK)
        {
            if (enemy_max == 0) { return false; }
            //消費電力[0][1][2]
            if (!charaStatics.EnemyCreateOK()) { return false; }
            //クールタイム
            if (getCreateIntrVal(index) > 0.0f) { return false; }
            //戦力
            if (enemyDataStatus[index].BaseTable.GetCreateCostMoney() > getManPower()) { return false; }
            //知性考慮　知性が低いのに上位キャラは出せない
            int result = enemyDataStatus[index].charaAILV - ThinkingLv;
            // With result = charaAILV - ThinkingLv and a roll of 0 to 99: result 2 refuses on
            // rolls 0 to 20 (21%), result 0 refuses only on roll 0, and a negative result never
            // refuses.
            if (result * 10 >= Random.Range(0, 100)) { return false; }
        }
        else
        {
            Library.LogTrade("ERASEcreate");
        }

		//	MapObject
		MapObject map = GetComponent<MapObject>();

		//	MapRoute
		MapRoute[] mapRouteEnemy = Niwatower.EnemyRoute;
		if (mapRouteEnemy == null) { Library.LogTrade("NOTCREATE");	return false;	}
		if (mapRouteEnemy.Length == 0) { Library.LogTrade("NOTCREATE1");	return false;	}
		// turnFlag is the last argument to createEnemyBasic: defense mode sets it on rolls 51 to
		// 99, BASE_DEFENSE and BASE_CREATE_ELASE always set it, and BASE_CREATE_ELASE_ATTACK sets
		// it one time in three.
		bool turnFlag = false;
		if (getNow_AI_type() == AIType.TYPE_DEFENSE && Random.Range(0, 100) > 50)
		{
			turnFlag = true;
		}
		if (Now_AIBASE == AIBASE.BASE_DEFENSE)
		{
			turnFlag = true;
		}
        else if (Now_AIBASE == AIBASE.BASE_CREATE_ELASE)
        {
            turnFlag = true;
        }
        else if (Now_AIBASE == AIBASE.BASE_CREATE_ELASE_ATTACK)
        {
            int rand = Random.Range(0, 3);
            if (rand == 0)
            {
                turnFlag = true;
            }
        }
		GameObject generateObject = charaStatics.createEnemyBasic(enemyDatas[index], CreateLv, map, mapRouteEnemy[0], false, turnFlag);
		if (generateObject == null)	{ return false; }
		// Offsets the spawn by a whole number from -4 to 3 on x and y, since the integer Range
		// excludes its maximum.
		generateObject.transform.localPosition = new Vector3(generateObject.transform.localPosition.x + Random.Range(-4, 4),
			generateObject.transform.localPosition.y + Random.Range(-4, 4),
			generateObject.transform.localPosition.z);
		charaStatus spawned = generateObject.GetComponent<charaStatus>();
		//コストを徴収

        setCreateIntrVal(index);
        setManPower(getManPower() - spawned.BaseTable.GetCreateCostMoney());
		enem_num++;
		return true;
	}

	/// <summary>
	/// Counts each positive cooldown down by the frame time; a value may end slightly below zero,
	/// which still counts as ready.
	/// </summary>
	void createIntrval()
	{
		for (int i = 0; i < enemyCrateTimer.Length; i++)
		{
			if (enemyCrateTimer[i] > 0.0f)
			{
				enemyCrateTimer[i] -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Chooses the next AIType in the order rest, defense, technology, then normal, each by
	/// comparing a threshold with a random roll. Also resets Ai_time so the new mode starts its
	/// interval from zero.
	/// </summary>
	void TurnAI()
	{
		Ai_time = 0.0f;
        int life = o_Status.getLife();
        int lifemax = o_Status.getLifeMAX();
        // The 0.0001 offset keeps the later divisions by lifeRatio finite when life is zero.
        float lifeRatio = (float)life / (float)lifemax + 0.0001f;
        Vector3 playerpos = new Vector3(gameObject.transform.localPosition.x + o_Status.pointCenterX,
                                        gameObject.transform.localPosition.y + o_Status.pointCenterY, 
                                        gameObject.transform.localPosition.z);
        // Characters found within 180 units of the base centre; the count stops at the first null
        // entry.
        charaStatus[] result = charaStatics.nearObjLarge(false, playerpos, o_Status.get_i_ID(), 180.0f);
        int resultMaxEnemy = 0;
        foreach (charaStatus near in result)
        {
            if (near == null){ break; }
            resultMaxEnemy++;
        }

        //敵にねらわれてないため回復
        float rest_f = 90 - (ThinkingLv + 1)*10 / lifeRatio;
        if (rest_f >= 1.0f && lifeRatio >= 0.9f && resultMaxEnemy <= 0)
        {
	        float rand = Random.Range(100, 0);
	        if (rest_f > rand)
		    {
		        setCreateLv(AIType.TYPE_REST);
                return;
		    }
        }
        //病原が多くて体力少ない時は防御
        float Deffence_f = (1 + resultMaxEnemy * 8) / lifeRatio;
        if (Deffence_f >= 1.0f)
        {
	        float rand = Random.Range(100, 0);
	        if (Deffence_f > rand)
		    {
		        setCreateLv(AIType.TYPE_DEFENSE);
                return;
		    }
        }
        
        //知性が高い時は研究
        float technology_f = (ThinkingLv + 1)*10;
        if (technology_f >= 1.0f)
        {
	        float rand = Random.Range(100, 0);
	        if (technology_f > rand)
		    {
		        setCreateLv(AIType.TYPW_TECHONOLOGY);
                return;
		    }
        }
        //基本は創造
        setCreateLv(AIType.TYPE_NORMAL);
	}

	/// <summary>
	/// Runs the current mode's per-frame behaviour. In rest mode, TurnAI runs again every frame
	/// once life is at or below 90%, and restAI is still called afterwards.
	/// </summary>
	void turnMove()
	{
		switch (getNow_AI_type())
		{
		case AIType.TYPE_NORMAL:
			normalAI();
			break;
		case AIType.TYPE_DEFENSE:
			deffenceAI();
			break;
		case AIType.TYPE_REST:
            {
                int life = o_Status.getLife();
                int lifemax = o_Status.getLifeMAX();
                float lifeRatio = (float)life / (float)lifemax + 0.0001f;
                if( lifeRatio <= 0.9f )
                {
					TurnAI();
                }
                restAI();
            }
			break;
		case AIType.TYPW_TECHONOLOGY:
			techonoAI();
			break;
		}
	}

    //Time.timeが小数点２十分以下切り捨てだったため
    //積算時間を求めるようにした
    float Ai_time = 0.0f;

	/// <summary>
	/// Calls normalCreate every 3.5 seconds, or every 1.5 while at most one character has been
	/// spawned. Frame time is scaled by a random 0.9 to 1.3, so the interval varies. Ai_time is
	/// shared with the defense and technology modes, and TurnAI resets it.
	/// </summary>
	void normalAI()
	{
        Ai_time += Time.deltaTime * Random.Range(0.90f, 1.30f);
        //1行動のインターバル
        float interval = 3.5f;
        if (enem_num <= 1)
        {
            interval = 1.5f;
        }
        if (Ai_time >= interval)
		{
			Ai_time = 0.0f;
			normalCreate();
		}
	}
	/// <summary>
	/// Picks evenly among loaded characters that are neither boss nor strong, plus one extra slot
	/// that spawns nothing.
	/// </summary>
	void normalCreate()
	{
		int rand = Random.Range(0, 100);//率
		// 度数分配列を作成する
		int[] eligible = new int[enemyDatas.Length];
        int resultSize = 0;
        for (int i = 0; i < enemyDatas.Length; ++i)
        {
            if (enemyDataStatus[i] == null || (enemyDataStatus[i].get_mCharaAttr() & charaStatus.ATTR_BOSS) != 0 || (enemyDataStatus[i].get_mCharaAttr() & charaStatus.ATTR_STRONG) != 0)
            { continue; }
            eligible[resultSize] = i;
            resultSize++;
        }
        if (resultSize == 0) { return; }
        // Example with 3 eligible: step is 25, rolls 0-24, 25-49 and 50-74 pick the first, second
        // and third, and 75-99 spawn nothing.
        int step = 100 / (resultSize + 1);
		for (int i = 0; i < resultSize; i++)
		{
			if (rand < (step + step * i))
            {
                createCharacter(eligible[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Defense mode runs techonoCreate every second; technology mode below does the same every two
	/// seconds.
	/// </summary>
	void deffenceAI()
	{
		Ai_time += Time.deltaTime;
		if (Ai_time >= 1.0f)
		{
			Ai_time = 0.0f;
            techonoCreate();
		}
	}

	void techonoAI()
	{
		Ai_time += Time.deltaTime;
		if (Ai_time >= 2.0f)
		{
			Ai_time = 0.0f;
            techonoCreate();
		}
	}

    /// <summary>
    /// Makes two separate rolls: one chance to try every strong or boss entry, then one chance for
    /// a normalCreate.
    /// </summary>
    void techonoCreate()
    {
        charaStatus[] charaStatusAll = charaStatics.getCharaStatus();
        int playerCount = 0;
        int offensive = 0;
        int phylactic = 0;
        int technology = 0;
        int support = 0;
        int life = o_Status.getLife();
        int lifemax = o_Status.getLifeMAX();
        float lifeRatio = (float)life / (float)lifemax + 0.0001f;
        for (int i = 0; i < charaStatusAll.Length; i++)
        {
            if (!charaStatusAll[i].getisEnemy())
            {
                playerCount ++;
                if ((charaStatusAll[i].get_mCharaAttr() & charaStatus.ATTR_LONG_RENG) == 1)
                {
                    offensive  ++;
                }
                if ((charaStatusAll[i].get_mCharaAttr() & charaStatus.ATTR_RARGE) != 0)
                {
                    phylactic  ++;
                }
                if ((charaStatusAll[i].get_mCharaAttr() & charaStatus.ATTR_STRONG) != 0)
                {
                    technology  ++;
                }
                if ((charaStatusAll[i].get_mCharaAttr() & charaStatus.ATTR_BOSS) != 0)
                {
                    support  ++;
                }
            }
        }
        // ThinkingLv / 4 is integer division done before dividing by lifeRatio: ThinkingLv 6 at
        // half life gives 1 / 0.5 = 2, with 30 more at or below 30% life.
        int chance = (int)(ThinkingLv / 4 / lifeRatio);
        int roll = Random.Range(0, 100);
        if (lifeRatio <= 0.3f)
        {
            chance += 30;
        }
        if (roll < chance)
        {
            // Each strong or boss entry still goes through all createCharacter checks.
            for (int i = 0; i < enemyDatas.Length; i++)
            {
                if (enemyDataStatus[i] != null && ((enemyDataStatus[i].get_mCharaAttr() & charaStatus.ATTR_STRONG) != 0 || (enemyDataStatus[i].get_mCharaAttr() & charaStatus.ATTR_BOSS) != 0))
                {
                    createCharacter(i);
                }
            }
        }
        // Ten points per non-enemy character, doubled while at most one has been spawned, plus 30
        // at or below half life; three such characters with one spawn give 60.
        chance = playerCount * 10;
        if (enem_num <= 1)
        {
            chance *= 2;
        }
        if (lifeRatio <= 0.5f)
        {
            chance += 30;
        }
        roll = Random.Range(0, 100);
        if (roll < chance)
        {       
            normalCreate();
        }
    }

	void restAI()//回復
	{

	}

	/// <summary>
	/// Stores routes to the player base in the static Niwatower.EnemyRoute that all bases share; an
	/// empty result leaves it unset, so Update searches again next frame.
	/// </summary>
	void setEnemyRoute()
	{
		MapRoute[] mapRouteEnemy = moveBase.getRoutes(map, MapRouteGuid.SearchFilter.PlayerBase);

		if (mapRouteEnemy.Length == 0) { return; }
		Niwatower.EnemyRoute = mapRouteEnemy;
	}

	/// <summary>
	/// Refills ManPower, clamped to ManPowerMax.
	/// </summary>
	void addPower()
	{
		ManPower += ManPowerAdd;
		if (ManPower >= ManPowerMax)
		{
			ManPower = ManPowerMax;
		}
	}
	
	//ゲッター　ほとんど作らないつもり
	public int getManPower() { return ManPower; }
	float getCreateIntrVal(int idx) { return enemyCrateTimer[idx]; }
	public int getId() { return o_Status.get_i_ID(); }
    public int getThinkingLv() { return ThinkingLv; }
    public int getCreateLv() { return CreateLv; }
    public AIType getNow_AI_type() { return Now_AI_type; }
    public int getManPowerMax() { return ManPowerMax; }

	//セッター　たまに使うかもしれない
	void setCreateIntrVal(int idx) { enemyCrateTimer[idx] = enemyDataStatus[idx].get_f_CreateDelay(); }
	public void setManPower(int power) { ManPower = power; if (ManPower >= ManPowerMax) { ManPower = ManPowerMax; } }
	public void setThinkingLv(int lv) { ThinkingLv = lv; }
    public void setCreateLv(int lv) { CreateLv = lv; }
	/// <summary>
	/// This overload sets the current AIType mode, not CreateLv.
	/// </summary>
	public void setCreateLv(AIType type) { Now_AI_type = type; }
}
