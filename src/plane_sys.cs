/*
 * Flies a plane as its pilot commands. Each Update turns the heading by move_dir, or climbs while
 * yanjingshe_time is positive, and moves along that heading at plane_speed, doubled while
 * addspeed_time is positive. It fires the machine gun while machinegun_firetime is positive, then
 * counts all three timers down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class plane_sys : MonoBehaviour {
	
	public float	plane_speed;
	public float	plane_enegy_max;
	
	public float	machinegun_damage;
	public float	shootgun_damage;
	public float	sniper_damage;
	public float	missile_damage;
	public int	missile_count;
	
	public weapon_sys	machinegun_sys;
	public weapon_sys	shootgun_sys;
	public weapon_sys	sniper_sys;
	public GameObject	missile_con;
	
//	what the pilot commands
	public Vector2	move_dir;
	public float	machinegun_firetime;
	public float	yanjingshe_time;
	public float	addspeed_time;
	
	public void sniper_fire() {
		sniper_sys.fire();
	}
	
	public void shootgun_fire() {
		if(shootgun_sys)	shootgun_sys.fire();
	}
	
	public void do_addspeed(float t) {
		addspeed_time=t;
	}
	
	public void Update() {
		float speed=plane_speed;
		if(addspeed_time>0)	speed*=2;
		
		Vector3 f=transform.forward;
		// This is forward turned a quarter turn about the vertical, so forward (0,0,1) gives
		// (1,0,0) and a positive move_dir.x steers that way.
		Vector3 right=new Vector3(f.z,0,-f.x);
		if(yanjingshe_time>0)	f=f+Vector3.up*Time.deltaTime*3;
		else	f=f+right*move_dir.x*Time.deltaTime+Vector3.up*move_dir.y*Time.deltaTime;
		transform.forward=f;
		transform.position=transform.position+transform.forward*speed*Time.deltaTime;
		
		if(machinegun_firetime>0 && machinegun_sys)	machinegun_sys.fire();
		
		machinegun_firetime-=Time.deltaTime;
		yanjingshe_time-=Time.deltaTime;
		addspeed_time-=Time.deltaTime;
	}
}
