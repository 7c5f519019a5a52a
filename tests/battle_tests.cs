/*
 * Drives the enemy pilot from Program.battle: chasing and firing, ai_level from the saved mission
 * and the plane's size, choosing a target, actions by height and distance, attacking and running
 * away. open seeds Random with 0 and runs one frame before a test reads the pilot.
 */
using UnityEngine;
using Xunit;

public class battle_tests : game {
	ai_sys	pilot;
	GameObject	player;
	
	void open(int mission=0) {
		PlayerPrefs.SetInt("mission",mission);
		Random.InitState(0);
		pilot=Program.battle();
		player=GameObject.FindGameObjectsWithTag("Player")[0];
		Engine.frame();
	}
	
	int bullets() {
		return GameObject.FindGameObjectsWithTag("bullet").Length;
	}
	
	[Fact]
	public void the_pilot_flies_after_the_player_and_fires_when_aimed() {
		open();
		float far=pilot.enemy_dis;
		Engine.run(8);
		// The pilot starts at z 0 and the player at z 300.
		Assert.True(pilot.transform.position.z>300);
		Assert.True(pilot.enemy_dis<far-50);
		Assert.True(bullets()>0);
	}
	
	[Fact]
	public void ai_level_grows_with_the_missions_up_to_7_and_a_big_plane_gets_its_own() {
		open(10);
		// Mission 10 gives 2.2 + 10/10.1 ≈ 3.190; at mission 80 that rule would pass 7, so the cap
		// holds.
		Assert.Equal(2.2f+10/10.1f,pilot.ai_level,3);
		Engine.clear();
		open(80);
		Assert.Equal(7,pilot.ai_level);
		Engine.clear();
		PlayerPrefs.SetInt("mission",80);
		pilot=Program.battle();
		pilot.transform.localScale=new Vector3(2,2,2);
		Engine.run(0.2f);
		// Scaled to 2, the plane uses 80/50.1 + 5.4 ≈ 6.997 instead.
		Assert.Equal(80/50.1f+5.4f,pilot.ai_level,3);
	}
	
	[Fact]
	public void the_target_is_the_nearest_ahead_else_behind_and_never_its_own_plane() {
		open();
		pilot.gameObject.tag="Player";
		GameObject behind=new GameObject("behind");
		behind.tag="Player";
		behind.transform.position=pilot.transform.position-new Vector3(0,0,20);
		pilot.find_near_enemy();
		Assert.Same(player,pilot.enemy);
		
		player.SetActive(false);
		pilot.find_near_enemy();
		Assert.Same(behind,pilot.enemy);
		// With the player hidden, behind, 20 units back along z, is the only candidate.
		Assert.Equal(20,pilot.enemy_dis,3);
	}
	
	[Fact]
	public void ai_tracks_far_targets_dives_above_the_ceiling_and_climbs_near_the_ground() {
		open();
		pilot.ai();
		Assert.Equal(1,pilot.action);
		
		// At height 450 the pilot dives; near the ground and nosed down, it climbs.
		pilot.transform.position=new Vector3(0,450,0);
		pilot.ai();
		Assert.Equal(3,pilot.action);
		Assert.True(pilot.move_dir.y<0);
		
		pilot.transform.position=new Vector3(0,10,0);
		pilot.transform.forward=new Vector3(0,-1,1);
		pilot.ai();
		Assert.Equal(2,pilot.action);
		Assert.True(pilot.move_dir.y>0);
	}
	
	[Fact]
	public void attack_fires_the_sniper_shotgun_and_machine_gun_when_aimed() {
		open(80);
		player.transform.position=pilot.transform.position+new Vector3(0,0,50);
		pilot.find_near_enemy();
		// With the player 50 ahead and seed 1, one bullet leaves and the machine gun waits 0.5 s;
		// seed 0 then adds one bullet at once and four more by the next frame.
		Random.InitState(1);
		pilot.attack();
		Assert.Equal(1,bullets());
		Assert.Equal(0.5f,pilot.plane_sys.machinegun_firetime);
		
		Random.InitState(0);
		pilot.attack();
		Assert.Equal(2,bullets());
		Engine.frame();
		Assert.Equal(6,bullets());
	}
	
	[Fact]
	public void run_away_turns_and_noses_up_or_tracks_and_speeds_up() {
		open();
		Random.InitState(7);
		pilot.run_away();
		Assert.Equal(0,pilot.action);
		Assert.Equal(1,System.Math.Abs(pilot.move_dir.x),1);
		Assert.Equal(1.2f,pilot.plane_sys.yanjingshe_time);
		
		// Clearing next_runaway lets the next call choose again.
		pilot.next_runaway=0;
		Random.InitState(1);
		pilot.run_away();
		Assert.Equal(1,pilot.action);
		Assert.True(pilot.trackspeed>=3);
		Assert.True(pilot.plane_sys.addspeed_time>0);
	}
}
