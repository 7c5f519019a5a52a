/*
 * Fires one copy of bullet from each barrel in weapon_fire, at the barrel's position and heading,
 * at most once every fire_space seconds, timed by next_fire.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class weapon_sys : MonoBehaviour {
	
	public Transform[]	weapon_fire;
	public GameObject	bullet;
	public float	fire_space;
	public float	next_fire;
	
	public void fire() {
		if(Time.time<next_fire)	return;
		next_fire=Time.time+fire_space;
		
		for(int i=0;i<weapon_fire.Length;i++) {
			GameObject b=(GameObject)Instantiate(bullet);
			b.transform.position=weapon_fire[i].position;
			b.transform.forward=weapon_fire[i].forward;
		}
	}
}
