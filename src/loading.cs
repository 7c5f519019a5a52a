using UnityEngine;
using System.Collections;

[System.Serializable]
public class loading : MonoBehaviour {
	
//	what the hangar hands on to the next level
	public static int	plane_id;
	public static bool	gamestart;
	public static bool	acefight;
	public static string	levelname;
	public static int	select_mission;
	public static int	select_stage;
	public static int	bosstype;
}
