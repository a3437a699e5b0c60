/*
 * Moves a character's transform and picks nearby targets. setXYZ validates a requested position
 * against the current map area, the vertical limits and the map grid. When the target cell is
 * keep-out, it stores an escape angle on the charaStatus instead of moving. RotMove and gotoTarget
 * turn an angle or a target into a frame-scaled step and pass it through setXYZ, and gotoTarget
 * then faces the sprite with setLeftRight. The search helpers return the closest tagged object by
 * x/y distance.
 */
using UnityEngine;
using System.Collections;//IEnumerator 使うのに必要

public class moveBase : IDUser
{
	/// <summary>
	/// Multiplier in timerMove that turns speed times seconds into local units.
	/// </summary>
	public const float WORD_SPEED = 45f;

	/// <summary>
	/// 移動できる上限のY座標
	/// </summary>
	private const float MAX_MOVE_YPOINT = 448;
	/// <summary>
	/// 移動できる下限のY座標
	/// </summary>
	private const float MIN_MOVE_YPOINT = 32;

	public bool is_NextMove;

	public static float DEF_Z = -1.5f;
	public static float DEF_BIG = 1f;
	/// <summary>
	/// These single-axis helpers edit localPosition directly, without any of the map checks that
	/// setXYZ applies.
	/// </summary>
	public void moveX(float x){
		Vector3 vec = new Vector3(x+transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
		transform.localPosition = vec;		
	}
	public void moveY(float y){
		Vector3 vec = new Vector3(transform.localPosition.x,transform.localPosition.y+y,transform.localPosition.z);
		transform.localPosition = vec;		
	}	
	
	public void moveZ(float z){
		Vector3 vec = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z+z);
		transform.localPosition = vec;		
	}
	
	public void setX(float x){
		Vector3 vec = new Vector3(x,transform.localPosition.y,transform.localPosition.z);
		transform.localPosition = vec;		
	}
	public void setY(float y){
		Vector3 vec = new Vector3(transform.localPosition.x,y,transform.localPosition.z);
		transform.localPosition = vec;		
	}	
	
	public void setZ(float z){
		Vector3 vec = new Vector3(transform.localPosition.x,transform.localPosition.y,z);
		transform.localPosition = vec;		
	}
	
	/// <summary>
	/// Sets the X Y Z.
	/// </summary>
	/// <returns><c>true</c>, if x y z was set, <c>false</c> otherwise.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public bool setXYZ(Transform transform, float x, float y, float z){
		//マップ調整特殊設定
		return setXYZ(transform, x, y, z, false);
	}
	/// <summary>
	/// マップ調整特殊設定
	/// </summary>
	/// <returns><c>true</c>, if XY was set, <c>false</c> otherwise.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	/// <param name="Throu">If set to <c>true</c> throu.</param>
	public bool setXYZ(Transform transform, float x, float y, float z, bool Throu){
		// Built before the checks and applied only at the end or by the 350-hit override.
		Vector3 vec = new Vector3(x,y,z);
		
		// Throu skips every check, so the position is applied unconditionally.
		if( Throu ){
		}else{
			//---------マップ接合位置調整---------
			//セルサイズ
			Vector3 vec2 = new Vector3( x/Niwatower.CellSize , y/Niwatower.CellSize , 0 );
			if (!MapArea.Instance.isExistInCurrentArea (vec2)) {
				return false;
			}


			//クランプ文内のあたり判定にバグがあったため、補正処理追加----バグで無効化の機能を停止
			if( y >= MAX_MOVE_YPOINT || y <= MIN_MOVE_YPOINT){
				return false;
			}			
			charaStatus my = (charaStatus)gameObject.GetComponent(typeof(charaStatus));
			
			
			//キャラ大きさ分当たり判定で移動可か判定
			//---------マップ接合位置調整---------
			//キャラ大きさ分当たり判定で移動可か判定
			//クランプで使用する2D座標
			Vector2 vec2_t = new Vector2(x, (y-MIN_MOVE_YPOINT));

			if (MapGrid.Instance == null) {
				return false;
			}

			if (MapGrid.Instance.getCellFromPositionOk(vec2_t) == false) {
				return false;
			}

			MapData.Cell cellColl = MapGrid.Instance.getCellFromPosition(vec2_t);
			if (cellColl == null) {
				return false;
			}

			// Without a charaStatus, a keep-out cell does not block: the inner block is skipped
			// and the move is applied below.
			if (cellColl.isKeepout()) {
				if (my != null) {
					// Counts blocked attempts; once the count reaches 350, the move is applied
					// despite the wall.
					my.set_wallHitNum (my.get_wallHitNum () + 1);
					if (my.get_wallHitNum () >= 350) {
						transform.localPosition = vec;
						return true;
					}
					int n_my_c_x = 0;
					int n_my_c_y = 0;
					int n_wall_c_x = 0;
					int n_wall_c_y = 0;
					switch (my.getmoveType ()) {
					// This label has no statements, so CASTLE_MODE shares the CASTLE_START_MODE
					// handling.
					case (int)charaStatus.MOVETYPE.CASTLE_MODE: //拠点攻撃モード→壁

					case (int)charaStatus.MOVETYPE.CASTLE_START_MODE: //拠点攻撃モードはじまり→壁
						MapData.Cell nextCell = my.getchara_route ().GetTheNearestNextCell (gameObject.transform.localPosition);
						// With no next route cell, the switch exits without setting an escape
						// angle, but the move is still refused.
						if( nextCell == null ){
							break;
						}
						n_wall_c_x = nextCell.x;
						n_wall_c_y = nextCell.y;
						n_my_c_x = (int)(transform.localPosition.x / Niwatower.CellSize);
						n_my_c_y = (int)(transform.localPosition.y / Niwatower.CellSize);
						float f_hit_move = 0;
						bool b_sameColumn = false;
						// The angle points away from the blocked cell. If your own column is left
						// of it, the angle starts at 180 (toward -x); if right of it, at 0. The
						// same column is handled vertically.
						if (n_my_c_x < cellColl.x) {
							f_hit_move = 180;
						} else if (n_my_c_x > cellColl.x) {
							f_hit_move = 0;
						} else {
							b_sameColumn = true;
						}
						float f_yoko = 90;
						if (b_sameColumn == false) {
							// Diagonal cases turn by 90 toward your own row's side. Own cell (2,6)
							// against wall (3,5) gives 180 - 90 = 90, and own cell (4,4) against
							// wall (3,5) gives 0 - 90 = -90.
							if (n_my_c_y > cellColl.y) {
								//下側に移動
								if (f_hit_move == 180) {
									f_hit_move -= f_yoko;
								} else {
									f_hit_move += f_yoko;
								}
							} else if (n_my_c_y < cellColl.y) {
								if (f_hit_move == 180) {
									f_hit_move += f_yoko;
								} else {
									f_hit_move -= f_yoko;
								}
								//上側に移動
							}
						} else {
							// In the same column, being above the wall gives 90 (+y) and being
							// below gives 270. If the own cell and the wall cell coincide, the
							// angle stays 0.
							if (n_my_c_y > cellColl.y) {
								f_hit_move = 90;
							} else if (n_my_c_y < cellColl.y) {
								f_hit_move = 270;
							}
						}
						my.setWallHitMove (f_hit_move);
						my.setwallMoving (true);
						break;
					case (int)charaStatus.MOVETYPE.ORDER:
						float f_escapeAngle = 0;
						// After 40 blocked attempts, the ordered move is dropped and the unit
						// switches to FORAGING.
						if (my.get_wallHitNum () >= 40) {
							my.setmoveType ((int)charaStatus.MOVETYPE.FORAGING);
							my.setnoTargetTimer (2);
						} else {
							//移動不可能な場合隣の位置で可能な方向を目指す
							MapData.Cell cell_my = MapGrid.Instance.getCellFromCellPos ((uint)(transform.localPosition.x / Niwatower.CellSize), (uint)(transform.localPosition.y / Niwatower.CellSize));
							MapData.Cell cell = null;
							if (transform.localPosition.x > my.get_OrderMovePoint ().x) {
								cell = MapGrid.Instance.getCellFromCellPos ((uint)(cell_my.x - 1), (uint)cell_my.y);
								if (cell != null && !cell.isKeepout ()) {	
									f_escapeAngle = 180;
								}
							} else if (transform.localPosition.x < my.get_OrderMovePoint ().x) {
								cell = MapGrid.Instance.getCellFromCellPos ((uint)(cell_my.x + 1), (uint)cell_my.y);
								if (cell != null && !cell.isKeepout ()) {
									f_escapeAngle = 0;
								}
							}
							if (transform.localPosition.y > my.get_OrderMovePoint ().y) {
								cell = MapGrid.Instance.getCellFromCellPos ((uint)cell_my.x, (uint)(cell_my.y - 1));
								if (cell != null && !cell.isKeepout ()) {
									f_escapeAngle = 270;
								}
							} else if (transform.localPosition.y < my.get_OrderMovePoint ().y) {
								cell = MapGrid.Instance.getCellFromCellPos ((uint)cell_my.x, (uint)(cell_my.y + 1));
								if (cell != null && !cell.isKeepout ()) {
									f_escapeAngle = 90;
								}
							}
							my.setWallHitMove (f_escapeAngle);
							my.setwallMoving (true);
							break;
						}
						break;
					default:
						// Types other than ORDER and the castle modes land here. After 40 hits
						// they drop to FORAGING or SERACH; otherwise they pick a random integer
						// angle from 0 to 359.
						if (my.get_wallHitNum () >= 40) {
							if (my.getmoveType () == (int)charaStatus.MOVETYPE.ORDER || my.getmoveType () == (int)charaStatus.MOVETYPE.FORAGING) {
								my.setmoveType ((int)charaStatus.MOVETYPE.FORAGING);
							} else {
								my.setmoveType ((int)charaStatus.MOVETYPE.SERACH);
							}
							my.setnoTargetTimer (2);
						} else {
							my.setWallHitMove (Random.Range (0, 360));
							my.setwallMoving (true);
							break;
						}
						break;
					}

					// Any keep-out hit below the 350 limit refuses the move and leaves the
					// position unchanged.
					return false;
				}

			}else{

			}
		}
		// Reached when Throu is set, when the cell is open, or when a keep-out cell has no
		// charaStatus.
		transform.localPosition = vec;
		return true;
	}
	/// <summary>
	/// Replaces only the z Euler angle and returns the same transform so calls can be chained.
	/// </summary>
	public static Transform setAngleZ(Transform transform, float z){
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,z);
		return transform;
	}
	public void setScale(float x,float y){
		Vector3 vec = new Vector3(x,y,transform.localScale.z);
		transform.localScale = vec;
	}
	/// <summary>
	/// Scales the tk2d sprite and leaves transform.localScale untouched.
	/// </summary>
	public void setScaleAnime(float x,float y){
		tk2dAnimatedSprite sp = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		Vector3 vec = new Vector3(x,y,transform.localScale.z);
		sp.scale = vec;
	}
	
	public void autoZPosion(){
		// Lower y gives a smaller z and a larger scale: y = 2 gives z = -0.5 and scale 0.8, and y
		// = 10 gives scale 0.
		float z = DEF_Z+(transform.localPosition.y/2);
		setZ(z);
		float big = DEF_BIG-(transform.localPosition.y/10);
		setScale(big,big);
	}
	
	public void setLeftRight(bool isLeft){
		charaStatus charaStatus = (charaStatus)gameObject.GetComponent(typeof(charaStatus));
		tk2dAnimatedSprite sp = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
			float scaleX = 0;
			bool flip = false;
			// Flips only when the current sign disagrees with the requested side. The new x is
			// exactly -1 or 1, so a scale.x of 2 becomes -1, not -2.
			if(isLeft){
				if(sp.scale.x>0){
					scaleX = -1;
					flip = true;
				}
			}else{
				if(sp.scale.x<0){
					scaleX = 1;
					flip = true;
				}
			}
			
			if(!flip){
				return;
			}
			
			Vector3 vec = new Vector3(scaleX,sp.scale.y,sp.scale.z);
			sp.scale = vec;
			
			// Without a charaStatus, only the body sprite is flipped.
			if( charaStatus == null ){
				return;
			}
			
			// The arm and weapon sprites get the same scale vector so they mirror with the body;
			// the weapon also has its animation settings refreshed.
			if(charaStatus.get_armObj() != null){
				tk2dAnimatedSprite armSp = (tk2dAnimatedSprite)charaStatus.get_armObj().GetComponent(typeof(tk2dAnimatedSprite));
				if(armSp != null){
					armSp.scale = vec;
				}
			}
			if(charaStatus.get_weponObj() != null){
				tk2dAnimatedSprite weponSp = (tk2dAnimatedSprite)charaStatus.get_weponObj().GetComponent(typeof(tk2dAnimatedSprite));
				if(weponSp != null){
					weponSp.scale = vec;
					animeBase.UpdateWeponAnimeSeting(gameObject,charaStatus,true);
				}
			}


	}
	
	public void setTargetVect(Vector3 my,Vector3 target){
		// A target at smaller x passes false and one at larger or equal x passes true, the same
		// mapping gotoTarget uses for negative and positive steps.
		if(my.x > target.x){
			setLeftRight(false);
		}else{
			setLeftRight(true);
		}
	}
	
	public GameObject getNearCastle (string tag){
		
		//城のタグを集める
		GameObject[] objs= StageCasher.Instance.GetObjectsFromTag( tag );
		GameObject o_Target = null;
		bool b_Near = false;
		// Starting bound: objects 10000 or more away are never chosen, and null is returned when
		// nothing is closer.
		float f_Nears = 10000;
		//城が入ってる場合の探索
		foreach( GameObject o_obj in objs ){
			MapObject o_MapObject = (MapObject)o_obj.GetComponent (typeof(MapObject));
			// Castles outside the current map area are skipped.
			if (!MapArea.Instance.isExistInCurrentArea(o_MapObject)) {
				continue;
			}
			float f_Distance = getDestans(o_obj.transform.position , transform.position);//と自陣地チームで近くにいる他キャラの距離を取る
			if(f_Nears > f_Distance){
				f_Nears = f_Distance;
				o_Target = o_obj;
				b_Near = true;
			}
		}
		if(!b_Near)
			return null;
		
		
		return o_Target;
	}
	
	public GameObject getNearObjectTag_SelectTag(string tag ,int myId){
		//自分以外が入ってる場合の探索
		GameObject[] objs= GameObject.FindGameObjectsWithTag( tag );
		GameObject o_Target = null;
		bool b_Near = false;
		float f_Nears = 10000;
		foreach(GameObject o_obj in objs){
			charaStatus c_CheckChara = (charaStatus)o_obj.GetComponent(typeof(charaStatus));
			// Skips the caller's own object by ID.
			if(c_CheckChara.get_i_ID() == myId) //自分か判定する
				continue;
			
			float f_Distance = getDestans(o_obj.transform.position , transform.position);//と自陣地チームで近くにいる他キャラの距離を取る
			if(f_Nears > f_Distance){
				f_Nears = f_Distance;
				o_Target = o_obj;
				b_Near = true;
			}
		}
		if(!b_Near)
			return null;					
				
		
		return o_Target;
	}
		
	public GameObject getNearObjectTag(string tag , int myId){
		return getNearObjectTag( tag , myId , false, false );
	}
	
	/// <summary>
	/// castleNo skips castles and deadCharaNo skips units with life ≤ 0.
	/// </summary>
	public GameObject getNearObjectTag(string tag , int myId , bool castleNo , bool deadCharaNo){
		
		//自分以外が入ってる場合の探索
		GameObject[] objs= GameObject.FindGameObjectsWithTag( tag );
		GameObject o_Target = null;
		bool b_Near = false;
		float f_Nears = 10000;
		foreach(GameObject o_obj in objs){
			charaStatus c_CheckChara = (charaStatus)o_obj.GetComponent(typeof(charaStatus));
			if(c_CheckChara.get_i_ID() == myId){ //自分か判定する
				continue;
			}

			//死亡した味方の場合は無効
			if( deadCharaNo && c_CheckChara.getLife() <= 0 ){
				continue;
			}
			//城が無効指定の場合は無効
			if( castleNo && c_CheckChara.get_charaType() == charaStatus.CHARATYPE.Castle ){
				continue;
			}			
			
			float f_Distance = getDestans(o_obj.transform.position , transform.position);//と自陣地チームで近くにいる他キャラの距離を取る
			if(f_Nears > f_Distance){
				f_Nears = f_Distance;
				o_Target = o_obj;
				b_Near = true;
			}
		}
		
		// Scans the same tag again, this time also skipping objects with no charaStatus. f_Nears
		// carries over, so an object replaces the earlier pick only when it is strictly closer.
		objs= GameObject.FindGameObjectsWithTag( tag );
		foreach(GameObject o_obj in objs){
			charaStatus c_CheckChara = (charaStatus)o_obj.GetComponent(typeof(charaStatus));
			if (c_CheckChara == null) {
				continue;
			}
			if(c_CheckChara.get_i_ID() == myId) //自分か判定する
				continue;

			//死亡した味方の場合は無効
			if( deadCharaNo && c_CheckChara.getLife() <= 0 ){
				continue;
			}
			//城が無効指定の場合は無効
			if( castleNo && c_CheckChara.get_charaType() == charaStatus.CHARATYPE.Castle ){
				continue;
			}
			
			float f_Distance = getDestans(o_obj.transform.position , transform.position);//と自陣地チームで近くにいる他キャラの距離を取る
			if(f_Nears > f_Distance){
				f_Nears = f_Distance;
				o_Target = o_obj;
				b_Near = true;
			}
		}
		
		if(!b_Near)
			return null;
		
		
		return o_Target;
	}
	
	public float getX(){
		return transform.localPosition.x;
	}

	public float getY(){
		return transform.localPosition.y;
	}

	public float getZ(){
		return transform.localPosition.z;
	}
	
	
	/// <summary>
	/// Distance uses only x and y, so depth differences never count.
	/// </summary>
	public static float getDestans(Vector3 my , Vector3 target){
		Vector2 vec1 = new Vector2(my.x,my.y);
		Vector2 vec2 = new Vector2(target.x,target.y);
		return Vector2.Distance(vec1, vec2);
	}
	
	public static float getDestans(Vector2 my2d , Vector2 target2d){
		return Vector2.Distance(my2d, target2d);
	}
	
	public static float getDestans(Vector3 my2d , Vector2 target2d){
		Vector2 target = new Vector2(target2d.x,target2d.y);
		return Vector2.Distance((Vector2)my2d, target);
	}
	
	public bool isTargetOk(Vector3 my , Vector3 target , float size){
		// The strict per-axis bounds make this an open cube of half-width size; a point exactly
		// size away on any axis fails.
		if( my.x > target.x-size && my.x < target.x+size
		&& my.y > target.y-size && my.y < target.y+size
		&& my.z > target.z-size && my.z < target.z+size){
			return true;
		}
		return false;
	}
	
	public static float getTargetAngle(Vector3 my , Vector3 target)	{

		// Returns degrees counter-clockwise from +x, in the range -180 to 180. With my at (0,0), a
		// target at (0,1) gives 90 and a target at (-1,0) gives 180.
		float Rot = Mathf.Atan2 (target.y - my.y , target.x - my.x);
		return Rot * 180/Mathf.PI;
	}
	
	public float RotMove(float Rot,float speed){
		return RotMove(Rot, speed, false);
	}
	public float RotMove(float Rot,float speed, bool Throu){
		// The returned step length is the requested one, even when setXYZ refuses the move.
		float timerSpeed = timerMove(speed);
		float x  =  Mathf.Cos (Rot * Mathf.PI/180) * timerSpeed;
		float y  =  Mathf.Sin (Rot * Mathf.PI/180) * timerSpeed;

		setXYZ(transform, transform.localPosition.x+x, transform.localPosition.y+y, transform.localPosition.z, Throu);
		return timerSpeed;
	}
	
	public void gotoTarget(Vector3 my , Vector3 target , float speed){
		gotoTarget(my, target, speed, false);
	}
	public void gotoTarget(Vector3 my , Vector3 target , float speed, bool Throu){
		float Rot1 = Mathf.Atan2 (target.y - my.y , target.x - my.x);
		float Rot  = Rot1 * 180/Mathf.PI;
		Rot1 = Mathf.Atan2 (target.x - my.x ,target.y - my.y);

		// The unit direction to the target is scaled by the frame step. With the target along +x,
		// speed 1 and a 0.02 s frame, the object moves 0.9 units right.
		float x  =  Mathf.Cos (Rot * Mathf.PI/180) * timerMove(speed);
		float y  =  Mathf.Sin (Rot * Mathf.PI/180) * timerMove(speed);
		
		// Facing changes only when the move was accepted; a purely vertical step keeps the current
		// facing.
		if(setXYZ(transform, my.x+x, my.y+y, my.z, Throu)){
			if(x==0){
			}else if(x>0){
				setLeftRight(true);
			}else{
				setLeftRight(false);
			}
		}
	}
	
	public bool okTarget(Vector3 my , Vector3 target, float speed){
		//X
		float x1 = my.x;
		float x2 = target.x;
		// Accepts my inside an open square of half-width speed*2 around the target. With speed 3
		// and target x 10, my.x must be between 4 and 16, exclusive.
		if(x1 > x2-(speed*2)){
		}else{
			return false;
		}
		if(x1 < x2+(speed*2)){
		}else{
			return false;
		}
		//Y
		float y1 = my.y;
		float y2 = target.y;
		if(y1 > y2-(speed*2) && y1 < y2+(speed*2)){
		}else{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Finds the nearest other object sharing this object's tag and returns it only when it is
	/// farther away than the character width; otherwise returns null.
	/// </summary>
	private GameObject getTargetHit(charaStatus o_Status){
		GameObject o_TargetObject = null;
		string o_Tag = this.gameObject.tag;
		o_TargetObject = this.getNearObjectTag(o_Tag , o_Status.get_i_ID());
		
		if(o_TargetObject == null)
			return null;
		
		float f_Distanse = getDestans(o_TargetObject.transform.position , this.gameObject.transform.position);
		
		if(f_Distanse > o_Status.get_f_chara_Width()){
			return o_TargetObject;
		}
		
		return null;
	}
	
	
	private static MapRoute[] getRoutesSearch(MapObject map,MapRouteGuid.SearchFilter filter){
		return MapRouteGuid.Instance.GetRoutesFrom(map,filter);
	}
	
	/// <summary>
	/// Public wrapper around MapRouteGuid's route lookup from a map object with the given filter.
	/// </summary>
	public static MapRoute[] getRoutes(MapObject map,MapRouteGuid.SearchFilter filter){
		return getRoutesSearch(map , filter);
	}

	private float timerMove(float speed){
		float time = Time.deltaTime;
		// Frames of 0.1 s or more use a fixed 0.03 s. Speed 1 gives 0.9 units at 0.02 s, and 1.35
		// units rather than 9 at 0.2 s.
		if(time >= 0.1f){
			//0.1秒以上は固定値を使用
			time = 0.03f;
		}
			return speed*time*WORD_SPEED;
	}

}
