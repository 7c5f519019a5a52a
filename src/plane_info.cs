/*
 * Holds a plane's maximum hit points as one plain field.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class plane_info : MonoBehaviour {
	
	public float	max_hp;
}
