/*
 * Translates between WorldDirection labels and Unity world-space vectors, taking +z as north, +x
 * as east and +y as sky. The GetDirection* helpers give the vector for a label, and GetDirection
 * picks one by enum value. The ToDirections* methods go the other way, classifying a vector into a
 * label within an angle tolerance. ToDirections8, ToDirections4 and ToMinorDirections4 first ask
 * ToDirectionsSkyOrGround whether the vector is near vertical, so a steep vector becomes Sky or
 * Ground before any heading is measured. All members are static and keep no state.
 */
using UnityEngine;



public class Compass {

	/// <summary>
	/// None (-1) is the "no match" result; the cardinals are 0–3, the diagonals 4–7, then Sky 8 and
	/// Ground 9, and ToCode prints these numbers for labels without a letter code.
	/// </summary>
	public enum WorldDirection{
		None = -1,
		North,
		East,
		South,
		West,

		NorthEast,
		SouthEast,
		SouthWest,
		NorthWest,

		Sky,
		Ground,
	};

	/// <summary>
	/// Opposites pair up across the enum (North/South, NorthEast/SouthWest, Sky/Ground); None or
	/// any unlisted value returns None.
	/// </summary>
	public static WorldDirection ToCounterDirection(WorldDirection worldDirection){
		WorldDirection ret = WorldDirection.None;

		switch(worldDirection){
		case WorldDirection.North:
			ret = WorldDirection.South;
			break;
		case WorldDirection.East:
			ret = WorldDirection.West;
			break;
		case WorldDirection.South:
			ret = WorldDirection.North;
			break;
		case WorldDirection.West:
			ret = WorldDirection.East;
			break;

		case WorldDirection.NorthEast:
			ret = WorldDirection.SouthWest;
			break;
		case WorldDirection.SouthEast:
			ret = WorldDirection.NorthWest;
			break;
		case WorldDirection.SouthWest:
			ret = WorldDirection.NorthEast;
			break;
		case WorldDirection.NorthWest:
			ret = WorldDirection.SouthEast;
			break;

		case WorldDirection.Sky:
			ret = WorldDirection.Ground;
			break;
		case WorldDirection.Ground:
			ret = WorldDirection.Sky;
			break;
		default:
			break;
		}

		return ret;
	}

	//基本
	public static Vector3 GetDirectionNorth(){
		return Vector3.forward;
	}
	public static Vector3 GetDirectionEast(){
		return Vector3.right;
	}
	public static Vector3 GetDirectionSouth(){
		return -Vector3.forward;
	}
	public static Vector3 GetDirectionWest(){
		return -Vector3.right;
	}
	public static Vector3 GetDirectionSky(){
		return Vector3.up;
	}
	public static Vector3 GetDirectionGround(){
		return -Vector3.up;
	}

	//斜め
	public static Vector3 GetDirectionNorthEast(){
		return new Vector3(1.0f, 0.0f, 1.0f);
	}
	public static Vector3 GetDirectionSouthEast(){
		return new Vector3(1.0f, 0.0f,-1.0f);
	}
	public static Vector3 GetDirectionSouthWest(){
		return new Vector3(-1.0f, 0.0f, -1.0f);
	}
	public static Vector3 GetDirectionNorthWest(){
		return new Vector3(-1.0f, 0.0f, 1.0f);
	}

	/// <summary>
	/// Sky, Ground and None reach the default branch and yield Vector3.zero, even though vectors
	/// exist for Sky and Ground.
	/// </summary>
	public static Vector3 GetDirection(WorldDirection worldDirection){
		Vector3 ret = Vector3.zero;
		switch(worldDirection){
		case WorldDirection.North:
			ret = GetDirectionNorth();
			break;
		case WorldDirection.East:
			ret = GetDirectionEast();
			break;
		case WorldDirection.South:
			ret = GetDirectionSouth();
			break;
		case WorldDirection.West:
			ret = GetDirectionWest();
			break;

		case WorldDirection.NorthEast:
			ret = GetDirectionNorthEast();
			break;
		case WorldDirection.SouthEast:
			ret = GetDirectionSouthEast();
			break;
		case WorldDirection.SouthWest:
			ret = GetDirectionSouthWest();
			break;
		case WorldDirection.NorthWest:
			ret = GetDirectionNorthWest();
			break;
		default:
			break;
		}
		return ret;
	}

	/// <summary>
	/// anglePlay is clamped to 0–22.5. At 22.5 the five bands touch at 22.5, 67.5, 112.5 and 157.5,
	/// so every horizontal heading matches. A smaller value leaves gaps that return None, and a
	/// boundary heading goes to the band tested first.
	/// </summary>
	public static WorldDirection ToDirections8(Vector3 direction, float anglePlay = 22.5f){
		//平行方向の初期値 (角度ゆるさデフォルト22.5)
		if(anglePlay <= 0.0f){
			anglePlay = 0.0f;
		}
		if(22.5f <= anglePlay){
			anglePlay = 22.5f;
		}
		
		WorldDirection ret = ToDirectionsSkyOrGround(direction);
		if(ret != WorldDirection.None){
			return ret;
		}
		
		// Atan2(x, z) in degrees gives 0 at north, positive toward east and negative toward west,
		// in -180..180. For example, (-1, 0, -0.2) gives about -101.3, so angle is 101.3, which
		// lies within 90±22.5, and the negative sign picks West.
		float degree = Mathf.Atan2(direction.x, direction.z) * 360.0f / (2.0f * Mathf.PI);
		// Taking the absolute value folds west onto east, so each band is tested once and the sign
		// of degree picks the side.
		float angle = Mathf.Abs(degree);
		
		if((0.0f<=angle) && (angle <= anglePlay)){	//0	//N
			ret = WorldDirection.North;
		}else
		if((45.0f-anglePlay <=angle) && (angle <= 45.0f+anglePlay)){//45
			if(0.0f<=degree){	//NE
				ret = WorldDirection.NorthEast;
			}else{			//NW
				ret = WorldDirection.NorthWest;
			}
		}else
		if((90.0f-anglePlay<=angle) && (angle <=90.0f+anglePlay)){	//90	
			if(0.0f<=degree){	//E
				ret = WorldDirection.East;
			}else{			//W
				ret = WorldDirection.West;
			}
		}else
		if((135.0f-anglePlay <= angle) && (angle<=135.0f+anglePlay)){	//135
			if(0.0f<=degree){	//SE
				ret = WorldDirection.SouthEast;
			}else{			//SW
				ret = WorldDirection.SouthWest;
			}
		}else
		if((180.0f-anglePlay<=angle) && (angle<=180.0f)){			//180 //S
			ret = WorldDirection.South;
		}
		return ret;
	}

	/// <summary>
	/// Same scheme as ToDirections8 with bands only at 0, 90 and 180 and anglePlay clamped to 0–45.
	/// For example, (1, 0, -1) is at 135 degrees, which lies on the East band's edge and resolves
	/// to East because that band is tested before South.
	/// </summary>
	public static WorldDirection ToDirections4(Vector3 direction, float anglePlay = 45.0f){
		//平行方向の初期値 (角度ゆるさデフォルト)
		if(anglePlay <= 0.0f){
			anglePlay = 0.0f;
		}
		if(45.0f <= anglePlay){
			anglePlay = 45.0f;
		}

		WorldDirection ret = ToDirectionsSkyOrGround(direction);
		if(ret != WorldDirection.None){
			return ret;
		}

		float degree = Mathf.Atan2(direction.x, direction.z) * 360.0f / (2.0f * Mathf.PI);
		float angle = Mathf.Abs(degree);

		if((0.0f<=angle) && (angle <= anglePlay)){	//0	//N
			ret = WorldDirection.North;
		}else
		if((90.0f-anglePlay<=angle) && (angle <=90.0f+anglePlay)){	//90	
			if(0.0f<=degree){	//E
				ret = WorldDirection.East;
			}else{			//W
				ret = WorldDirection.West;
			}
		}else
		if((180.0f-anglePlay<=angle) && (angle<=180.0f)){			//180 //S
			ret = WorldDirection.South;
		}
		return ret;
	}

	/// <summary>
	/// Only diagonals are returned. With the default 45 the two bands span 0–180, so due north
	/// (angle 0) becomes NorthEast and due south (180) becomes SouthEast; a smaller anglePlay makes
	/// near-cardinal headings return None.
	/// </summary>
	public static WorldDirection ToMinorDirections4(Vector3 direction, float anglePlay = 45.0f){
		//平行方向の初期値 (角度ゆるさデフォルト)
		if(anglePlay <= 0.0f){
			anglePlay = 0.0f;
		}
		if(45.0f <= anglePlay){
			anglePlay = 45.0f;
		}

		WorldDirection ret = ToDirectionsSkyOrGround(direction);
		if(ret != WorldDirection.None){
			return ret;
		}

		float degree = Mathf.Atan2(direction.x, direction.z) * 360.0f / (2.0f * Mathf.PI);
		float angle = Mathf.Abs(degree);

		if((45.0f-anglePlay <=angle) && (angle <= 45.0f+anglePlay)){//45
			if(0.0f<=degree){	//NE
				ret = WorldDirection.NorthEast;
			}else{			//NW
				ret = WorldDirection.NorthWest;
			}
		}else
		if((135.0f-anglePlay <= angle) && (angle<=135.0f+anglePlay)){	//135
			if(0.0f<=degree){	//SE
				ret = WorldDirection.SouthEast;
			}else{			//SW
				ret = WorldDirection.SouthWest;
			}
		}
		return ret;
	}

	/// <summary>
	/// The callers above pass no tolerance, so they always use this default of 5 degrees. anglePlay
	/// is clamped to 0–5.
	/// </summary>
	public static WorldDirection ToDirectionsSkyOrGround(Vector3 direction, float anglePlay = 5.0f){
		//平行方向の初期値 (角度ゆるさデフォルト5)
		if(anglePlay <= 0.0f){
			anglePlay = 0.0f;
		}
		if(5.0f <= anglePlay){
			anglePlay = 5.0f;
		}

		// Vector3.Angle returns 0–180 from straight up: within anglePlay of 0 is Sky, within
		// anglePlay of 180 is Ground, and anything between returns None.
		float angle = Vector3.Angle(Vector3.up, direction);
		WorldDirection ret = WorldDirection.None;
		if((0.0f<=angle) && (angle<=anglePlay)){				//0		//Sky
			ret = WorldDirection.Sky;
		}else
		if((180.0f-anglePlay<=angle) && (angle<=180.0f)){		//180	//Ground
			ret = WorldDirection.Ground;
		}
		return ret;
	}

	public static string DirectionName(WorldDirection worldDirection){
		string str = worldDirection.ToString();
		return str;
	}

	//4向のみで判定する
	public static bool isDirections4(WorldDirection worldDirection, Vector3 direction){
		// This uses ToDirections4 with its default 45-degree tolerance, so a diagonal, Sky, Ground
		// or None label can only match when the classifier returns that same value, which for
		// diagonals never happens.
		return (worldDirection == ToDirections4(direction));
	}

	public static string ToCode(WorldDirection worldDirection){
		// The numeric fallback covers every label except the four cardinals; for example,
		// NorthEast gives "4" and None gives "-1".
		string ret = ((int)worldDirection).ToString();
		switch(worldDirection){
		case WorldDirection.North:
			ret = "N";
			break;
		case WorldDirection.East:
			ret = "E";
			break;
		case WorldDirection.South:
			ret = "S";
			break;
		case WorldDirection.West:
			ret = "W";
			break;
		default:
			break;
		}
		return ret;
	}

}
