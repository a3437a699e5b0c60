/*
 * Static helpers shared by every unit and building: they load the effect and shot prefabs, spawn
 * units, search for targets, order draw depth, turn touches into move or attack orders, and keep
 * unit counts and bonus tallies. Almost every search first asks StageCasher for all charaStatus
 * and MapObject components, then merges units with the statuses of map objects into one array. The
 * data they share sits in static fields: the loaded prefab tables, cached unit counts, touch
 * timers and order points, and the bonus counters. FirstEffectLoading must run before createEffect
 * or createShot, and the per-frame countdown methods must be called each frame so touch windows
 * expire. Unit counts are only as fresh as the last CharaNumChange call.
 */
using UnityEngine;

/// <summary>
/// Every member shown is static; the class derives from charaStatus, so its own code uses the
/// CHARATYPE, MOVE_* and TARGET_* names without a prefix.
/// </summary>
public class charaStatics : charaStatus
{
    /// <summary>
    /// Cached counts of living player and enemy units. CharaNumChange rebuilds them from zero.
    /// CharaCreateOK, EnemyCreateOK and createEffectOk read these cached values and never count
    /// units themselves.
    /// </summary>
    private static int nowCharaNum = 0;
    private static int nowEnemyNum = 0;
    /// <summary>
    /// The caps are mutable statics, not constants. ALL_CHARA_CTER_MAX below is computed once when
    /// the type initializes (50 + 20 = 70), so it does not follow later changes to these two
    /// fields.
    /// </summary>
    public static int MAX_CHARA = 50;
    public static int MAX_ENEMY = 20;

    //全キャラクター最大数
    public static int ALL_CHARA_CTER_MAX = MAX_CHARA + MAX_ENEMY;

    //エフェクト最大数
    private const int EFFECT_MAX_KIND = 35;

    //弾数
    private const int SHOT_MAX_KIND = 24;

    //ターゲットアイコン最大数
    private const int MAX_TARGET_ICON = 8;

    //Resourcesフォルダから読み込んだオブジェクトを入れる配列
    private static GameObject[] EffectsObj;

    //ロードするオブジェクトの名前
    private static string[] effectNames;

    //Resourcesフォルダから読み込んだオブジェクトを入れる配列
    private static GameObject[] ShotObj;

    //ロードするオブジェクトの名前
    private static string[] shotNames;

    //============================
    //ステージ設定
    //============================
    private static StageSetting mSetting = null;

    //============================
    //ボーナス
    //============================
    private static float BounusTimer = 0;
    /// <summary>
    /// These counters only ever reset to zero or go up by one. InitBounus clears them together with
    /// BounusTimer.
    /// </summary>
    private static int BounusChicken = 0;
    private static int BounusEnemyDead = 0;
    private static int BounusCastleDamage = 0;

    //============================
    //停止
    //============================
    private static Vector2 StopPoint = new Vector2(0, 0);
    /// <summary>
    /// stopTimer and moveTimer use -1 to mean idle. While a timer is zero or above, the matching
    /// get...Ok check compares touches with the stored point, and the decrease... methods count the
    /// timer down by frame time.
    /// </summary>
    public static float stopTimer = -1;
    /// <summary>
    /// Lets getTouchEnemyBuilding answer true at most once in each stop-timer window.
    /// decreaseStopCharacterPoint clears it when the window closes.
    /// </summary>
    private static bool EnemyBaseTouchCheck = false;

    //停止判定可能距離
    private static float TOUCH_RARGE = Niwatower.CellSize * 2.75f;

    //停止判定可能距離[敵建物]
    private static float TOUCH_RARGE_ENEMY = Niwatower.CellSize * 1.25f;

    //移動判定可能距離
    private static float TOUCH_RARGE_MOVE = Niwatower.CellSize * 1.25f;

    //キャラクターを触ったときに、邪魔するタイマー
    public static float TouchCharaTimer = 0f;

    //停止命令戦闘を切った後に命令できなくするタイマー
    private const float TIMER_STOP_ORDER = 0.35f;

    //============================
    //移動指定
    //============================
    private static Vector2 OrderMovePoint = new Vector2(0, 0);
    /// <summary>
    /// The point where a move drag started. setMoveOrderCharacterPoint rejects end points too close
    /// to it, and getOrderMoveCharacterOk tests touches against this base point, not against
    /// OrderMovePoint.
    /// </summary>
    private static Vector2 OrderMovePointBase = new Vector2(0, 0);
    public static float moveTimer = -1;

    /// <summary>
    /// カウントダウンのタイマー処理
    /// 一つともここに入れる
    /// </summary>
    public static void UpdateChataStatic()
    {
        // setStopCharacterPoint sets this timer to 1 and ignores touches until it drops below
        // zero, so this countdown must run every frame or touch orders stay blocked. Once it is
        // negative it stops decreasing.
        if (TouchCharaTimer >= 0)
            TouchCharaTimer -= Time.deltaTime;

    }

    /// <summary>
    /// エフェクトリソースのロード
    /// </summary>
	public static void FirstEffectLoading()
    {

        //配列の長さ
        effectNames = new string[EFFECT_MAX_KIND];

        // The names below must fill exactly EFFECT_MAX_KIND slots. One extra name throws an index
        // error, and one fewer leaves a null entry. createEffect finds a prefab by the index its
        // name has here, so effectNames and EffectsObj stay parallel.
        int i = 0;
        //Resourcesフォルダから読み込むオブジェクトの名前
        effectNames[i] = "effect/bar"; i++;
        effectNames[i] = "effect/bar_enemy"; i++;
        effectNames[i] = "effect/bar_enemyManPower"; i++;
        effectNames[i] = "effect/birst"; i++;
        effectNames[i] = "effect/Bite"; i++;
        effectNames[i] = "effect/blueSacle"; i++;
        effectNames[i] = "effect/Bounus"; i++;
        effectNames[i] = "effect/Bounus2"; i++;
        effectNames[i] = "effect/efffect_SamuraiZan"; i++;
        effectNames[i] = "effect/FeedIn"; i++;
        effectNames[i] = "effect/FeedOut"; i++;
        effectNames[i] = "effect/Frame"; i++;
        effectNames[i] = "effect/greenSacle"; i++;
        effectNames[i] = "effect/Impuct"; i++;
        effectNames[i] = "effect/kaihukuEf"; i++;
        effectNames[i] = "effect/kori"; i++;
        effectNames[i] = "effect/kouhani"; i++;
        effectNames[i] = "effect/Net"; i++;
        effectNames[i] = "effect/powerIcon"; i++;
        effectNames[i] = "effect/redSacle"; i++;
        effectNames[i] = "effect/RouteEffect"; i++;
        effectNames[i] = "effect/S_ZanCreate"; i++;
        effectNames[i] = "effect/samurai_Slash"; i++;
        effectNames[i] = "effect/selectIcon"; i++;
        effectNames[i] = "effect/selectIcon0"; i++;
        effectNames[i] = "effect/selectIcon1"; i++;
        effectNames[i] = "effect/selectIcon2"; i++;
        effectNames[i] = "effect/Slash"; i++;
        effectNames[i] = "effect/soul"; i++;
        effectNames[i] = "effect/Stick_boss"; i++;
        effectNames[i] = "effect/target_Boss"; i++;
        effectNames[i] = "effect/target_Building"; i++;
        effectNames[i] = "effect/target_Enemy"; i++;
        effectNames[i] = "effect/target_Move"; i++;
        effectNames[i] = "effect/thunder_hit"; i++;


        //Resourcesフォルダから読み込んだオブジェクトを入れる配列
        EffectsObj = new GameObject[EFFECT_MAX_KIND];


        //配列の数だけエフェクトを読み込む
        for (i = 0; i < effectNames.Length; i++)
        {
            // Stored at the same index as its name. A path Resources.Load cannot find leaves null
            // in this slot.
            EffectsObj[i] = (GameObject)Resources.Load(effectNames[i]);
        }

        //同時に弾もロードしとく
        FirstShotLoading();
    }
    /// <summary>
    /// 弾リソースのロード
    /// </summary>
    public static void FirstShotLoading()
    {
        //配列の長さ
        shotNames = new string[SHOT_MAX_KIND];

        // Same scheme as the effect table: exactly SHOT_MAX_KIND names, and createShot looks up
        // ShotObj by the index of "shot/" plus the name.
        int i = 0;

        //Resourcesフォルダから読み込むオブジェクトの名前
        shotNames[i] = "shot/bite"; i++;
        shotNames[i] = "shot/bomber"; i++;
        shotNames[i] = "shot/C_SamuraiZan"; i++;
        shotNames[i] = "shot/Dagger"; i++;
        shotNames[i] = "shot/Dagger_Poison"; i++;
        shotNames[i] = "shot/freame"; i++;
        shotNames[i] = "shot/gun"; i++;
        shotNames[i] = "shot/Ice"; i++;
        shotNames[i] = "shot/Impuct"; i++;
        shotNames[i] = "shot/kaihuku"; i++;
        shotNames[i] = "shot/kazeShot"; i++;
        shotNames[i] = "shot/Knife"; i++;
        shotNames[i] = "shot/kouhaniDageki"; i++;
        shotNames[i] = "shot/net"; i++;
        shotNames[i] = "shot/Poison"; i++;
        shotNames[i] = "shot/samurai_zan"; i++;
        shotNames[i] = "shot/stick"; i++;
        shotNames[i] = "shot/stick_boss"; i++;
        shotNames[i] = "shot/syuriken"; i++;
        shotNames[i] = "shot/syuriken_Poizon"; i++;
        shotNames[i] = "shot/thunder"; i++;
        shotNames[i] = "shot/thunder_hit"; i++;
        shotNames[i] = "shot/ya"; i++;
        shotNames[i] = "shot/zan"; i++;


        //Resourcesフォルダから読み込んだオブジェクトを入れる配列
        ShotObj = new GameObject[SHOT_MAX_KIND];


        //ロードするオブジェクトの数だけ回す
        for (i = 0; i < shotNames.Length; i++)
        {
            // Stored at the index of its name. createShot relies on this pairing.
            ShotObj[i] = (GameObject)Resources.Load(shotNames[i]);
        }
    }


    /// <summary>
    /// ステージ次にスキップ
    /// </summary>
    public static void NextStageDebug()
    {
        // Gathers every map object so that enemy-side ones in the current area can be killed
        // outright.
        MapObject[] mapObjs = StageCasher.Instance.SearchObjects<MapObject>();

        //廻してキャラ達のステータスを得る
        foreach (MapObject o_map in mapObjs)
        {
            // Positions are kept in world units. Dividing by CellSize gives the cell coordinates
            // that isExistInCurrentArea takes; DeleteCharacter and deadCharacterAll do the same.
            Vector3 checkPoin = new Vector3(o_map.Status.getPoint().x / Niwatower.CellSize, o_map.Status.getPoint().y / Niwatower.CellSize, 0);

            if (!MapArea.Instance.isExistInCurrentArea(checkPoin))
            {
                continue;
            }

            if (o_map.Status.getisEnemy())
            {
                // Only enemy map objects in the current area get life -1 and DeadOk(0).
                // Player-side objects are left as they are.
                o_map.Status.setLife(-1);
                o_map.Status.DeadOk(0);
                continue;
            }

        }
    }

    //オブジェクトの表示優先度を求める
    public static void objDrawPriority()
    {
        // Builds the draw order. Candidates are sorted by a foot-position key, and each one gets a
        // z slot in sorted order through setsort_get_zPoint.
        charaStatus[] charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();
        MapObject[] mapobject = StageCasher.Instance.SearchObjects<MapObject>();

        int objMax = charaStatus.Length + mapobject.Length;

        // Sized for the worst case. Only the first sortCount entries are filled. The rest stay null and
        // are skipped.
        float[] sortKey = new float[objMax];//キャラのレイヤーを調べる
        charaStatus[] charaS = new charaStatus[objMax];//ソートに使う

        int sortCount = 0;

        //調べるデータを用意
        objMax = 0;
        // From here on objMax is reused as the fill index into charaS.
        if (charaStatus != null)
        {
            foreach (charaStatus o_Status in charaStatus)
            {
                if (o_Status == null) continue;

                if (o_Status.getmbPreviewMode()) continue;

                // Anything at or right of the current area's right edge gets no new z in this
                // pass.
                if (o_Status.getPoint().x >= MapArea.Instance.mCurrentAreaRect.PositionRight) continue;

                //通常キャラだけ描画の対象にする
                if(o_Status.get_charaType() == CHARATYPE.Chara)
                {
                    charaS[objMax] = o_Status;
                    objMax++;
                }
            }
            foreach (MapObject o_map in mapobject)
            {
                if (o_map.Status == null) continue;

                // When isLaunchEditter() is true, map objects past the area edge are still
                // ordered.
                if(!Editter.isLaunchEditter())
                {
                    if (o_map.Status.getPoint().x >= MapArea.Instance.mCurrentAreaRect.PositionRight) continue;
                }

                // Each map object is expected to carry a tk2dAnimatedSprite. One showing the
                // sprite named Tochi0 is pinned at z -2 and kept out of the sort.
                tk2dAnimatedSprite anime = (tk2dAnimatedSprite)o_map.GetComponent(typeof(tk2dAnimatedSprite));

                if (anime.spriteId == anime.GetSpriteIdByName("Tochi0"))
                {
                    o_map.Status.setsort_get_zPoint(-2);
                }
                else
                {
                    if (o_map.Status.getmbPreviewMode()) continue;
                    charaS[objMax] = o_map.Status;
                    objMax++;
                }
            }

            sortCount = 0;
            foreach (charaStatus o_Status in charaS)
            {
                if (o_Status == null) continue;

                if (o_Status.getmbPreviewMode()) continue;

                // The key is sort_yPoint plus half of pointCenterY plus poindDrawZPluse. For
                // example, 300 + 40/2 + 5 gives 325.
                sortKey[sortCount] = o_Status.getsort_yPoint();
                sortKey[sortCount] += o_Status.pointCenterY / 2 + o_Status.poindDrawZPluse;//敵の大きさ基準のY位置で足元を見る
                sortCount++;
            }
        }
        else
        {
            return;
        }

        //ソート処理
        for (int i = 0; i < sortCount - 1; i++)
        {

            // Bubble sort into descending key order. Adjacent pairs swap when the left key is
            // smaller, and units and keys swap together so they stay paired. sortCount-1 passes
            // are enough.
            for (int g = 0; g < sortCount - 1; g++)
            {
                if (sortKey[g] < sortKey[g + 1])
                {

                    charaStatus status = charaS[g];
                    charaS[g] = charaS[g + 1];
                    charaS[g + 1] = status;

                    float key = sortKey[g];
                    sortKey[g] = sortKey[g + 1];
                    sortKey[g + 1] = key;

                }

            }
        }

        //ソートが終わってるので順番に代入
        for (int i = 0; i < sortCount; i++)
        {
            // Slots step down by 10 from -2: the largest key gets -2, the next -12, then -22. Any
            // value at or below PRI_OBJECT is clamped to PRI_OBJECT, so deep positions share that
            // value.
            float value = -2f + (-10 * i);

            if (value <= Niwatower.PRI_OBJECT)
            {
                value = Niwatower.PRI_OBJECT;
            }

            charaS[i].setsort_get_zPoint(value);
        }
    }
    /// <summary>
    /// nullからキャラ生成・ニワトリ用
    /// </summary>
    public static GameObject createPlayerBasic(charaBase.NiwatoriType type , MapObject baseMapObj,MapRouteGuid.RouteType route ,bool mainuManey)
    {
        // The enum name is also the prefab name, so createCharaBasic loads "chara/" plus that
        // name.
        string name = type.ToString();

        // The stage setting is fetched once and then reused from mSetting for later spawns.
        if (mSetting == null)
            mSetting = StageManager.Instance.Setting;

        //レベル取る
        int level = mSetting.GetNiwatoriLevel(type);

        return createCharaBasic(name,level, baseMapObj, route, mainuManey, null, false);
    }

    /// <summary>
    /// nullからキャラ生成・敵用
    /// </summary>
    public static GameObject createEnemyBasic(string name,int level ,MapObject baseMapObj, MapRoute route, bool mainuManey, bool deffence)
    {
        // Returns null without spawning when Niwatower.get_EnemyCreateOk() is false, so callers
        // must handle a null result.
        if (!Niwatower.get_EnemyCreateOk()) return null;
        
        // Enemies follow the MapRoute passed in. Route type A is used only if that route is null.
        return createCharaBasic(name,level, baseMapObj, MapRouteGuid.RouteType.A, mainuManey,route,deffence);
    }

    /// <summary>
    ///  キャラ生成共通処理
    /// </summary>
    public static GameObject createCharaBasic(string name,int level, MapObject baseMapObj, MapRouteGuid.RouteType route, bool mainuManey, MapRoute routeData,bool deffence)
    {
        GameObject chara = null;
        string path = "chara/" + name;
        chara = (GameObject)Resources.Load(path);

        // The prefab must exist and its clone must carry a charaStatus component. That component
        // receives the name, castle ids, route, level and any defence order.
        GameObject obj = (GameObject)GameObject.Instantiate(chara);
        charaStatus o_charaStatus = (charaStatus)obj.GetComponent(typeof(charaStatus));
        o_charaStatus.s_name = name;
        //位置設定・目標地点をゲット
        Vector3 pos;
        // The unit spawns at the base's grid cell times MapChipSize plus 64 on each axis, at 20
        // z-units below the base. For example, grid (3, 2) gives x = 3*MapChipSize + 64 and y =
        // 2*MapChipSize + 64.
        pos.x = baseMapObj.x * Niwatower.MapChipSize + 64f;
        pos.y = baseMapObj.y * Niwatower.MapChipSize + 64f;
        pos.z = (baseMapObj.Status.getPoint().z - 20);

        obj.transform.localPosition = pos;

        //城のIdを入れる
        int iCastle_id = baseMapObj.ID;
        o_charaStatus.i_CastleId = iCastle_id;

        // Without explicit route data, the route comes from MapRouteGuid by type, and that type is
        // recorded. With route data, chara_route_type is not touched.
        if (routeData == null)
        {
            o_charaStatus.chara_route = MapRouteGuid.Instance.GetRouteFromType(route);
            o_charaStatus.chara_route_type = route;
            
        }
        else
        {
            o_charaStatus.chara_route = routeData;
        }

        //レベルを入れる
        o_charaStatus.set_Level(level);

        // The target castle is the route's terminal id, so the route has to be set before this
        // line.
        o_charaStatus.i_Target_CastleId = o_charaStatus.getchara_route().GetTarminalId();

        if (deffence)
        {
            // Defenders hold their spawn point under a stop order. Random.Range(1, 40) on ints
            // gives 1 to 39, so a prefab wait timer of 10 becomes 21 to 59.
            o_charaStatus.setmoveType(MOVE_STOP_ORDER);
            o_charaStatus.set_OrderStopPoint(pos);
            o_charaStatus.set_waitStopTimer(Random.Range(1, 40) + o_charaStatus.get_waitStopTimer() * 2);
        }

        if (mainuManey)
        {
        }

        return obj;
    }
    /// <summary>
    /// idからキャラゲット
    /// </summary>
    public static charaStatus getIdObject_charaStatus(int Id)
    {
        return StageCasher.Instance.SearchObject<charaStatus>(Id);
    }

    /// <summary>
    /// idから城ゲット
    /// </summary>
    public static charaStatus getIdObject_charaStatusCastam(int Id)
    {
        // Looks for a unit with this id first, then falls back to the status of the map object
        // with that id. Returns null if neither exists.
        charaStatus obj =StageCasher.Instance.SearchObject<charaStatus>(Id);
        
        if (obj== null)
        {
            MapObject objMap = getIdObject_MapObject(Id);

            if (objMap == null)
                return null;
            
            obj = objMap.get_o_charaStatus();
        }

        return obj;
    }

    /// <summary>
    /// idからMapゲット
    /// </summary>
    public static MapObject getIdObject_MapObject(int Id)
    {
        return StageCasher.Instance.SearchObject<MapObject>(Id);

    }

    /// <summary>
    /// タグとかID検索して城ごとゲットッ
    /// </summary>
    public static GameObject getMapObject(MapObject map, string tag)
    {
        // Matches on m_saveIdx. Every object carrying the tag must have a MapObject component.
        // Returns the first match, or null.
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject obj in objs)
        {

            MapObject ts_map = (MapObject)obj.GetComponent(typeof(MapObject));
            if (map.m_saveIdx == ts_map.m_saveIdx)
            {
                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// マップオブジェクトから
    /// </summary>
    public static GameObject getMapObject(MapObject map){
		
		// Checks enemy castles first, then player castles, matching on grid x and y. If both sides
		// had an object on the same cell, the enemy castle would be returned.
		string tag = "EnemyCastle";
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
		
		foreach(GameObject obj in objs){
			
            MapObject ts_map = (MapObject)obj.GetComponent(typeof(MapObject));
			if(map.x == ts_map.x && map.y == ts_map.y){
				return obj;
			}
		}
		
		tag = "PlayerCastle";
        GameObject[] objs2 = GameObject.FindGameObjectsWithTag(tag);
		
		foreach(GameObject obj in objs2){
			
            MapObject ts_map = (MapObject)obj.GetComponent(typeof(MapObject));
			if(map.x == ts_map.x && map.y == ts_map.y){
				return obj;
			}
		}
		
		return null;
	}
    /// <summary>
    /// 自分以外の近くのキャラを取得
    /// </summary>
    public static charaStatus get_Target_nearSearch(charaStatus o_CharaStatus, bool EnemyFlag, Vector3 point, int notId, float range, int PriorityCharaBit)
    {

        // Convenience overload that allows buildings, drops the full-life fallback and honours the
        // attack order.
        return get_Target_nearSearch(o_CharaStatus, EnemyFlag, point, notId, range, PriorityCharaBit, false, false, false);
    }

    /// <summary>
    /// 自分以外の近くのキャラを取得
    /// </summary>
    public static charaStatus get_Target_nearSearch(charaStatus o_CharaStatus, bool EnemyFlag, Vector3 point, int notId, float range, int PriorityCharaBit,bool nobuilding,bool fiwLifeChara,bool noTarget)
    {
        // Picks one target for a searcher. An ordered attack target or a priority-attribute match
        // inside range can return early. Otherwise the nearest valid object wins, with a building
        // pass if nothing is in range and an optional full-life fallback.
        charaStatus[]  charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();
        MapObject[] mapobject = StageCasher.Instance.SearchObjects<MapObject>();

        int charaMax = charaStatus.Length;
        int mapMax = mapobject.Length;

        //すべて配列に入れなおす
        charaStatus[] all = new charaStatus[charaMax +mapMax];

        // Map object statuses are appended after the units. A map object without a Status leaves a
        // null entry, which the loop skips.
        int all_count = 0;
        for (int i = 0; i < charaMax; i++)
        {
            all[all_count] = charaStatus[i];
            all_count++;
        }
        for(int i = 0;i < mapMax;i++)
        {
            all[all_count] = mapobject[i].Status;
            all_count++;
        }


        int search_life_max_poin = 0;
        charaStatus search_lifeChara = null;

        // 100000 stands for "nothing found yet". Both distances only ever shrink.
        float search_destans_Chara_poin = 100000;
        float search_destans_poin = 100000;
        charaStatus o_return = null;

        bool isGetPriority = false;

        //廻してキャラ達のステータスを得る
        foreach (charaStatus obj in all)
        {
            if (obj == null) continue;

            float distance = moveBase.getDestans(obj.getPoint(), point);

            //自分だったらNGだよ
            if (obj.get_i_ID() == notId) continue;

            //判定
            if (!okSearch(obj, EnemyFlag)) continue;

            if(nobuilding)
            {
                if (obj.get_charaType() != CHARATYPE.Chara)
                    continue;
            }


            //フラグ取れたあとは情報を処理させない

            if (isGetPriority)
            {
                continue;
            }

            //ターゲットプライオリティを調整できるのは最初の一人だけ
            {
                if (!noTarget)
                {
                    // A searcher under an attack order returns its ordered target as soon as that
                    // target passes the filters, whatever its distance.
                    if (o_CharaStatus.get_orderAttack() && obj.get_i_ID() == o_CharaStatus.get_orderAttack_TargetId())
                    {
                        o_return = obj;
                        return o_return;
                    }
                }

                // PriorityCharaBit is a mask tested against the candidate's attribute bits. Any
                // shared bit, with the candidate strictly inside range, makes it the result.
                if (PriorityCharaBit >= 1)
                {
                    int attr_C = obj.get_mCharaAttr();
                    if ((attr_C & PriorityCharaBit) >= 1)
                    {
                        distance = moveBase.getDestans(obj.getPoint(), point);
                        if (range > distance)
                        {
                            o_return = obj;

                            // Under an attack order, a priority match is only kept in o_return
                            // while the scan continues. A later, nearer object or the ordered
                            // target can then replace it.
                            if (!o_CharaStatus.get_orderAttack())
                            {

                                return o_return;
                            }
                        }
                    }
                }
            }



            //通常キャラ以外は近くにいるものだけ見る
            if (obj.get_charaType() != CHARATYPE.Chara)
            {
                // Any object whose type is not Chara counts only within 115 units of the search
                // point, whatever range was given.
                distance = moveBase.getDestans(obj.getPoint(), point);

                if (distance >= 115f)
                {
                    continue;
                }

            }

            // With fiwLifeChara, damaged objects go on to the normal nearest test. The largest
            // missing life is tracked as well. Objects at full life are diverted into a separate
            // nearest-full-life pick.
            if (fiwLifeChara)
            {
                if (obj.getLifeMAX() > obj.getLife())
                {
                    if (search_life_max_poin < (obj.getLifeMAX() - obj.getLife()))
                    {
                        search_life_max_poin = (obj.getLifeMAX() - obj.getLife());
                    }
                }
                else
                {
                    // A full-life object is kept as the fallback only if it is nearer than both
                    // the best regular distance and the best fallback distance so far. It then
                    // skips the regular pick.
                    if (search_destans_poin > distance && search_destans_Chara_poin > distance)
                    {
                        search_destans_Chara_poin = distance;
                        search_lifeChara = obj;
                    }

                    continue;
                }
            }

            if (search_destans_poin > distance)
            {
                search_destans_poin = distance;
                o_return = obj;
            }

        }



        // If the nearest regular candidate is inside range, no more scanning happens. Otherwise,
        // unless buildings are excluded, map objects are checked again on distance alone, without
        // the 115 limit. For example, with range 200 a unit at 150 is returned, while one at 250
        // starts this building pass.
        if (search_destans_poin < range)
        {
        }
        else if (!nobuilding)
        {
            foreach (MapObject obj in mapobject)
            {
                float distance = moveBase.getDestans(obj.Status.getPoint(), point);

                if (!okSearch(obj.Status, EnemyFlag))
                {
                    continue;
                }

                if (search_destans_poin > distance)
                {

                    search_destans_poin = distance;
                    o_return = obj.Status;

                }



            }

        }


        //ちょい回復対象絞る
        if (fiwLifeChara && o_return == null && search_lifeChara != null)
        {
            // Only when no regular candidate was chosen at all is the nearest full-life object
            // returned, and its distance is not compared with range.
            return search_lifeChara;
        }

        //見つからないならnullを返す
        if (search_destans_poin > range) return null;

        return o_return;
    }
    /// <summary>
    /// 判定を返す
    /// </summary>
    private static bool okSearch(charaStatus status, bool EnemyFlag)
    {
        //敵か味方かで判定
        if (status.getisEnemy() != EnemyFlag)
            return false;

        // A candidate must also be alive (life above zero), targetable and not invincible. The
        // faction test above needs getisEnemy to equal EnemyFlag exactly.
        if (status.getLife() <= 0)
        {
            return false;
        }

        if (status.get_no_Target())
        {
            return false;
        }

        //無敵キャラは対象にしない
        if (status.get_Invincibility())
        {
            return false;
        }

        // This check uses the transform's localPosition rather than getPoint(), with a 3-unit
        // margin inside the area's right edge.
        if (status.gameObject.transform.localPosition.x >= MapArea.Instance.mCurrentAreaRect.PositionRight - 3f)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 大きさ配列で
    /// </summary>
    public static charaStatus[] nearObjLarge(bool EnemyFlag, Vector3 point, int notId, float range)
    {
        // The shorter overloads pass false for each flag they leave out, ending in the
        // seven-argument version.
        return nearObjLarge(EnemyFlag, point, notId, range, false);
    }
    /// <summary>
    /// 大きさ配列で
    /// </summary>
    public static charaStatus[] nearObjLarge(bool EnemyFlag, Vector3 point, int notId, float range, bool allGet)
    {
        return nearObjLarge(EnemyFlag, point, notId, range, allGet, false);
    }
    /// <summary>
    /// 大きさ配列で
    /// </summary>
    public static charaStatus[] nearObjLarge(bool EnemyFlag, Vector3 point, int notId, float range, bool allGet, bool noCastle)
    {
        return nearObjLarge(EnemyFlag, point, notId, range, allGet, noCastle, false);
    }
    //範囲内長さでオブジェクトを取る
    public static charaStatus[] nearObjLarge(bool EnemyFlag, Vector3 point, int notId, float range,bool allGet,bool noCastle,bool addNoLife)
    {
        // Collects every object whose centre lies strictly within range of the point. Three flags
        // loosen or tighten the filters: allGet, noCastle and addNoLife.
        int foundCount = 0;

        charaStatus[] charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();
        MapObject[] mapobject = StageCasher.Instance.SearchObjects<MapObject>();

        int charaMax = charaStatus.Length;
        int mapMax = mapobject.Length;

        //すべて配列に入れなおす
        charaStatus[] all = new charaStatus[charaMax + mapMax];

        int all_count = 0;
        for (int i = 0; i < charaMax; i++)
        {
            all[all_count] = charaStatus[i];
            all_count++;
        }
        if (!noCastle)
        {
            for (int i = 0; i < mapMax; i++)
            {
                all[all_count] = mapobject[i].Status;
                all_count++;
            }
        }

        // Returns null only when there are no candidates at all. Otherwise an array comes back,
        // even if nothing matched.
        if (all_count == 0) return null;

        // The result has one slot per candidate. Matches are packed from index 0 and the rest stay
        // null, so callers stop at the first null, as setStopCharacterPoint does.
        charaStatus[] charaS = new charaStatus[all_count];
        foundCount = 0;

        foreach (charaStatus obj in all)
        {
            // Skips a null entry, such as a map object without a status.
            if (obj == null) continue;

            // Unless addNoLife is set, dead, untargetable and invincible objects are left out.
            if (!addNoLife)
            {
                if (obj.getLife() <= 0)
                {
                    continue;
                }

                if (obj.get_no_Target())
                {
                    continue;
                }

                //無敵キャラは対象にしない
                if (obj.get_Invincibility())
                {
                    continue;
                }
            }

            // allGet drops both the self-id test and the faction test, so both sides come back
            // together.
            if (!allGet)
            {
                if (obj.get_i_ID() == notId) continue;

                if (obj.getisEnemy() != EnemyFlag) continue;
            }

            if (noCastle)
            {
                if (obj.get_charaType() != CHARATYPE.Chara)
                    continue;
            }

            // Distance is measured from the object's centre (point plus pointCenterX/Y), not from
            // its stored point.
            Vector3 objPoin = new Vector3(obj.getPoint().x + obj.pointCenterX,
                                          obj.getPoint().y + obj.pointCenterY,
                                          obj.getPoint().z);

            float dis = moveBase.getDestans(objPoin, point);
            // Only strictly closer objects count. One exactly at range is left out.
            if (range > dis)
            {
                charaS[foundCount] = obj;
                foundCount++;
            }

        }

        return charaS;
    }

    /// <summary>
    /// 移動関数がないキャラのみ判定する
    /// </summary>
    public static bool getNomove(charaStatus.CHARATYPE type)
    {
        if (type == charaStatus.CHARATYPE.Trap ||
            type == charaStatus.CHARATYPE.Castle
            )
        {
            return true;  //移動関数がないならtrue
        }

        return false;
    }

    /// <summary>
    /// キャラクターのデータを保存
    /// </summary>
    public static void setSaveCharacterData()
    {

    }

    /// <summary>
    /// キャラクターのデータを読み込み
    /// </summary>
    public static void setLoadCharacterData()
    {

    }

    /// <summary>
    /// キャラクター生成用一時停止位置
    /// </summary>
    public static void setStopCharacterPoint(Vector2 point)
    {
        // Debounce: a touch within a second of the last one accepted does nothing.
        // UpdateChataStatic runs this timer down.
        if (TouchCharaTimer >= 0f) return;
        TouchCharaTimer = 1f;
        Vector3 touch = new Vector3(point.x, point.y, 0);
        //クリックしたキャラを探す
        charaStatus[] clickCharaStatus = nearObjLarge(false, touch, -1, TOUCH_RARGE, false, true);
        if (clickCharaStatus == null) return;

        //クリックされたキャラの数
        int clickCharaStatusNum = 0;
        // Counts the packed matches at the front of the array and stops at the first null.
        for( int i = 0; i < clickCharaStatus.Length; i ++)
        {
            if(clickCharaStatus[i] != null)
            {
                clickCharaStatusNum++;
            }
            else
            {
                break;
            }
        }
        if (clickCharaStatusNum == 0) return;
        // Old target icons are cleared only once at least one unit has been selected.
        targetIconDel();
        //敵建物を見る
        charaStatus[] enemy = nearObjLarge(true, touch, -1, TOUCH_RARGE_ENEMY);
        int enemyNum = 0;
        for ( int i = 0; i < enemy.Length; i ++)
        {
            if (enemy[i] != null)
            {
                enemyNum++;
            }
            else
            {
                break;
            }
        }
        // Picks the selection marker: 0 for an enemy unit, 1 for an enemy building, 2 for a move
        // point. The marker prefab name is "selectIcon" plus this number.
        int clickChara_Type = 0;
        Vector3 vec = new Vector3(point.x, point.y, -500);
        charaStatus search = null;

        if ( enemyNum >= 1 )
        {
            //ソート処理
            float nearestDistance = 10000f;
            for (int i = 0; i < enemyNum; i++)
            {
                // Enemies are compared by their centres, and the nearest one becomes the attack
                // target.
                Vector2 vec_s = new Vector2(enemy[i].getPoint().x + enemy[i].pointCenterX, enemy[i].getPoint().y + enemy[i].pointCenterY);
                float dis = moveBase.getDestans(vec_s, point);

                if (nearestDistance > dis)
                {
                    nearestDistance = dis;
                    search = enemy[i];
                }
            }

            // While the tutorial flag cuto_ToushBuilding is set, the chosen target has
            // clearTouchMe called.
            if (Niwatower.tutoClass.cuto_ToushBuilding)
            {
                search.clearTouchMe();
            }

            if (search.get_charaType() == charaStatus.CHARATYPE.Chara)
            {
                clickChara_Type = 0;
            }
            else
            {
                clickChara_Type = 1;
            }

            // This offset is local to the target: its centre plus 32 upward, at z -50. The marker
            // is parented to the target below.
            vec = new Vector3(search.pointCenterX,search.pointCenterY + 32,-50);
            int orderAtackNum = 0;
            for (int i = 0; i < clickCharaStatusNum; i++)
            {
                // Units whose target type is TARGET_RECOVERY are not given attack orders.
                if (clickCharaStatus[i].get_TargetType() == TARGET_RECOVERY) continue;

                // Orders are rewritten only when the target or move type changes. Tapping the same
                // target again therefore leaves a unit's current attack target id alone.
                if (clickCharaStatus[i].get_orderAttack_TargetId() != search.get_i_ID() || clickCharaStatus[i].getmoveType() != MOVE_ORDER_ATTACK)
                {
                    clickCharaStatus[i].setmoveType(MOVE_ORDER_ATTACK);

                    clickCharaStatus[i].set_orderAttack_TargetId(search.get_i_ID());
                    clickCharaStatus[i].set_attack_TargetId(0);

                    clickCharaStatus[i].set_orderAttack(true);
                    clickCharaStatus[i].set_orderStop(false);
                }

                if (orderAtackNum <= 8)
                {
                    orderAtackNum++;

                    if (search.get_charaType() == charaStatus.CHARATYPE.Chara)
                    {
                        // A target whose attribute has the bit with value 8 gets the target_Boss
                        // icon. Other units get target_Enemy, and buildings get target_Building.
                        if ((search.get_mCharaAttr() & 8) >= 1)
                        {
                            Library.LogNumber("BOSS", 1);
                            targetObjCreate(clickCharaStatus[i], "target_Boss");
                        }
                        else
                        {
                            Library.LogNumber("ENEMY", 1);
                            targetObjCreate(clickCharaStatus[i], "target_Enemy");
                        }
                    }
                    else
                    {
                        Library.LogNumber("BULDING", 1);
                        targetObjCreate(clickCharaStatus[i], "target_Building");
                    }
                    Library.LogNumber("TARGET END ", 1);
                }
            }

            //サウンド
            Library.soundPlay("sound_ok");
        }
        else
        {
            //攻撃命令状態にしない
            clickChara_Type = 2;
            // Move order: each selected unit gets its own destination and the move-point move
            // type.
            Library.soundPlay("sound_sel");
            //paturnの場合は情報を入れ替える
            for (int i = 0; i < clickCharaStatusNum; i++)
            {
                Vector2 vec_P;
                // A wait pattern of -10 keeps the unit's current position as its destination.
                if (clickCharaStatus[i].get_m_WaitPaturn() == -10)
                {
                    vec_P.x = clickCharaStatus[i].getPoint().x;
                    vec_P.y = clickCharaStatus[i].getPoint().y;

                }
                else
                {
                    // Otherwise units fan out along x by pattern times 32. Integer Random.Range
                    // excludes its maximum, so for pattern 2 at point.x 500, x ends up in 548..579
                    // and y within point.y -64..63.
                    vec_P.x = point.x + clickCharaStatus[i].get_m_WaitPaturn() * 32 + Random.Range(-16, 16);
                    vec_P.y = point.y + Random.Range(-64, 64);
                }

                clickCharaStatus[i].set_OrderMovePoint(vec_P);

                //漂うようにさせる

                clickCharaStatus[i].setmoveType(MOVE_POINT_ORDER);
                // Move orders set orderStop and clear orderAttack, the reverse of the attack
                // branch.
                clickCharaStatus[i].set_orderStop(true);
                clickCharaStatus[i].set_orderAttack(false);

                //最大8体のみエフェクトを出す
                if (i <= 8)
                {
                    //目的地設定
                    targetObjCreate(clickCharaStatus[i], "target_Move");
                }
            }
        }

        // Only one selection marker exists at a time: the object named Arrow is found by name and
        // destroyed before the new one is made.
        GameObject effect_Obj = GameObject.Find("Arrow");

        if (effect_Obj != null)
        {
            GameObject.Destroy(effect_Obj);
        }

        // alwaysCreate true skips the load throttle, so the marker always appears.
        GameObject clickEfObj = createEffect("selectIcon" + clickChara_Type, vec, true);
        // The name is what lets the next touch find and replace this marker.
        clickEfObj.name = "Arrow";
        //キャラにくっつける
        if(clickChara_Type == 0 || clickChara_Type == 1)
        {
            // For attack orders the marker follows the target. For move orders it stays at
            // (point.x, point.y, -500).
            clickEfObj.transform.parent = search.transform;
            clickEfObj.transform.localPosition = vec;
        }

    }

    /// <summary>
    /// Puts an icon above a unit at local (0, 64 + pointCenterY, -100) and parents it to that unit.
    /// The target_Icon tag is what targetIconDel searches for.
    /// </summary>
    static void targetObjCreate(charaStatus status, string name)
    {
        Vector3 TouchBase = new Vector3(0,
                                    64 + status.pointCenterY, -100);

        Library.LogNumber("status.pointCenterY" + status.pointCenterY,1);

        GameObject eff = createEffect(name, TouchBase, true);

        eff.transform.parent = status.transform;
        eff.transform.localPosition = TouchBase;
        eff.tag = "target_Icon";
    }


    /// <summary>
    /// キャラクター生成用
    /// </summary>
    public static void decreaseStopCharacterPoint()
    {
        // Runs the stop window down. When it drops below zero, the timer is held at -1 and the
        // one-shot building-touch flag is cleared.
        if (stopTimer >= 0)
        {
            stopTimer -= Time.deltaTime;
        }
        else
        {
            stopTimer = -1;
            EnemyBaseTouchCheck = false;
        }

    }
    /// <summary>
    /// キャラクター判定範囲ポイント
    /// </summary>
	public static bool getStopCharacterOk(Vector2 point)
    {
        // While the window is open, returns true when StopPoint lies strictly inside a square of
        // half-width TOUCH_RARGE (2.75 cells) around the point.
        if (stopTimer >= 0)
        {

            if (StopPoint.x > point.x - TOUCH_RARGE && StopPoint.x < point.x + TOUCH_RARGE &&
               StopPoint.y > point.y - TOUCH_RARGE && StopPoint.y < point.y + TOUCH_RARGE)
            {
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// キャラクター判定範囲ポイント[敵建物から]
    /// </summary>
    public static bool getTouchEnemyBuilding(Vector2 point)
    {
        // Same square test as getStopCharacterOk, but only the first hit in a window returns true,
        // because EnemyBaseTouchCheck stays set until the window closes.
        if (stopTimer >= 0 && (!EnemyBaseTouchCheck))
        {

            if (StopPoint.x > point.x - TOUCH_RARGE && StopPoint.x < point.x + TOUCH_RARGE &&
               StopPoint.y > point.y - TOUCH_RARGE && StopPoint.y < point.y + TOUCH_RARGE)
            {
                EnemyBaseTouchCheck = true;
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 分散してるかみちゃう
    /// </summary>
	public static bool getStopCharacterSeparatesOk(charaStatus o_Status ,Vector2 point)
    {
        // Returns false when the point lies inside a square around the unit's stop point of
        // half-width CellSize times getWaitSearch(), and true once it is outside. For example,
        // with getWaitSearch() 2 the half-width is two cells.
        if (o_Status.get_OrderStopPoint().x > point.x - Niwatower.CellSize * o_Status.getWaitSearch() && o_Status.get_OrderStopPoint().x < point.x + Niwatower.CellSize * o_Status.getWaitSearch() &&
           o_Status.get_OrderStopPoint().y > point.y - Niwatower.CellSize * o_Status.getWaitSearch() && o_Status.get_OrderStopPoint().y < point.y + Niwatower.CellSize * o_Status.getWaitSearch())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// キャラクター命令地点設定元
    /// </summary>
    public static void setMoveOrderCharacterPointBase(Vector2 pointBase)
    {
        OrderMovePointBase = pointBase;
    }

    /// <summary>
    /// キャラクター命令地点設定
    /// </summary>
    public static bool setMoveOrderCharacterPoint(Vector2 point)
    {
        // Drags that end within 1.25 cells of where they started are rejected and change nothing.
        if (OrderMovePointBase.x > point.x - TOUCH_RARGE_MOVE && OrderMovePointBase.x < point.x + TOUCH_RARGE_MOVE &&
            OrderMovePointBase.y > point.y - TOUCH_RARGE_MOVE && OrderMovePointBase.y < point.y + TOUCH_RARGE_MOVE)
        {
            return false;
        }
        OrderMovePoint = point;
        // An accepted drag stores the point, opens a 0.35 second window, plays the select sound
        // and clears target icons.
        moveTimer = TIMER_STOP_ORDER;
        Library.soundPlay("sound_sel");

        targetIconDel();
        return true;
    }

    /// <summary>
    /// キャラクター命令地点設定カウント
    /// </summary>
    public static void decreaseOrderMoveCharacterPoint()
    {
        // Counts the move window down and holds it at -1 once it expires.
        if (moveTimer >= 0)
        {
            moveTimer -= Time.deltaTime;
        }
        else
        {
            moveTimer = -1;
        }
    }/// <summary>
     /// キャラクター移動位置判定
     /// </summary>
    public static bool getOrderMoveCharacterOk(Vector2 point)
    {
        // While the window is open, the touch is compared with OrderMovePointBase, the drag start,
        // using the 1.25-cell square.
        if (moveTimer >= 0)
        {
            if (OrderMovePointBase.x > point.x - TOUCH_RARGE_MOVE && OrderMovePointBase.x < point.x + TOUCH_RARGE_MOVE &&
               OrderMovePointBase.y > point.y - TOUCH_RARGE_MOVE && OrderMovePointBase.y < point.y + TOUCH_RARGE_MOVE)
            {
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// キャラクター移動ポインタ戻し
    /// </summary>
    public static Vector2 getOrderMovePoint()
    {
        return OrderMovePoint;
    }

    //============================================
    //キャラチェン
    //============================================
    /// <summary>
    /// 次のステージに行くときに城を1番左に
    /// </summary>
    /// <returns></returns>
    public static void ChangeLoadCharaCastle()
    {
        MapObject[] mapobject = null;

        //廻してキャラ達のステータスを得る
        mapobject = StageCasher.Instance.SearchObjects<MapObject>();

        MapObject targetMap = null;
        // Starts above any expected x, so the castle with the smallest x in the current area wins.
        // Castles at x 110000 or beyond are never picked.
        float searchValue = 110000;
        for (int i = 0; i < mapobject.Length; i++)
        {
            if (!MapArea.Instance.isExistInCurrentArea(mapobject[i]))
            {
                continue;
            }

            if (mapobject[i].Status == null) continue;

            //城発見
            if (mapobject[i].Status.get_charaType() == charaStatus.CHARATYPE.Castle && searchValue > mapobject[i].x)
            {
                targetMap = mapobject[i];
                searchValue = mapobject[i].x;
            }
        }

        //発見した城一番左に行ってもらう
        if (targetMap != null)
        {
            // Only the single leftmost castle is changed. If the area has no castle, nothing
            // happens.
            targetMap.Status.ChangeContinueCastle();
        }
    }

    /// <summary>
    /// キャラかぶり回避のフラグを変更します
    /// </summary>
    public static void DeleteCharacter(bool clear)
    {
        //回す処理が同じなので２回しよう
        for (int k = 0; k < 2; k++)
        {
            charaStatus[] charaStatus;
            MapObject[] mapobject = null;
            // Pass 0 walks unit statuses and pass 1 walks the statuses of map objects. An empty
            // list skips only its own pass.
            if (k == 0)
            {
                charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();
            }
            else
            {
                mapobject = StageCasher.Instance.SearchObjects<MapObject>();
                charaStatus = new charaStatus[mapobject.Length];

                for (int i = 0; i < mapobject.Length; i++)
                {
                    charaStatus[i] = mapobject[i].Status;
                }



            }

            if (charaStatus == null || charaStatus.Length == 0)
            {
                // An empty list skips only its own pass.
                continue;
            }

            //キャラ廻して最初の判定にまわす
            for (int i = 0; i < charaStatus.Length; i++)
            {
                if (charaStatus[i] == null)
                {
                    // Skips a null entry, such as a map object without a status.
                    continue;
                }

                // Objects outside the current area, measured in cells, are left alone, and castles
                // are never touched.
                Vector3 vec = new Vector3(charaStatus[i].getPoint().x / Niwatower.CellSize, charaStatus[i].getPoint().y / Niwatower.CellSize, 0);

                if (!MapArea.Instance.isExistInCurrentArea(vec))
                {
                    continue;
                }

                //城は判定しない
                if (charaStatus[i].get_charaType() != CHARATYPE.Castle)
                {
                    // Map objects always get ElaseFirstSet. Units get ElaseFirstSet when clear is
                    // true and ElaseSet otherwise.
                    if(clear || k == 1)
                    charaStatus[i].ElaseFirstSet();
                    else
                    charaStatus[i].ElaseSet();

                }
            }
        }
    }
    //================================
    //オブジェクト生成
    //================================
    /// <summary>
    /// タッチした時のアイコンを消す
    /// </summary>
    static void targetIconDel()
    {
        // Removes every icon made by targetObjCreate, found through its tag.
        GameObject[] eff = GameObject.FindGameObjectsWithTag("target_Icon");

        for (int i = 0; i < eff.Length; i++)
        {
            Destroy(eff[i]);
        }
    }

    /// <summary>
    /// セーブしたキャラのステータスを読み込んで城に立たせる共通処理
    /// </summary>
    static void createSaveCharacter(int x, int y, int hp, int iCastle_id, int iTarget_Castle_id, string tag, string name)
    {
        GameObject chara = null;

        string str = "chara/" + name;

        //セーブデータがイレギュラー用キャラクターだったら生成しない。
        if (name == null)
        {
            // A null name means no unit is created. The string concatenation above is harmless
            // with a null name.
            return;
        }

        chara = (GameObject)Resources.Load(str);

        GameObject obj = (GameObject)GameObject.Instantiate(chara);

        // Saved units are placed at the raw saved x and y with z -1, and they get the saved tag.
        Vector3 vec = new Vector3(x, y, -1);

        obj.transform.localPosition = vec;

        obj.tag = tag;

        charaStatus o_charaStatus = (charaStatus)obj.GetComponent(typeof(charaStatus));

        o_charaStatus.i_life = hp;
        o_charaStatus.i_CastleId = iCastle_id;
        o_charaStatus.i_Target_CastleId = iTarget_Castle_id;

        if (o_charaStatus.getchara_route().GetCell(1) == null)
        {
            Library.LogTrade("cell NUL1 ");
        }

        //ゴールID検索して取得
        MapObject target = charaStatics.getIdObject_MapObject(o_charaStatus.i_Target_CastleId);
        // The route is rebuilt from the saved base castle to the saved target castle, both looked
        // up by id among map objects.
        MapObject baseC = charaStatics.getIdObject_MapObject(o_charaStatus.i_CastleId);

        //ルート再生成
        o_charaStatus.chara_route = MapRouteGuid.Instance.GetRoute(baseC, target);

        if (obj.tag == "enemy")
        {

        }
        else if (obj.tag == "Player")
        {

        }
    }
    /// <summary>
    /// 削除処理(建物のみ)
    /// </summary>
    public static void ALLBuildDelete()
    {
        // Destroys every map object's GameObject. Unity destroys them at the end of the frame, so
        // they still show up in searches until then.
        MapObject[] mapobject = StageCasher.Instance.SearchObjects<MapObject>();
        for (int i = 0; i < mapobject.Length; i++)
        {
            GameObject.Destroy(mapobject[i].gameObject);
        }

    }

    /// <summary>
    /// 検出したすべてのゲームオブジェクトを削除
    /// </summary>
    public static void ALLDelete()
    {

        //エフェクトを消す
        GameObject[] effect = GameObject.FindGameObjectsWithTag("Effect");

        // Effects, both sides' attacks and every Chara-type unit are destroyed. Map objects such
        // as castles and traps stay.
        for (int i = 0; i < effect.Length; i++)
        {
            Destroy(effect[i]);
        }

        //攻撃を消す
        GameObject[] p_attack = GameObject.FindGameObjectsWithTag("player_attack");

        for (int i = 0; i < p_attack.Length; i++)
        {
            Destroy(p_attack[i]);
        }

        GameObject[] e_attack = GameObject.FindGameObjectsWithTag("enemy_attack");

        for (int i = 0; i < e_attack.Length; i++)
        {
            Destroy(e_attack[i]);
        }

        charaStatus[] charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();

        //通常キャラだけ検出処理
        for (int i = 0; i < charaStatus.Length; i++)
        {
            if (charaStatus[i].get_charaType() == CHARATYPE.Chara)
            {
                GameObject.Destroy(charaStatus[i].gameObject);
            }
        }
        // After clearing, Niwatower's enemy and shot creation state is reset.
        Niwatower.init_EnemyCreate();
        Niwatower.init_ShotCreate();
    }
    /// <summary>
    /// キャラのステータス一覧を返す
    /// </summary>
    public static charaStatus[] getCharaStatus()
    {
        return StageCasher.Instance.SearchObjects<charaStatus>();
    }

    /// <summary>
    /// 処理軽減中かどうか・敵のみで判定
    /// </summary>
    /// <returns></returns>
	public static bool createEffectOk()
    {
        // Throttles optional effects by unit count: below 30 units every effect is made, from 30
        // about 41% are skipped, and from 50 about 81% are skipped.
        int unitCount = charaStatics.getCharacterNum() + nowEnemyNum;
        int per = 0;

        if (unitCount >= 30)
        {
            per = 40;
        }

        if (unitCount >= 50)
        {
            per = 80;
        }

        if (per >= 1)
        {
            // Random.Range(0, 100) yields 0..99, so with per 40 the values 0..40, which is 41 of
            // 100, cause a skip.
            if (Random.Range(0, 100) <= per)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// エフェクト生成
    /// </summary>
    public static GameObject createEffect(string name, Vector3 point)
    {
        // This overload can be throttled. Pass alwaysCreate true for markers that must always
        // appear.
        return createEffect(name, point, false);
    }
	/// <summary>
	/// 指定エフェクト生成
	/// </summary>
	public static GameObject createEffect(string name, Vector3 point, bool alwaysCreate)
    {
        if (name == "target_Enemy")
        {
            Library.LogNumber("createEffect", 1);
        }

        //重すぎる場合を考慮(フラグonで敵以外)
        if (!alwaysCreate && (!createEffectOk()))
        {
            // A throttled call returns null, so callers of this overload must allow for no effect
            // being made.
            return null;
        }

        if (name == "target_Enemy")
        {
            Library.LogNumber("createEffect2", 1);
        }

        //指定された文字列を一致したモノを見つける
        string resName = "effect/" + name;
        int searchID = -1;

        // A linear search by full path. effectNames exists only after FirstEffectLoading, so that
        // must run first.
        for (int i = 0; i < effectNames.Length; i++)
        {
            if (effectNames[i] == resName)
            {
                searchID = i;
                break;
            }
        }

        if (name == "target_Enemy")
        {
            Library.LogNumber("createEffect3", 1);
        }

        // An unknown name logs an error and returns null instead of throwing.
        if (searchID == -1)
        {
            Library.LogError("NOT_CREATE_EFFECT! " + name);
            return null;
        }

        //位置はLocalで
        GameObject baseO = EffectsObj[searchID];

        if (name == "target_Enemy")
        {
            Library.LogNumber("createEffect4", 1);
        }

        // The clone is placed with localPosition and tagged Effect, which is what ALLDelete looks
        // for.
        GameObject obj = (GameObject)GameObject.Instantiate(baseO);

        baseO.tag = "Effect";

        //位置変更
        obj.transform.localPosition = point;

        //攻撃を飛ばす場合もあるのでエフェクトタグ
        obj.tag = "Effect";

        if (name == "target_Enemy")
        {
            Library.LogNumber("createEffect5", 1);
            Library.LogNumber("obj.transform.localPosition" + obj.transform.localPosition.y, 1);
        }

        if (obj == null)
        {
            Library.LogError("NULL_CREATE_EFFECT! " + name);
        }
        return obj;
    }


    /// <summary>
    /// チュートリアルエフェクト生成
    /// </summary>
    public static GameObject createTouchMe(string name)
    {

        string path = "UI/Effect/" + name;

        GameObject prefab = (GameObject)Resources.Load(path);

        return (GameObject)GameObject.Instantiate(prefab);
    }


    /// <summary>
    /// オブジェクト弾生成
    /// </summary>
    public static void createShot(charaStatus o_Status, string name, GameObject gameObject, charaStatus target)
    {

        // Spawns a shot from the shooter toward the target. It sets position, side tag, damage,
        // knockback, status effect and angle on the shot's shotmove component.
        Transform shooter = gameObject.transform;

        string str = "shot/" + name;
        // A non-null special-attack box later overrides the status effect and scales the power,
        // size, knockback and effect size.
        StatusBox shot = o_Status.get_SpecalAttack();

        int searchID = -1;
        for (int i = 0; i < shotNames.Length; i++)
        {
            if (shotNames[i] == str)
            {
                searchID = i;
                break;
            }
        }

        // An unknown shot name returns silently. No error is logged here, unlike createEffect.
        if (searchID == -1) return;


        GameObject prefab = ShotObj[searchID];
        GameObject obj = (GameObject)GameObject.Instantiate(prefab);

        //位置設定は親と揃える。親が画面外に行けるようになってるため　　

        float setX = o_Status.get_pointShotX();	//キャラの相対位置
        float setY = o_Status.get_pointShotY();

        //攻撃座標が逆になるときは逆にする
        if ((shooter.localPosition.x + o_Status.pointCenterX) >
            (target.getPoint().x + target.pointCenterX))
        {
            // Mirrors the shot offset when the shooter's centre is right of the target's centre.
            // For example, a shooter centre at 300, a target centre at 200 and pointShotX 20 spawn
            // the shot at x 280.
            setX *= -1.0f;  //左
        }

        Vector3 vec = new Vector3(shooter.localPosition.x + o_Status.pointCenterX + setX,
                                  shooter.localPosition.y + o_Status.pointCenterY + setY,
                                  shooter.localPosition.z);

        obj.transform.localPosition = vec;


        // The tag gives the shot's side; ALLDelete removes shots by these tags.
        if (o_Status.getisEnemy())
        {
            obj.tag = "enemy_attack";
        }
        else
        {
            obj.tag = "player_attack";
        }

        //攻撃力設定
        shotmove sh = (shotmove)obj.GetComponent(typeof(shotmove));
        // Damage is taken against the target's attribute bits, and the shot records the shooter's
        // attributes as its attack type.
        sh.attack = o_Status.get_attack(target.get_mCharaAttr());
        sh.Large = o_Status.get_attack_Large();//固定100の倍率
        sh.nockPower = o_Status.get_attack_Blow();//固定100の倍率
        sh.effectBig = o_Status.get_shotEffectBig();//固定100の倍率


        // With no special attack, the prefab's own BadStatus is kept only when it is 1. Otherwise
        // it is replaced by the shooter's get_attackBad().
        if (shot != null)
        {
            sh.BadStatus = shot.BadStatus;
        }
        else
        {
            if (sh.BadStatus != 1)
                sh.BadStatus = o_Status.get_attackBad();
        }

        sh.attack_Type = o_Status.get_mCharaAttr();

        if (shot != null)
        {
            // Special-attack scaling: a computed attack of 50 with getpower 1.5 becomes (int)75.
            // The effect size is scaled on all three axes.
            sh.attack = (int)(sh.attack * shot.getpower);
            sh.Large *= shot.LargeValue;
            sh.nockPower *= shot.nockPower;
            sh.effectBig = new Vector3(sh.effectBig.x * shot.effectBig, sh.effectBig.y * shot.effectBig, sh.effectBig.z * shot.effectBig);
            sh.BadStatus = shot.BadStatus;
            sh.attackElementWeekType = shot.attackElementWeekType;
            sh.attackElementWeekTypeRate = shot.attackElementWeekTypeRate;
        }

        //武器のときは武器と相手をマッチングさせる
        if (sh.type == shotmove.ShotType.TYPE_WEPON)
        {
            // Weapon shots appear on the target itself, 10 units off its centre toward the
            // shooter's side, instead of travelling from the shooter.
            Vector3 targetVec = new Vector3(target.transform.localPosition.x + target.pointCenterX,
                                            target.transform.localPosition.y + target.pointCenterY,
                                            target.transform.localPosition.z);
            float sideOffset = 0;
            if (shooter.localPosition.x < targetVec.x)
            {
                sideOffset = -10;
            }
            else
            {
                sideOffset = 10;
            }

            targetVec = new Vector3(target.transform.localPosition.x + target.pointCenterX + sideOffset,
                                    target.transform.localPosition.y + target.pointCenterY,
                                    target.transform.localPosition.z);
            obj.transform.localPosition = targetVec;

            // When the shooter is left of the target, the sprite's x scale is flipped and the
            // angle set to 0; otherwise the angle is 180.
            if (gameObject.transform.localPosition.x < target.transform.localPosition.x)
            {
                tk2dAnimatedSprite anime = (tk2dAnimatedSprite)obj.GetComponent(typeof(tk2dAnimatedSprite));
                float value = anime.scale.x * -1;
                Vector3 scale = new Vector3(value, anime.scale.y, anime.scale.z);
                anime.scale = scale;

                sh.Angle = 0;
            }
            else
            {
                sh.Angle = 180;
            }
        }
        else
        {
            //ターゲットの一を設定
            sh.Angle = moveBase.getTargetAngle(obj.transform.localPosition, o_Status.get_move_Attack_Target());
        }


        // The shot keeps the shooter's current attack target id.
        sh.Target_Id = o_Status.get_attack_TargetId();

        if (getNomove(o_Status.charaType)) return;
    }
    /// <summary>
    /// 全キャラ数確認
    /// </summary>
	public static void CharaNumChange(bool enemy, bool addNum)
    {
        // Recounts one side from zero: objects with the tag and life above zero. Each object with
        // the tag must carry a charaStatus.
        string tag = string.Empty;

        if (enemy)
        {
            tag = "enemy";
            nowEnemyNum = 0;
        }
        else
        {
            tag = "Player";
            nowCharaNum = 0;
        }

        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);

        for (int i = 0; i < objs.Length; i++)
        {

            charaStatus status = (charaStatus)objs[i].GetComponent(typeof(charaStatus));
            if (status.getLife() <= 0)
            {
                continue;
            }


            if (enemy)
            {
                nowEnemyNum++;
            }
            else
            {
                nowCharaNum++;
            }

        }
    }

    /// <summary>
    /// キャラクター生成確認
    /// </summary>
    public static bool CharaCreateOK()
    {
        // Reads the cached count, so it is only correct after a recent CharaNumChange(false, ...).
        if (nowCharaNum < MAX_CHARA)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// キャラクター数を返す
    /// </summary>
    public static int getCharacterNum()
    {
        return nowCharaNum;
    }

    /// <summary>
    /// キャラクター生成確認
    /// </summary>
    public static bool EnemyCreateOK()
    {
        if (nowEnemyNum < MAX_ENEMY)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// キャラクター数の計算初期化・キャラクター全員が廃棄状態になる時に
    /// </summary>
    public static void InitCharacterNum()
    {
        // Zeroes both cached counts without searching the scene.
        nowCharaNum = 0;
        nowEnemyNum = 0;
    }


    /// <summary>
    /// 引数と逆の派閥のキャラを全滅させる
    /// </summary>
	public static void deadCharacterAll(bool EnemyFlag)
    {
        // Sets life to 0 for every object, units and map objects alike, whose side differs from
        // EnemyFlag and which lies in the current area.
        charaStatus[] charaStatus = StageCasher.Instance.SearchObjects<charaStatus>();
        MapObject[] mapobject = StageCasher.Instance.SearchObjects<MapObject>();

        int charaMax = charaStatus.Length;
        int mapMax = mapobject.Length;

        //すべて配列に入れなおす
        charaStatus[] all = new charaStatus[charaMax + mapMax];

        int all_count = 0;
        for (int i = 0; i < charaMax; i++)
        {
            all[all_count] = charaStatus[i];
            all_count++;
        }
        for (int i = 0; i < mapMax; i++)
        {
            all[all_count] = mapobject[i].Status;
            all_count++;
        }

        if (all_count == 0) return;
        all_count = 0;

        foreach (charaStatus obj in all)
        {
            if (obj == null) break;

            // Objects on the EnemyFlag side are spared. Passing false wipes out the enemy side.
            if (obj.getisEnemy() == EnemyFlag)
            {
                continue;
            }

            Vector3 vec = new Vector3(obj.getPoint().x / Niwatower.CellSize, obj.getPoint().y / Niwatower.CellSize, 0);

            if (!MapArea.Instance.isExistInCurrentArea(vec))
            {
                continue;
            }


            obj.setLife(0);

        }
    }

    /// <summary>
    /// 弾生成・static化
    /// </summary>
    public static void Static_createShot(charaBase o_charaBase, charaStatus o_Status, GameObject gameObject, bool exMoveNo)
    {
        // Resolves the target from units first, then map objects. A missing target clears the
        // attack order and no shot is made.
        charaStatus targetStatus = getIdObject_charaStatusCastam(o_Status.get_attack_TargetId());

        //ターゲットがNULLで終了
        if (targetStatus == null)
        {
            o_Status.set_orderAttack(false);
            return;
        }

        //攻撃処理はココでだめ取る
        if (o_Status.get_attack(targetStatus.get_mCharaAttr()) >= 1)
        {
            //ダメージ処理入ってなかったら終了
            if (o_Status.getisEnemy())
            {
                // A shot with a computed attack of 1 or more is dropped if the target is on the
                // shooter's own side. A zero-attack shot goes ahead whatever the target's side.
                if (targetStatus.getisEnemy()) return;
            }
            else
            {
                if (!targetStatus.getisEnemy()) return;
            }
        }

        // The shot prefab is chosen by the shooter's shot name. exMoveNo true skips AttackExAction
        // after the shot.
        string exName = o_Status.get_s_ShotName();
        createShot(o_Status, exName, gameObject, targetStatus);
        if (!exMoveNo)
            o_Status.AttackExAction(o_charaBase);
    }
    /// <summary>
    /// アニメ検出停止
    /// </summary>
    public static void charaAnimeStop(GameObject gameObject, charaStatus o_Status)
    {
        tk2dAnimatedSprite anime = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));

        // playAutomatically serves as the "is playing" flag. Stopping happens only when it is set,
        // and the arm sprite, if any, is stopped with the body.
        if (anime.playAutomatically)
        {
            animeBase.AnimeStop(anime);

            if (o_Status.get_armObj() != null)
            {
                GameObject arm = o_Status.get_armObj();
                tk2dAnimatedSprite armAnime = (tk2dAnimatedSprite)arm.GetComponent(typeof(tk2dAnimatedSprite));
                animeBase.AnimeStop(armAnime);
            }
        }

    }
    /// <summary>
    /// アニメ検出スタート
    /// </summary>
    public static void charaAnimeMoveing(GameObject gameObject, charaStatus o_Status)
    {
        tk2dAnimatedSprite anime = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));

        // The mirror of charaAnimeStop: starts body and arm animations only when playAutomatically
        // is off.
        if (!anime.playAutomatically)
        {
            animeBase.AnimeStart(anime);

            if (o_Status.get_armObj() != null)
            {
                GameObject arm = o_Status.get_armObj();
                tk2dAnimatedSprite armAnime = (tk2dAnimatedSprite)arm.GetComponent(typeof(tk2dAnimatedSprite));
                animeBase.AnimeStart(armAnime);
            }
        }

    }

    #region ボーナス
    public static void InitBounusTimer()
    {
        BounusTimer = 0;
    }

    public static void AddBounusTimer()
    {
        // Adds this frame's time, so the bonus timer holds seconds accumulated since the last
        // InitBounusTimer.
        BounusTimer += Time.deltaTime;
    }

    public static float GetBounusTimer()
    {
        return BounusTimer;
    }

    public static void InitBounusChicken()
    {
        BounusChicken = 0;
    }

    public static void AddBounusChicken()
    {
        BounusChicken++;
    }

    public static int GetBounusChicken()
    {
        return BounusChicken;
    }

    public static void InitBounusEnemyDead()
    {
        BounusEnemyDead = 0;
    }

    public static void AddBounusEnemyDead()
    {
        BounusEnemyDead++;
    }

    public static int GetBounusEnemyDead()
    {
        return BounusEnemyDead;
    }

    public static void InitBounusCastleDamage()
    {
        BounusCastleDamage = 0;
    }

    public static void AddBounusCastleDamage()
    {
        BounusCastleDamage++;
    }

    public static int GetBounusCastleDamage()
    {
        return BounusCastleDamage;
    }

    /// <summary>
    /// Resets all four bonus values together: castle damage, timer, chickens and enemy deaths.
    /// </summary>
    public static void InitBounus()
    {
        InitBounusCastleDamage();
        InitBounusTimer();
        InitBounusChicken();
        InitBounusEnemyDead();
    }
    #endregion
}
