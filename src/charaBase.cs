/*
 * Runs a Unity MonoBehaviour that drives one unit each frame: chicken allies, enemies and map
 * objects, all reading and writing the charaStatus component on the same GameObject. Start caches
 * that status, registers the unit's ID and raises the living-character count, and OnDestroy undoes
 * each of those. Update passes through a chain of early exits (debug stop, editor, preview, pause,
 * erasing, death, off-area, stop state) before it calls move, which dispatches on the status move
 * type to wander, attack, follow orders or wait. Timers held in fields space out enemy searches,
 * castle checks, waypoint picks and collision pushes so these do not run every frame.
 */
using UnityEngine;

public class charaBase : moveBase
{

	public static int LevelMax = 25;
	//------------------------------------------------------------------------------
	//!< @brief キャラクターのタイプ
	//------------------------------------------------------------------------------
	public enum NiwatoriType {

		/// <summary>
		/// Prefabs are loaded by the enum name, so each value must match a prefab under
		/// Resources/chara; renaming a value breaks loading.
		/// </summary>
		L_Sword,		// ソードニワトリ
		L_Bow,			// アーチャーニワトリ
		L_Lance,		// 槍ニワトリ
		L_Dagger,		// 短剣ニワトリ
		L_Hummer,		// ハンマーニワトリ
		L_Axe,			// 斧ニワトリ
		L_Gun,			// ガンナーニワトリ
		L_Bomber,		// ボンバーニワトリ
		L_MagicFire,	// ファイアーニワトリ
		L_MagicIce,		// アイスニワトリ
		L_MagicWing,	// ウインドニワトリ
		L_MagicThunder,	// サンダーニワトリ
		L_Medic,		// メディックニワトリ
		M_Ninja,		// ニンジャニワトリ
		M_Samurai,		// サムライニワトリ
		M_General,		// ジェネラルニワトリ
		M_Brimos,			// ブリモスニワトリ
		U_Lobo,			// ロボニワトリ
		L_Shield,		// シールド持ちニワトリ
		L_Poison,		// ポイズンニワトリ
		L_MagicTime,	// タイムニワトリ
		L_Stick,	// スティックニワトリ
		U_Hime,	// 姫ニワトリ★ネームドニワトリ

		/// <summary>
		/// Num is one past the last real type and can serve as the count; Unknown and nihilcore
		/// share its value, so a switch cannot tell the three apart.
		/// </summary>
		Num,
		Unknown = Num,
		nihilcore = Num,	// 空き枠
	}

	/// <summary>
	/// Loads the prefab at "chara/" plus the enum name (for example L_Sword gives "chara/L_Sword")
	/// and returns a new instance, or null when no such prefab exists.
	/// </summary>
	public static GameObject CreateCharacter( charaBase.NiwatoriType type )
	{
		GameObject obj = Resources.Load( "chara/"+type.ToString() ) as GameObject;
		if( obj )
		{
			return (GameObject)Instantiate( obj );
		}
		return null;
	}


	//------------------------------------------------------------------------------
	//【敵】タイプ
	//------------------------------------------------------------------------------
	public enum EnemyType
	{
		gobu,			//ゴブ
		gobu_boss,		//ゴブボス
		gobuWiz,		//ゴブウィザード
		Skeleton,		//骸骨
		Wolf,			//ウルフ
		Enemy05,

		Num,
	};


	/// <summary>
	/// Same as the NiwatoriType overload; the enemy enum name alone chooses the prefab path, so it
	/// must not clash with a chicken name.
	/// </summary>
	public static GameObject CreateCharacter( charaBase.EnemyType type )
	{
		GameObject obj = Resources.Load("chara/"+type.ToString()) as GameObject;
		if( obj )
		{
			return (GameObject)Instantiate( obj );
		}
		return null;
	}

	/// <summary>
	/// When set, Update only refreshes the weapon animation and flags the status as preview, so the
	/// unit never moves, searches or fights.
	/// </summary>
	public bool mbPreviewMode;
	private charaStatus o_Status;

	//------------------------------------------------------------------------------
	//!< @brief	初期化
	//------------------------------------------------------------------------------
	void Start () {
		// Update and OnDestroy both read o_Status without a null check, so every object with this
		// component needs a charaStatus beside it.
		o_Status = gameObject.GetComponent(typeof(charaStatus)) as charaStatus;
		o_Status.firstLifeSet ();

		// The ID registered here is removed by UnregistryID in OnDestroy; the two calls must stay
		// paired.
		RegistryID ();		// ID登録

		charaStatics.objDrawPriority();

		if (o_Status.get_charaType () == charaStatus.CHARATYPE.Chara)
		{
			// Only Chara units are counted, and OnDestroy subtracts with the same condition, so
			// the enemy and ally counts stay balanced.
			charaStatics.CharaNumChange(o_Status.getisEnemy(),true);
		}
	}

	public int MyLevel;
	//------------------------------------------------------------------------------
	//!< @brief	更新
	//------------------------------------------------------------------------------
	void Update () {

		//!< @brief デバッグストップ中は更新も止める
		if( DebugCommand.DebugStop )
			return;
		// Each check below ends the frame early, so their order sets priority: pause, erasing and
		// death all win over movement.
		if (Editter.isLaunchEditter ())
			return;
			if( o_Status.get_no_Target() ) return;

			// Preview units skip the pause check and every state change below.
			if( mbPreviewMode )
			{
				CompatibilityAnime();
				o_Status.setmbPreviewMode(true);
				return;
			}

			if( gameStop() )
				return;
			// Order input is applied before any state branching, so a new move or stop command
			// takes effect in this same frame.
			orderSetting();

			if( o_Status.get_is_elase() )
			{
				// Units other than Chara are destroyed at once; Chara play the shrink in elaseMove.
				if ( o_Status.charaType != charaStatus.CHARATYPE.Chara )
				{
					Destroy( gameObject );
				}
				animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_STATUS_STOP,o_Status);
				// elaseMove shrinks the sprite a little each frame and destroys the object once
				// its scale reaches zero.
				elaseMove();
				return;
			}

			if( o_Status.get_is_elaseFirst() )
			{
				Destroy( gameObject );
				return;
			}

			// Castles and buildings get no movement, search or animation refresh past this point.
			if( o_Status.charaType == charaStatus.CHARATYPE.Castle )
			{
				return;
			}
			if( o_Status.charaType == charaStatus.CHARATYPE.Building )
			{
				return;
			}

			// Dead characters run only the death sequence, and it destroys the object once its
			// fade ends.
			if( o_Status.charaType == charaStatus.CHARATYPE.Chara && o_Status.getLife() <= 0)
			{
				deadMove();
				return;
			}
			// Divides by CellSize to turn local pixel coordinates into cell coordinates for the
			// area test.
			Vector3 pos = new Vector3( base.transform.localPosition.x / Niwatower.CellSize ,
									  base.transform.localPosition.y / Niwatower.CellSize,
									  0);
			// Units outside the current map area are frozen completely, including their animation
			// refresh at the end.
			if( !MapArea.Instance.isExistInCurrentArea(pos) )
			{
				 return;
			}
			if( o_Status.charaType == charaStatus.CHARATYPE.Building || o_Status.charaType == charaStatus.CHARATYPE.Trap )
			{
			 	if( this.gameObject.transform.localPosition.x >= MapArea.Instance.mCurrentAreaRect.PositionRight ) 
				{
					return;
				}
			}

			// gotoメソッドを使ったら、もとに戻すの忘れないようにstopアニメをかける
			if(o_Status.get_now_status() == charaStatus.STATUS_STOP)
			{
				charaStatics.charaAnimeStop(gameObject,o_Status);
				return;
			}
			
			//エリアクリアリザルト時のアニメーション停止
			if( GameManager.Instance.GetFlow() == GameManager.GameFlow.AreaResult ||
				GameManager.Instance.GetFlow() == GameManager.GameFlow.GameOver )
			{
				// During the area result and game over screens units freeze in their stop
				// animation, but the weapon animation below still runs.
				animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_STATUS_STOP,o_Status);
			}
			else
			{
				move ();
				StatusChange ();
				// Units of a non-moving type are never pushed apart by TargetHit.
				if(charaStatics.getNomove(o_Status.charaType)) {return;};

				// Units under an order or stopped are not pushed by neighbours, so they hold the
				// spot they were sent to.
				if (o_Status.getmoveType () != charaStatics.MOVETYPE_ORDER &&
				    o_Status.getmoveType () != charaStatics.MOVETYPE_STOP) {
						TargetHit ();
					}

			}

		CompatibilityAnime();
	}

	//------------------------------------------------------------------------------
	//!< @brief	終了更新
	//------------------------------------------------------------------------------
	protected void OnDestroy() {
		// Lowers the enemy-spawn counter for every enemy that goes away, whatever the cause.
		if (o_Status.getisEnemy()) 
		{
			Niwatower.decreases_EnemyCreate ();
		}
		// 城の沸き部隊数登録
		if (o_Status.i_CastleId >= 1) {
			MapObject castleObj = charaStatics.getIdObject_MapObject(o_Status.i_CastleId);
			if (castleObj != null) {
				AIMapEnemy aiEnemy = castleObj.get_o_AI_MapEnemy();
				if (aiEnemy != null) {
					aiEnemy.enem_num = aiEnemy.enem_num - 1;
				}
			}
		}

		// Balances the CharaNumChange(…, true) made in Start.
		if (o_Status.get_charaType () == charaStatus.CHARATYPE.Chara)
		{
			charaStatics.CharaNumChange(o_Status.getisEnemy(),false);
		}

		UnregistryID ();		// ID削除

	}

	//------------------------------------------------------------------------------
	//!< @brief	ゲームストップ中アニメーションをストップする
	//------------------------------------------------------------------------------
	bool			gameStop(){
		// ゲームストップ中
		if (GameManager.isGameStop ()) {
			// Returns true while the game is paused so Update stops before any movement; otherwise
			// the moving animation resumes.
			charaStatics.charaAnimeStop (gameObject, o_Status);
			return(true);
		} else {
			charaStatics.charaAnimeMoveing( gameObject , o_Status );
		}
		return(false);
		
	}
	/// <summary>
	/// Intervals in seconds, compared with timers that add Time.deltaTime each frame: enemy search,
	/// push check, castle check, and the wait after an order stop.
	/// </summary>
	private const float SEARCH_ENEMY_INTER = 0.8f;
	private const float HIT_INTER = 0.1f;
	private const float CASTLE_SEARCH_INTER = 1.1f;
	private const float Target_INTER = 0.5f;

	float serach_Time;
	float hit_serach_Time;
	float castle_Search_Time;
	float ChipPoisonTimer = 0;
	/// <summary>
	/// Counts down in STOP state; while above zero, move returns before the floor check and the
	/// search block run.
	/// </summary>
	float stopNoTargetTimer;

	
	//------------------------------------------------------------------------------
	//!< @brief	移動処理
	//------------------------------------------------------------------------------
	void move(){

		//背景打撃
		if (o_Status.getNockBack () > 0) {

			// ウインド毒キャラ硬直無し
			float moved = 0;
			// Non-moving types spend none of the knockback distance, so nockBackMainus gets 0.
			if (charaStatics.getNomove(o_Status.charaType)) {

				//大砲もふっとばない
			} else {
				float back = o_Status.getNockBackVal ();
				// RotMove returns the distance actually moved, and only that much is taken off the
				// remaining knockback.
				moved = RotMove (o_Status.get_f_nockAngle (), back);
			}
			
			o_Status.nockBackMainus (moved);
		}

		// Knockback still applies to a unit at zero life, but nothing after this point does.
		if (o_Status.getLife () <= 0) {
						return;
				}

		bool noMove = false;

		if (o_Status.getwallMoving ()) {
			wallMove ();
		}

		// 城が見えなくなったら範囲解除
		if( !o_Status.getisEnemy() && o_Status.getmoveType() != charaStatics.MOVESTYPE_ORDER_STOP)
		if( !MapArea.Instance.isExistSightView(o_Status.getPointScreen()) )
		{
			o_Status.set_RemoveRoot();
		}

		switch (o_Status.getmoveType ()) {

		case	charaStatics.MOVETYPE_FREE:
		case	charaStatics.MOVESTYPE_ORDER_STOP:

			// Free and order-stop units wander the route toward the target castle, using the STOP
			// animation state.
			animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_STATUS_STOP,o_Status);

			if (!noMove) {
				targetCastleSearch();
				targetMove();
			}

			break;

		// 移動しないタイプの状態
		case	charaStatics.MOVESTYPE_CASTLE:
						break;

		case	charaStatics.MOVETYPE_ATTACK_TARGET:
			AttackTargetMove(noMove);
			break;

		// attackWait reports the windup phase: the shot fires on ATTACK_START and the unit goes
		// back to chasing on ATTACK_END.
		case	charaStatics.MOVETYPE_ATTACK:
			int attackFlag = o_Status.attackWait();
			if(attackFlag == charaStatics.ATTACK_START)
			{
				createShot( false );
			}
			else if( attackFlag == charaStatics.ATTACK_END)
			{
				o_Status.setmoveType(charaStatics.MOVETYPE_ATTACK_TARGET);
			}
			break;
			
		case	charaStatics.MOVETYPE_STOP:

			animeBase.ChangeAnimeation (gameObject, animeBase.ANIME_STATUS_STOP,o_Status);

			// 泥棒の待機処理
			if(o_Status.getisEnemy())
			{
				if( o_Status.get_waitStopTimer() >= 0 )
				{
					float waitStep = Time.deltaTime;
					// Enemies waiting in STOP count down to going FREE. At clear level 0 the timer
					// runs at half speed; a Bonus unit at clear level 0 or 1 is slowed by a
					// further third, so at level 0 with Bonus it runs at one sixth speed.
					if( StageData.getClearLv() == 0 )
					{
						waitStep /= 2;
					}
					if( (o_Status.get_mCharaAttr() & (int)Niwatower.TARGET.Bonus) >= 1 && StageData.getClearLv() <= 1 )
					{
						waitStep /= 3;
					}
					o_Status.set_waitStopTimer( o_Status.get_waitStopTimer() - waitStep );
				}
				else
				{
					o_Status.setmoveType(charaStatics.MOVETYPE_FREE);
				}
			}

			// The early return skips chipAction and the search block below until the two-second or
			// half-second wait set on entering STOP has passed.
			if(stopNoTargetTimer > 0)
			{
				stopNoTargetTimer -= Time.deltaTime;
				return;
			}

			break;
			
		case	charaStatics.MOVETYPE_ATTACK_TARGET_ONYARI:

			Vector2 onnayri_vec2 = new Vector2(transform.transform.localPosition.x , transform.transform.localPosition.y);
			// The ONYARI states are the order-driven versions of the attack states; once
			// getStopCharacterSeparatesOk says so, the unit drops into STOP with a 2 second wait,
			// but still finishes this frame's attack step.
			if( charaStatics.getStopCharacterSeparatesOk(o_Status , onnayri_vec2) )
			{
				o_Status.setmoveType(charaStatics.MOVETYPE_STOP);
				stopNoTargetTimer = 2;
			}
			AttackTargetMove(noMove);
			break;

		case	charaStatics.MOVETYPE_ATTACK_ONYARI:
			Vector2 onnayri_vec = new Vector2(transform.transform.localPosition.x , transform.transform.localPosition.y);
			if( charaStatics.getStopCharacterSeparatesOk(o_Status , onnayri_vec) )
			{
				o_Status.setmoveType(charaStatics.MOVETYPE_STOP);
				stopNoTargetTimer = 2;
			}

			int attackOnyari = o_Status.attackWait();
			if(attackOnyari == charaStatics.ATTACK_START)
			{
				createShot (false);
			}
			else if( attackOnyari == charaStatics.ATTACK_END)
			{
				o_Status.setmoveType(charaStatics.MOVETYPE_ATTACK_TARGET_ONYARI);

			}
			break;
		
		case	charaStatics.MOVETYPE_STOP_Order:
		case	charaStatics.MOVETYPE_ORDER:
			animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_STATUS_STOP,o_Status);
			gotoTarget(transform.localPosition , o_Status.get_OrderMovePoint(), o_Status.get_move_speed() );


			bool onRoute= true;
			// Records whether the unit is on its route, which decides below if it goes free or
			// stops once the order ends.
			onRoute = o_Status.getchara_route().GetisRoot( transform.localPosition );
			o_Status.add_MoveOrderTime();
			// The order ends when the unit is within one eighth of a cell of the order point, or
			// when the order timer reaches 13 or the wall-hit count passes 40, so a blocked unit
			// does not chase the point forever.
			float length = getDestans(transform.localPosition , o_Status.get_OrderMovePoint());
			bool timeOutFlag = false;
			if( o_Status.get_MoveOrderTime() >= 13 ) 
			{
				timeOutFlag = true;
			}

			if( o_Status.get_wallHitNum() > 40 )
			{
				timeOutFlag = true;
			}
			if( length <= Niwatower.CellSize / 8 || timeOutFlag ) 
			{
				o_Status.set_wallHitNum( 0 );
				o_Status.init_MoveOrderTime();
				// An on-route unit without a pending stop goes back to free roaming. Otherwise it
				// stops, clears the stop flag, waits Target_INTER seconds and saves its current
				// spot as the stop point.
				if( !o_Status.get_orderStop() && onRoute )
				{
					o_Status.setmoveType(charaStatics.MOVETYPE_FREE);
				}
				else
				{
					o_Status.setmoveType(charaStatics.MOVETYPE_STOP);
					o_Status.set_orderStop(false);
					stopNoTargetTimer = Target_INTER;
					Vector2 stopPoint = new Vector2(transform.transform.localPosition.x , transform.transform.localPosition.y);
					o_Status.set_OrderStopPoint( stopPoint );
				}


			}
			
			break;

		case charaStatics.MOVETYPE_STOP_ORDER_FREE:
			animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_STATUS_STOP,o_Status);
			// Units waiting after a free order stop only look for enemies; the search block below
			// skips this state so the search is not run twice in a frame.
			serach_Move();
			break;
		}

		//---------------------------------------
		//!< @brief ニワトリ
		if (o_Status.charaType == charaStatus.CHARATYPE.Chara) {
			// Floor effects apply only to Chara units, not to castles, buildings or traps.
			chipAction( );
		}

		//---------------------------------------
		//!< @brief 探索フラグチェック
		if (o_Status.getnoTargetTimer () > 0) {
			
			o_Status.setnoTargetTimer(o_Status.getnoTargetTimer()-Time.deltaTime);
			
		} else {
			// The search runs once noTargetTimer has run out, except in the order, order-free and
			// both attack states, which search themselves or are mid-attack.
			if (o_Status.getmoveType () != charaStatics.MOVETYPE_STOP_ORDER_FREE &&
			    o_Status.getmoveType () != charaStatics.MOVETYPE_ORDER &&
			    o_Status.getmoveType () != charaStatics.MOVETYPE_ATTACK &&
			    o_Status.getmoveType () != charaStatics.MOVETYPE_ATTACK_ONYARI) {

				serach_Move();
				
			}
		}

			
	}

	//------------------------------------------------------------------------------
	//!< @brief キャラクターを探索
	//------------------------------------------------------------------------------
	private void serach_Move()
	{
		// The timer resets only after a search is done, so at most one search runs every 0.8
		// seconds.
		serach_Time += Time.deltaTime;
		if( serach_Time < SEARCH_ENEMY_INTER ) return;	// 時間間隔
		
		if( search_Enemy () ) {
			
			// A unit under a move order chases in the ONYARI state, so its attacks can still hand
			// control back to STOP.
			if (o_Status.getMoveOrder()) {
				
				o_Status.setmoveType (charaStatics.MOVETYPE_ATTACK_TARGET_ONYARI);
			} else {
				
				o_Status.setmoveType (charaStatics.MOVETYPE_ATTACK_TARGET);
			}
			
		} else {
			// Order移動中
			if (o_Status.getMoveOrder ()) {
				
				// With no enemy in range, an ordered unit stops; others go back to roaming, except
				// castle-holding units, which stay put.
				o_Status.setmoveType (charaStatics.MOVETYPE_STOP);
			} else if (o_Status.getmoveType () != charaStatics.MOVESTYPE_CASTLE) {
				
				o_Status.setmoveType (charaStatics.MOVETYPE_FREE);
			}
		}
		
		serach_Time = 0;
	}
	
	//------------------------------------------------------------------------------
	//!< @brief 下地に沈むアニメーションと、表示の色を変化をさせる
	//------------------------------------------------------------------------------
	private void  elaseMove() {
		
		// Shrinks at half a unit of scale per second, so a sprite at scale 1 vanishes after about
		// two seconds while it drifts at a 45 degree angle.
		float time = Time.deltaTime * 0.5f;
		
		//!< 本体の表示
		tk2dAnimatedSprite sprite = gameObject.GetComponent (typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		float scaling = sprite.scale.y - time;
		// X takes the shrinking Y value, so any stretch on X is lost once erasing begins; the arm
		// and weapon sprites get the same scale so they shrink in step.
		Vector3 setScaling = new Vector3 (scaling, scaling, sprite.scale.z);
		sprite.scale = setScaling;
		RotMove (45, time, true);
		
		//!< 手の表示
		if (o_Status.armObj != null) {
			tk2dAnimatedSprite armsprite = o_Status.armObj.GetComponent (typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
			Vector3 setArmScaling = new Vector3 (scaling, scaling, sprite.scale.z);
			armsprite.scale = setArmScaling;
		}
		
		//!< 武器の表示
		if (o_Status.weponObj != null) { 
			tk2dAnimatedSprite weponsprite = o_Status.weponObj.GetComponent (typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
			Vector3 setWeponScaling = new Vector3 (scaling, scaling, sprite.scale.z);
			weponsprite.scale = setWeponScaling;
		}
		
		// 大きさ無くなったら削除
		if (scaling <= 0) {
			Destroy (this.gameObject);
		}
	}

	//------------------------------------------------------------------------------
	//!< @brief 画面外に行かないように位置を補正
	//------------------------------------------------------------------------------
	private void keepMove() {

		// Keeps the position inside 0..800 on Y and 0..480 on X; the -1 and 801/481 limits leave
		// small overshoots alone, for example y = -0.5 stays and y = -3 becomes 0.
		if (base.transform.localPosition.y <= -1) {
				setY (0);
		} else if (base.transform.localPosition.y >= 801) {
				setY (800);
		}

		if (base.transform.localPosition.x <= -1) {
				setX (0);
		} else if (base.transform.localPosition.x >= 481) {
			setX(480);
		}
	}

	//------------------------------------------------------------------------------
	//!< @brief 土の上を歩いたら動作
	//------------------------------------------------------------------------------
	private void chipAction( ) {

		// Samples the cell 32 units below the position, around the unit's feet.
		var point = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y-32);
		var cell = MapGrid.Instance.getCellFromPosition(point);

		if (cell == null)
		{
			return;
		}

		// ダメージ処理
		if( !o_Status.getNoDamageFloor() )
		{
			//DarkFloor(毒床)
			if(cell.isDamageFloor2())
			{
				// Both floor kinds share one timer; damage is a 25th of current life, so life 100
				// loses 4 and each later hit is smaller. The first floor hits after 0.2 seconds,
				// the second after 0.7.
				ChipPoisonTimer += Time.deltaTime;
				if( ChipPoisonTimer > 0.2f )
				{
					ChipPoisonTimer = 0;
					o_Status.Damage( o_Status.getLife()/25,0,0 );
				}
			}
			//IceFloor(猛毒床)
			else if(cell.isDamageFloor())
			{
				ChipPoisonTimer += Time.deltaTime;
				if( ChipPoisonTimer > 0.7f )
				{
					ChipPoisonTimer = 0;
					o_Status.Damage( o_Status.getLife()/25,0,0 );
				}
			}
			else 
			{
				// Leaving a damage floor resets the timer, so short visits never hurt.
				ChipPoisonTimer = 0;
			}

			//上か下に落ちる床
			if (cell.isMoveDownFloor( ))
			{
				// The speed factor is set again every frame and returns to 1 on normal floors;
				// units with getNoDamageFloor never have it set here.
				o_Status.ChipMoveDown(0.8f);
			}
			// 下
			else if (cell.isMoveDown2Floor( )) 
			{
				o_Status.ChipMoveDown(0.6f);
			}
			else
			{
				o_Status.ChipMoveDown(1f);
			}
		}
		
	}

	/// <summary>
	/// Every 1.1 seconds checks the target castle; if it is missing, destroyed or on this unit's
	/// own side, the unit switches to MOVESTYPE_CASTLE and stops walking.
	/// </summary>
	private void targetCastleSearch() {

		castle_Search_Time += Time.deltaTime;
		if( castle_Search_Time < CASTLE_SEARCH_INTER ) return;	// 時間間隔
		
		castle_Search_Time = 0;

		// ターゲットがいるか
		var targetCastle = charaStatics.getIdObject_MapObject( o_Status.i_Target_CastleId );

		if( targetCastle == null || targetCastle.Status.getLife() <= 0 || targetCastle.Status.getisEnemy() == o_Status.getisEnemy() )
		{
			o_Status.setmoveType(charaStatics.MOVESTYPE_CASTLE); // 移動しない
			return;
		}

		string castleTag = "";
		bool ownSide = false;

		// 城が敵かを取得する。
		if (this.gameObject.tag == "Player" && !targetCastle.get_o_charaStatus().getisEnemy()) {
			ownSide = true;
			castleTag = "PlayerCastle";
		} else if (this.gameObject.tag == "enemy" && targetCastle.get_o_charaStatus().getisEnemy()) {
			ownSide = true;
			castleTag = "EnemyCastle";
		}

		// 見方として、
		if(ownSide)
		{
			// When the target is on this unit's side, it needs a nearby castle with the matching
			// tag and a route filtered toward the other side's base, or it stops.
			var nearCastle = getNearCastle(castleTag);

			// 城を守る処理
			if( nearCastle == null )
			{
				o_Status.setmoveType(charaStatics.MOVESTYPE_CASTLE); // 移動しない
				return;
			}
		
			// 場所を取得する。
			MapRouteGuid.SearchFilter searchFilter = MapRouteGuid.SearchFilter.None;
			
			if( castleTag == "EnemyCastle" )
			{
				searchFilter = MapRouteGuid.SearchFilter.PlayerBase;
			}
			else
			{
				searchFilter = MapRouteGuid.SearchFilter.EnemyBase;
			}		
			
			MapRoute[] routes = moveBase.getRoutes( targetCastle , searchFilter );
			
			// 経路が見つからない場合、停止する。
			if( routes == null )
			{
				o_Status.setmoveType(charaStatics.MOVESTYPE_CASTLE); // 移動しない
				return;
			}

		}

	}


	// ターゲットの位置情報取得用
	private Vector3	targetNow = new Vector3(0,0,0);

	//!< ターゲットの位置決定タイム
	private float targetMoveUpdate = 0.3f;
	/// <summary>
	/// Starts at 2, so the first call already counts as timed out.
	/// </summary>
	private float targetMoveUpdate_Order_stop = 2f;
	private bool is_target_Order_Free_Stop;
	private const float TARGET_MOVE_TIME = 0.3f;
	private const float TARGET_MOVE_ORDER_STOP_TIME = 2f;

	//------------------------------------------------------------------------------
	//!< @brief タイルに向かって歩く
	//------------------------------------------------------------------------------
	private void targetMove() {
		if (o_Status.getchara_route () == null) {
			o_Status.setmoveType(charaStatics.MOVESTYPE_CASTLE); // 移動しない
			return;
		}

		if(charaStatics.getNomove(o_Status.charaType)){
			o_Status.setmoveType(charaStatics.MOVESTYPE_CASTLE); // 移動しない
			return;
		}
		//-------------------------------------------------
		// ターゲットの決定
		targetMoveUpdate = targetMoveUpdate + Time.deltaTime;

		float waypointDistance = getDestans(base.transform.localPosition,targetNow);

		// A new waypoint is chosen when the unit is within 10 units of the current one or every
		// 0.3 seconds; targetMoveUpdate starts at 0.3, so the first call picks one at once.
		if (waypointDistance <= 10 || targetMoveUpdate >= TARGET_MOVE_TIME ) {
			targetMoveUpdate = 0;

			MapData.Cell cell = o_Status.getchara_route().GetTheNearestNextCell (gameObject.transform.localPosition);

			// 歩行者用
			float angleY =  TARGET_MOVE_TIME;

			if ( cell == null )
				return;


			// 横ぶれ
			float shakeX = 0;

			// 縦ぶれ
			float shakeY = Niwatower.CellSize / 2;
			float shakeY_Addjust = 0; 
			// With whole-number rows, if the next cell's row is at or above the unit's row (cell.y
			// 5, radY 5 gives 5.3 > 5), the aim is 0.3 cell above that row plus up to a third of a
			// cell at random. If it is below (cell.y 4, radY 5), the aim is 0.3 cell under the
			// row, plus up to half a cell, minus a third of a cell.
			float radY = (int)(transform.localPosition.y / Niwatower.CellSize);
			
			if( cell.y + angleY > radY )
			{
	            shakeY = Niwatower.CellSize / 3;
			}
			else if( cell.y + angleY < radY )
			{
	            shakeY_Addjust = -Niwatower.CellSize / 3;
				angleY *= -1;
			}
			else
			{
				shakeY = Niwatower.CellSize / 2;
			}

			// The random Y spread and half of barY keep units on the same route from stacking on
			// one line.
			targetNow = new Vector3( cell.x * (float)Niwatower.CellSize + shakeX, 
			                        (cell.y + angleY) * Niwatower.CellSize + UnityEngine.Random.Range(0, shakeY) + shakeY_Addjust + o_Status.barY / 2,
			                        gameObject.transform.localPosition.z);
		}

		gotoTarget (transform.localPosition, targetNow, o_Status.get_move_speed ());

	}

	private void targetMoveOrderStopFreeMove()
	{
		// The timer only grows here, so once past 2 the flag is cleared on every call and set
		// again from the distance, and the unit walks to the free stop point until within 1 unit
		// of it.
		targetMoveUpdate_Order_stop = targetMoveUpdate_Order_stop + Time.deltaTime;
		if( targetMoveUpdate_Order_stop >= TARGET_MOVE_ORDER_STOP_TIME )
		{
			is_target_Order_Free_Stop = false;
		}

		if( !is_target_Order_Free_Stop )
		{

			Vector2 now_pos = new Vector2(this.transform.localPosition.x , this.transform.localPosition.y);
			float length = getDestans(now_pos , o_Status.get_OrderStopPointFree() );
			if( length <= 1 )
			{
				is_target_Order_Free_Stop = true;
			}

		}

		if( !is_target_Order_Free_Stop )
		{
			gotoTarget (transform.localPosition, o_Status.get_OrderStopPointFree(), o_Status.get_move_speed ());
		}
	}


	//------------------------------------------------------------------------------
	//!< @brief ターゲットが見つかったら、攻撃範囲に入るまで近づく
	// noMove : 移動を完全に切りたいときにtrueで
	//------------------------------------------------------------------------------
	private void AttackTargetMove(bool noMove ) 
	{
		// Three distance bands: inside the minimum range the unit backs away at negative speed,
		// inside the attack range it starts an attack, and beyond that it closes in; non-moving
		// types skip both movement bands but still attack.
		Vector3 targetLocal = o_Status.get_move_Attack_Target();

		// 対象の座標までの距離
		float length = getDestans (targetLocal,base.transform.localPosition);
			
		
		// 攻撃範囲最小ｘ
		if (length <= o_Status.get_attack_Range_Min ()) {
			// 移動しないキャラ
			if(charaStatics.getNomove(o_Status.charaType)){return;};
			
			if (!noMove) {
				// 後ずさり
				gotoTarget(transform.localPosition, targetLocal , - o_Status.get_move_speed());
			}
		}
		// 攻撃範囲最大ｘ
		else if ( length <= o_Status.get_attack_Range() ) {							//	攻撃範囲

			o_Status.attackStart();		//	攻撃開始
		}
		// 范囲外
		else{
			// 移動しないキャラ
			if(charaStatics.getNomove(o_Status.charaType)){return;};
			
			// 近づく
			if (!noMove) { 
				gotoTarget(transform.localPosition, targetLocal, o_Status.get_move_speed());
			}
		}
	
	}
	
	//------------------------------------------------------------------------------
	//!< @brief キャラクター死亡時の動作
	//------------------------------------------------------------------------------
	bool	deadSoundFlag = false;
	bool	meet;
	float	deadRanAngle;
	float	deadAngle;
	float	meetY;
	/// <summary>
	/// Alpha used by every fade-out; it starts at 1 and the soul branch resets it to 1 when its
	/// second phase begins.
	/// </summary>
	float	endAlphe = 1f;
	private void deadMove() {
		
		if (o_Status.getLife () <= 0) 
		{
			
			// Death type values carry DEADTYPE_ADD. This first pass removes the arm and weapon at
			// once for the normal and soul types; the enemy type keeps them until its 1.5 second
			// mark.
			switch( o_Status.getdeadType() )
			{
			case charaStatics.DEADTYPE_JUMP_CRUSH + charaStatics.DEADTYPE_ADD :
				break;
			case charaStatics.DEADTYPE_NOMAL + charaStatics.DEADTYPE_ADD :
			case charaStatics.DEADTYPE_SOUL + charaStatics.DEADTYPE_ADD :
				if( o_Status.armObj != null )
				{
					Destroy(o_Status.armObj);
				}
				if( o_Status.weponObj != null )
				{
					Destroy(o_Status.weponObj);
				}
				break;
			}
			
			bool enemyFlag = false;
			
			// 敵の場合の処理を追加
			if (o_Status.getisEnemy ()) {
				enemyFlag = true;
			}
			
			// getdeadTime is advanced by deadTimeAdd at the end of each call, so the thresholds
			// below read as elapsed time since death.
			float time = o_Status.getdeadTime();
			
			switch( o_Status.getdeadType() )
			{
			case charaStatics.DEADTYPE_JUMP_CRUSH + charaStatics.DEADTYPE_ADD :
				
				Color	crushRot = new Color( 1,1,1,endAlphe );
				// Half a unit of alpha per second, so the crushed unit fades over two seconds and
				// is then destroyed.
				endAlphe -= Time.deltaTime / 2;//消える時間用
				o_Status.setColor(crushRot);
				if( endAlphe <= 0 )
				{
					Destroy(this.gameObject);
				}
				
				break;
				
			case charaStatics.DEADTYPE_SOUL + charaStatics.DEADTYPE_ADD :
				
				// MeetType ******************************************
				if( meet )
				{
					RotMove(deadRanAngle , 3 , true );
					moveBase.setAngleZ(transform , deadAngle );
					deadAngle += 6f;
					
					meetY -= Time.deltaTime * 3;
					moveY(meetY);
					
					if( time >= 1.2f  )
					{
						
						Color	soulrot = new Color( 1,1,1,endAlphe );
						endAlphe -= Time.deltaTime;
						
						o_Status.setColor(soulrot);
						if( endAlphe <= 0 )
						{
							Destroy( this.gameObject );
						}
					}
				}
				// Nomal Type **************************************
				else
				{
					// First phase: knocked back for 0.3 seconds, the dead animation until 0.8,
					// then setting meet switches later frames to the branch above.
					if(time <= 0.3f )
					{
						RotMove(o_Status.get_f_nockAngle() , 3 , true );
					}

					if( time <= 0.8f )
					{
						animeBase.ChangeAnimeation( gameObject , animeBase.ANIME_DEAD , o_Status);
					}
					else
					{
						endAlphe = 1;
						animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_DEAD2,o_Status);
						deadRanAngle = o_Status.get_f_nockAngle() + UnityEngine.Random.Range(-20,20);
						meet = true;
						meetY = UnityEngine.Random.Range(2f,3f) ;
					}
						
				}
				
				break;
				
			case charaStatics.DEADTYPE_NOMAL + charaStatics.DEADTYPE_ADD :
				
				//---- 離れる

				animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_DEAD,o_Status);
				// Knocked back for 0.3 seconds; from 0.7 seconds it fades at 3 alpha per second,
				// about a third of a second, then spawns a soul and destroys the unit.
				if(time <= 0.3f )
				{
					RotMove(o_Status.get_f_nockAngle() , 3 , true );
				}


				if( time >= 0.7f )
				{
					Color nomalrot = new Color( 1,1,1,endAlphe );
					endAlphe -= Time.deltaTime * 3;

					o_Status.setColor(nomalrot);
					if( endAlphe <= 0 )
					{
						Vector3 createPos = new Vector3 ( 
							o_Status.pointCenterX + base.transform.localPosition.x + UnityEngine.Random.Range(32,-32), 
							o_Status.pointCenterY + base.transform.localPosition.y + UnityEngine.Random.Range(32,-32), 
							base.transform.localPosition.z + UnityEngine.Random.Range(64,-64)
							);
						GameObject soul = charaStatics.createEffect( "soul" , createPos );
						if( soul != null )
						{
							soulMove setSoul = (soulMove)soul.GetComponent( typeof(soulMove) );
							// Soul size follows the attribute flags, with Giant checked before
							// NotStop: Giant 3..3.5, NotStop 2.5..3, others 1.5..2.5.
							if( (o_Status.get_mCharaAttr() & (int)Niwatower.TARGET.Giant) >= 1 )
							{
								setSoul.SoulSize = UnityEngine.Random.Range(3f,3.5f);
							}
							else if( (o_Status.get_mCharaAttr() & (int)Niwatower.TARGET.NotStop) >= 1 )
							{
								setSoul.SoulSize = UnityEngine.Random.Range(2.5f,3f);
							}
							else
							{
								setSoul.SoulSize = UnityEngine.Random.Range(1.5f,2.5f);
							}
						}
						Destroy( this.gameObject );
					}
				}
				
				break;
				
			case charaStatics.DEADTYPE_NOMAL_ENEMY + charaStatics.DEADTYPE_ADD :
				
				// Enemy death: before 1.5 seconds a burst effect and sound fire every 0.1 seconds
				// while the body jitters up to 10 units around deadPointSave; at 1.5 seconds one
				// sound plays and the arm and weapon go; from 4 seconds it fades over half a
				// second and leaves a soul sized 2 to 4.5.
				if( time >= 1.5f )
				{
					if( !deadSoundFlag )
					{
						deadSoundFlag = true;
						Library.soundPlay("sound_down2",true);
						if( o_Status.armObj != null )
						{
							Destroy(o_Status.armObj);
						}
						if( o_Status.weponObj != null )
						{
							Destroy(o_Status.weponObj);
						}
						animeBase.ChangeAnimeation(gameObject,animeBase.ANIME_DEAD,o_Status);
					}
				}
				else
				{
					if( o_Status.getdeadTimeBirst() >= 0.1f )
					{
						
						Vector3 createPos = new Vector3(o_Status.pointCenterX + base.transform.localPosition.x + UnityEngine.Random.Range(64,-64),
						                                o_Status.pointCenterY + base.transform.localPosition.y + UnityEngine.Random.Range(64,-64),
						                                base.transform.localPosition.z + UnityEngine.Random.Range(64,-64));
						
						charaStatics.createEffect("birst",createPos);
						
						o_Status.deadTimeBirstInit();
						Library.soundPlay( "sound_Birst" );
						
						base.gameObject.transform.localPosition = new Vector3( o_Status.deadPointSave.x + UnityEngine.Random.Range(10,-10),
						                                                      o_Status.deadPointSave.y + UnityEngine.Random.Range(10,-10),
						                                                      o_Status.deadPointSave.z);
						
						animeBase.ChangeAnimeation( gameObject , animeBase.ANIME_STATUS_STOP , o_Status);

					}
				}
				if( time >= 4 )
				{
					Color	nomalrot = new Color( 1,1,1,endAlphe );
					endAlphe -= Time.deltaTime * 2;

					o_Status.setColor(nomalrot);
					if( endAlphe <= 0 )
					{
						int perNum = UnityEngine.Random.Range(13,20);
						
						Vector3 createPos = new Vector3 ( 
							o_Status.pointCenterX + base.transform.localPosition.x + UnityEngine.Random.Range(32,-32), 
							o_Status.pointCenterY + base.transform.localPosition.y + UnityEngine.Random.Range(32,-32), 
							base.transform.localPosition.z + UnityEngine.Random.Range(64,-64)
							);
						
						GameObject soul = charaStatics.createEffect( "soul" , createPos );
						// If the soul effect cannot be made, the break leaves the switch without
						// destroying the unit, so the attempt repeats next frame.
						if( soul == null )
							break;
						
						soulMove setSoul = (soulMove)soul.GetComponent( typeof(soulMove) );
						setSoul.SoulSize = UnityEngine.Random.Range(2f,4.5f);
						Destroy( this.gameObject );
					}
				}
				
				break;
			}
			
			
			o_Status.deadTimeAdd();
		}
	}

	//------------------------------------------------------------------------------
	//!< @brief 壁にあたったとき
	//------------------------------------------------------------------------------
	private void wallMove( ) {
		
		// The unit keeps sliding along the wall-hit angle at its move speed until
		// getwallHitMoveTime reaches zero, and then wall moving is switched off.
		if( o_Status.getwallHitMoveTime() > 0 ){
			
			RotMove (o_Status.getWallHitMoveAngle()  , o_Status.get_move_speed ());

		}
		else
		{
			o_Status.setwallMoving(false);
		}
		
	}

	//------------------------------------------------------------------------------
	//!< @brief 近くにキャラクターがいるか
	//------------------------------------------------------------------------------
	private bool search_Enemy(){
		// The flag passed as noMe is true for player units and false for enemies, and
		// recovery-type units use it inverted.
		bool noMe = false;

		// ニワトリ
		if (o_Status.getisEnemy ()) {
			noMe = false;
		} else {
			noMe = true;
		}
		
		// 攻撃優先順位
		charaStatus target_Object;

		// ボスだったら別の処理  targettype １はメガトリ
		if( o_Status.get_TargetType() == charaStatus.TARGET_RECOVERY )
		{
			// ニワトリ
			if (o_Status.getisEnemy ()) {
				noMe = true;
			} else {
				noMe = false;
			}

			// Recovery units call the search with three more flags set to true; all others use the
			// default form.
			target_Object = charaStatics.get_Target_nearSearch( o_Status
			                                                          , noMe
				                                                      , gameObject.transform.localPosition
			                                                          , o_Status.get_i_ID()
			                                                          , o_Status.get_Watch_Range()
			                                                          , o_Status.get_mCharaPriorityAttr()
			                                                           , true
			                                                           , true
			                                                     		,true
			                                                          );
		}
		else
		{
			target_Object = charaStatics.get_Target_nearSearch( o_Status
			                                                   , noMe
			                                                   , gameObject.transform.localPosition
			                                                   , o_Status.get_i_ID()
			                                                   , o_Status.get_Watch_Range()
			                                                   , o_Status.get_mCharaPriorityAttr() );
		}



		// 取得したオブジェクト情報に書き換え
		if (target_Object != null) {
			
			
			if( target_Object == null )
			{
				return false;
			}
			
			// Only living targets count. The aim point is the target's position plus its center
			// offset, and the stored target ID is the MapObject ID when the target has one, else
			// the status ID.
			if( target_Object.getLife() >= 1 )
			{
				
				Vector3 targetCenter = new Vector3( target_Object.transform.localPosition.x + target_Object.pointCenterX ,
				                                 target_Object.transform.localPosition.y + target_Object.pointCenterY ,
				                                 target_Object.transform.localPosition.z );
				
				
				o_Status.set_move_Attack_TargetEnemy( targetCenter );	// 目的位置登録

				// 城の場合、ユニットの場所にターゲットを置く処理
				MapObject mapObj = (MapObject)target_Object.GetComponent(typeof(MapObject));
				if( mapObj == null )
				{

					o_Status.set_attack_TargetId( target_Object.get_i_ID() );
				}
				else
				{
					o_Status.set_attack_TargetId( mapObj.ID);
				}

				return true;
			}
				
		}

		return false;
		
	}

	//!< 攻撃予備動作
	void StatusChange() {
		
		// The attack wait builds up in every state except MOVETYPE_ATTACK, where attackWait works
		// through the windup.
		if(o_Status.getmoveType() != charaStatics.MOVETYPE_ATTACK)
		{
			o_Status.attackWaitAdd();
		}
	}

	public void createShot( bool exMoveNo )
	{
		// Units flagged with get_No_Attack never fire.
		if( o_Status.get_No_Attack () ) {
						return;		// 直ぐ死ぬから攻撃しない
				}
		charaStatics.Static_createShot ( this , o_Status , gameObject , exMoveNo);
		if (o_Status.get_charaType () == charaStatus.CHARATYPE.Chara) {
			// After firing, Chara units turn to face the attack target.
			setTargetVect(transform.localPosition,o_Status.get_move_Attack_Target());
		}
	}

	private void TargetHit(){
		// Every 0.1 seconds, finds the nearest object with this unit's tag other than itself; if
		// it is closer than the unit's width, the unit shifts by a negative step of width × 4 ×
		// deltaTime along the angle to that object, with up to 45 degrees of random spread.
		hit_serach_Time += Time.deltaTime;
		if( hit_serach_Time >= HIT_INTER ){
			hit_serach_Time= 0;
		}
		else
		{
			return;
		}

		GameObject targetObj = getNearObjectTag(gameObject.tag,o_Status.get_i_ID(),true,true);
		if( targetObj == null )
					return;
		float distance =  moveBase.getDestans( targetObj.transform.position, base.transform.position );
		
		if( distance > o_Status.get_f_chara_Width() ) 
		{
			return;
		}
		
		if( targetObj != null )
		{
			float angle = moveBase.getTargetAngle(gameObject.transform.localPosition, targetObj.transform.localPosition);
			
			RotMove( angle + UnityEngine.Random.Range(45,-45) , -o_Status.get_f_chara_Width() * 4 * Time.deltaTime );
		}
	}

	private void CompatibilityAnime() {
		
		// 手を振ってるアニメ再生用。（ひとまず最初は兄貴に合わせる）
		animeBase.UpdateWeponAnimeSeting (gameObject,o_Status);
	}

	bool effectMoveingFlag;
	private void orderSetting() {
		// Orders apply only to player Chara units.
		if (o_Status.getisEnemy ())
			return;
		if (o_Status.get_charaType () != charaStatus.CHARATYPE.Chara)
			return;

		if (!o_Status.getMoveOrder()) {
			Vector2 stop = new Vector2(transform.transform.localPosition.x , transform.transform.localPosition.y );
			// A stop command is taken only when no move order is active, and it saves the current
			// position as the stop point.
			if (charaStatics.getStopCharacterOk (stop)) {
				o_Status.set_OrderStopPoint (stop);
				o_Status.setmoveType (charaStatus.MOVETYPE_STOP);
			}
		}

		Vector2 move = new Vector2(transform.transform.localPosition.x , transform.transform.localPosition.y );
		// While a move order covers this position, each frame sets the order point and ORDER state
		// again. The hand icon is made once per order, parented to the unit 64 units above its
		// center, and effectMoveingFlag is cleared when the order no longer applies so the next
		// order shows it again.
		if (charaStatics.getOrderMoveCharacterOk (move)) {

			o_Status.set_OrderMovePoint (charaStatics.getOrderMovePoint ());
			o_Status.setmoveType (charaStatus.MOVETYPE_ORDER);
			o_Status.set_moveRootOut (false);
			// アイコンを表示
			if(!effectMoveingFlag){
				Vector3 setPos = new Vector3(0,64 + o_Status.pointCenterY,-100);
				GameObject hand = charaStatics.createEffect("target_Move",setPos,true);
				hand.transform.parent = o_Status.transform;
				hand.transform.localPosition = setPos;
				hand.tag = "target_Icon";
				effectMoveingFlag = true;
			}
		} else {
			effectMoveingFlag = false;
		}
	}
}
