/*
 * Keeps one spawned player plane: born_plane destroys the previous one, clones player_all[id] and
 * returns its plane_sys.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class al : MonoBehaviour {
	
	public GameObject[]	player_all;
	public GameObject	player;
	
	public plane_sys born_plane(int id) {
		if(player)	Destroy(player);
		
		player=(GameObject)Instantiate(player_all[id]);
		return (plane_sys)player.GetComponent("plane_sys");
	}
}
