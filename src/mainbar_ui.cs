/*
 * Runs the hangar screen that opens from the main menu. It reads saved progress from PlayerPrefs:
 * money, the highest owned plane in "plane_id", the count of cleared missions in "mission", and
 * per-plane upgrade levels under keys like "lv3armor". It shows the selected plane's stats,
 * upgrade prices and stage progress. Buying and upgrading write PlayerPrefs and then call
 * refresh_plane to redraw the bars. refresh_plane calls refresh_upgrade_bar first and then copies
 * its label texts into the plane bar, so that order must hold. Starting a mission passes choices
 * to the "loading" scene through static fields on loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainbar_ui : MonoBehaviour {
	
	public GameObject	mainbar;
	public GameObject	playerbar;
	public GameObject	startbar;
	public GameObject	rating_bar;
	
	public GameObject	ace_button;
	
//	mission bar
	public UILabel	ace_uilabel;
	public GameObject	mission_button;
	public UILabel mission_uilabel;
	public UILabel money_uilabel;
	
	public AudioClip	no_sound;
	public AudioClip	buy_sound;
	
//	plane bar
	public string[]	plane_name_all;
	public UILabel 	plane_name_uilabel;
	public UILabel	plane_price_uilabel;
	public GameObject	plane_buy;
	
	/// <summary>
	/// Plane prices, indexed by plane_id; also the base for every upgrade price of that plane.
	/// </summary>
	public int[]	plane_price_all;
	public GameObject	plane_lock;
	public GameObject	button_mission;
	
	public GameObject	shootgun_no;
	public GameObject 	sniper_no;
	
	public UILabel	machinrgun_uilabel;
	public UILabel	shootgun_uilabel;

	public UILabel	sniper_uilabel;

	public UILabel	armor_uilabel;
	public UILabel	 speed_uilabel;
	public UILabel	energy_uilabel;
	public UILabel	 missile_uilabel;
	public GameObject	missile_no;
	
	public al	born_enemy;
	/// <summary>
	/// Index of the plane being shown. It can point past the owned planes, and refresh_plane
	/// decides whether it is owned, buyable or locked.
	/// </summary>
	public int	plane_id;
	/// <summary>
	/// Replaced on each refresh_plane with the result of born_enemy.born_plane(plane_id); the
	/// upgrade stats are read from it.
	/// </summary>
	public plane_sys	plane_sys;
	
//	upgrade bar
	public GameObject	upgrade_button;
	
	public GameObject	upgrade_bar;
	public GameObject	mission_bar;
	public UILabel	mission_stage_uilabel;
	/// <summary>
	/// Indexed 0 to 11 by refresh_mission, so both arrays need at least 12 entries.
	/// </summary>
	public GameObject[]	mission_lock;
	public GameObject[]	mission_complete;
	/// <summary>
	/// Parallel arrays with one entry per stage; each stage covers 12 consecutive missions.
	/// </summary>
	public GameObject[]	stage_lock;
	public UILabel[]	stage_complete_uilabel;
	/// <summary>
	/// Set by ui_select_stage and read by ui_select_mission to turn a slot number into a global
	/// mission index.
	/// </summary>
	public int	select_stage;
	
	/// <summary>
	/// Two labels, written by refresh_mission with the boss rewards for mission slots 5 and 11.
	/// </summary>
	public UILabel[]	boss_coin_uilabel;
	
	public UILabel	up_mg_uilabel;
	public UILabel	up_mg_lv_uilabel;
	public UILabel	up_mg_price_uilabel;
	
	public UILabel	up_sg_uilabel;
	public UILabel	up_sg_lv_uilabel;
	public UILabel	up_sg_price_uilabel;
	
	public UILabel	up_sn_uilabel;
	public UILabel	up_sn_lv_uilabel;
	public UILabel	up_sn_price_uilabel;
	
	public UILabel	up_armor_uilabel;
	public UILabel	up_armor_lv_uilabel;
	public UILabel	up_armor_price_uilabel;
	
	public UILabel	up_speed_uilabel;
	public UILabel	up_speed_lv_uilabel;
	public UILabel	up_speed_price_uilabel;
	
	public UILabel	up_energy_uilabel;
	public UILabel	up_energy_lv_uilabel;
	public UILabel	up_energy_price_uilabel;

	public GameObject	up_mg;
	public GameObject	up_sg;
	public GameObject	up_sn;
	public GameObject	up_hp;
	public GameObject	up_spd;
	public GameObject	up_eng;
	public GameObject 	up_missile;
	
	public UILabel	up_missile_uilabel;
	public UILabel	up_missile_lv_uilabel;
	public UILabel	up_missile_price_uilabel;
	
	public IEnumerator Start () {
		Debug.LogError("=========$Start$259========");
		
		// A nonzero loading.plane_id is the plane chosen before a scene change. Otherwise the
		// screen starts on the highest owned plane. Plane 0 cannot be carried this way, since 0
		// falls through to the saved value.
		if(loading.plane_id!=0)	plane_id=loading.plane_id;
		else	plane_id=PlayerPrefs.GetInt("plane_id");
		
//		load game data	start 
		mainbar.SetActive(false);
		startbar.SetActive(false);
		
		money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
		
		refresh_plane();
		refresh_stage();

		// A "rating" of 1 means ui_go_rating recorded the rating but had not yet paid the 2000
		// reward. The reward is paid here, and the value 2 stops it being paid again.
		if(PlayerPrefs.GetInt("rating")==1){
			PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")+2000);
			PlayerPrefs.SetInt("rating",2);
			
			money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
		}
		
		// GetString returns an empty value for a missing key, so the first run stores the current
		// time and later runs keep the earlier value.
		if(PlayerPrefs.GetString("game_start_time").Length<2){
			PlayerPrefs.SetString("game_start_time",System.DateTime.Now.ToString());
			print(PlayerPrefs.GetString("game_start_time"));
		}
		else{
			print(PlayerPrefs.GetString("game_start_time"));
		}
		
		System.TimeSpan	t	=	System.DateTime.Now - System.DateTime.Parse("5/28/2014 1:00:00 AM",System.Globalization.CultureInfo.InvariantCulture);
		
		// loading.gamestart is static, so it survives scene loads. The first visit in a session
		// waits 2.5 seconds before showing the start bar, and each later return waits 1 second.
		if(!loading.gamestart)	{
			yield return new WaitForSeconds(2.5f);
			startbar.SetActive(true);
			loading.gamestart=true;
		}
		else{
			yield return new WaitForSeconds(1);
			 startbar.SetActive(true);
		}
	}
	
	public void Update () {
	
	}
	
	//============	ad function ============
	public void ui_ad_01(){
		Debug.LogError("========1========");
	}
	
	public void ui_ad_02(){
	
	}
	
	public void ui_ad_04(){
	
	}
	
	public void ui_more_game(){
		Debug.LogError("========ui_more_game========");
	}
	
	/// <summary>
	/// Sets "rating" to 1 before the one-second wait, so a reward cut off by a scene change is
	/// still paid by Start.
	/// </summary>
	public IEnumerator ui_go_rating(){
		Debug.LogError("========ui_go_rating========");
		rating_bar.SetActive(false);
		
		PlayerPrefs.SetInt("rating",1);
		rating_bar.SetActive(false);
		yield return new WaitForSeconds(1);
		
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")+2000);
		PlayerPrefs.SetInt("rating",2);
			
		money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
	}
	
	public void ui_no_rating(){
		Debug.LogError("========ui_no_rating========");
		PlayerPrefs.SetInt("rating",2);
		rating_bar.SetActive(false);
	}
	
	public void ui_go_ace(){
		Debug.LogError("========ui_go_ace========");
		loading.plane_id=plane_id;
		loading.acefight=true;
		loading.levelname="test";
		Application.LoadLevel("loading");
	}
	
	public void ui_go_mission(){
		Debug.LogError("=========ui_go_mission========");
		loading.acefight=false;
		loading.plane_id=plane_id;
		loading.levelname="test";
		Application.LoadLevel("loading");
	}
	
	public void refresh_stage() {
		Debug.LogError("========refresh_stage========");
		for(int i=0;i<stage_lock.Length;i++) {
			// Stage i opens once i*12 missions are cleared. Example with mission = 17: stage 0 and
			// stage 1 (17 >= 12) open, and stage 2 stays locked (17 < 24).
			if(PlayerPrefs.GetInt("mission")>=i*12)	stage_lock[i].SetActive(false);
			else	stage_lock[i].SetActive(true);
			
			int t;
			// Cleared count inside this stage, clamped to 0..12. With mission = 17, stage 0 shows
			// 12 / 12, stage 1 shows 5 / 12 and stage 2 shows 0 / 12.
			t=Mathf.Clamp(PlayerPrefs.GetInt("mission")-i*12,0,12);
			stage_complete_uilabel[i].text=t.ToString() + " / 12";
		}
	}
	
	public void refresh_mission(int id) {
		Debug.LogError("======= public virtual void refresh_mission(int id)========");
		mission_stage_uilabel.text="阶段 - "+(id+1).ToString();
		for(int i=0;i<12;i++)	{
			// The difference is mission minus the slot's global index: positive means cleared,
			// zero means the next playable mission, negative means locked. With mission = 17 and
			// id = 1, slots 0 to 4 are cleared, slot 5 is playable and slots 6 to 11 are locked.
			if(PlayerPrefs.GetInt("mission")-id*12-i>0){
				mission_lock[i].SetActive(false);
				mission_complete[i].SetActive(true);
			}
			else if(PlayerPrefs.GetInt("mission")-id*12-i==0){
				mission_lock[i].SetActive(false);
				mission_complete[i].SetActive(false);
			}
			else{
				mission_lock[i].SetActive(true);
				mission_complete[i].SetActive(false);
			}

		}
		
		// Boss rewards grow linearly with the stage, 3000*(id+1) and 5000*(id+1). Stage id 1 shows
		// +6000 and +10000.
		boss_coin_uilabel[0].text = "+"+(3000+id*3000).ToString();
		boss_coin_uilabel[1].text = "+"+(5000+id*5000).ToString();
	}
	
	public void ui_select_stage(int id){
		Debug.LogError("========ui_select_stage========");
		// Uses the same unlock rule as refresh_stage, so a locked stage button does nothing.
		if(PlayerPrefs.GetInt("mission")>=id*12){
			mission_bar.SetActive(true);
			select_stage=id;
			refresh_mission(id);
		}
	}
	
	public void ui_select_mission(int id){
		print("select mission- "+id);
		
		// Allows any cleared mission or the next one. Stage 1, slot 3 is global index 15 and is
		// allowed when mission >= 15.
		if(PlayerPrefs.GetInt("mission")-(select_stage*12+id) >= 0){
			loading.acefight=false;
			loading.plane_id=plane_id;
			loading.levelname="test";
			
			loading.select_mission=select_stage*12+id;
			loading.select_stage=select_stage;
			
			// Slot 5 and slot 11 of each stage are the boss missions that refresh_mission labels
			// with coin rewards.
			if(id==5)		loading.bosstype=1;
			else if(id==11)	loading.bosstype=2;
			else	loading.bosstype=0;
			
			Application.LoadLevel("loading");
		}
	}
	
	//==========	plane bar function	============
	
	public virtual void ui_buy(){
		Debug.LogError("=========buy========");
		AndroidJavaClass BannerManagerClass  =  new AndroidJavaClass("com.example.oppoad.ADManager");;  
	    BannerManagerClass.CallStatic("ShowNativeInsert");
		
		// Compares money with the price of the plane shown. A successful buy saves plane_id as the
		// highest owned plane, which refresh_plane then treats as owned along with every lower
		// index.
		if(PlayerPrefs.GetInt("money")>=plane_price_all[plane_id]){
			PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")-plane_price_all[plane_id]);
			PlayerPrefs.SetInt("plane_id",plane_id);
			
			money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
			
			AudioSource.PlayClipAtPoint(buy_sound,Vector3.zero);
			refresh_plane();
		}
		else{
			AndroidJavaClass test  =  new AndroidJavaClass("com.example.oppoad.ADManager");;   
            test.CallStatic("ShowTishi");
			
			AudioSource.PlayClipAtPoint(no_sound,Vector3.zero);
		}
	}
	
	public virtual void ui_com_iap(int coins){
		// Subtracts the given amount from saved money and updates the label; a negative amount
		// adds.
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")-coins);
			
		money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
		
	}
	
	public void refresh_upgrade_bar(){
		Debug.LogError("=========refresh_upgrade_bar========");
		
		string key=null;
		
		key="mg";
		// Each stat shows base*(1+rate*level), with rate 0.025 for weapons and armor, 0.018 for
		// speed and 0.015 for energy. Machine gun damage 10 at level 4 shows 11.0, followed by the
		// number of weapon_fire entries.
		up_mg_uilabel.text=(plane_sys.machinegun_damage*(1+0.025f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f1")+ " * "+plane_sys.machinegun_sys.weapon_fire.Length.ToString();
		up_mg_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		// Every upgrade costs plane price*0.075*(level+1). For a 10000 plane at level 2 that is
		// 2250. ui_upgrade charges the same formula.
		up_mg_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		key="sg";
		up_sg_uilabel.text=(plane_sys.shootgun_damage*(1+0.025f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f0");
		up_sg_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_sg_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		key="sn";
		up_sn_uilabel.text=(plane_sys.sniper_damage*(1+0.025f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f0");
		up_sn_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_sn_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		plane_info info=null;
		// Armor is read from the plane_info component on the same object as plane_sys.
		info=(plane_info)plane_sys.gameObject.GetComponent("plane_info");
		
		key="armor";
		up_armor_uilabel.text=(info.max_hp*(1+0.025f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f0");
		up_armor_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_armor_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		key="speed";
		up_speed_uilabel.text=(plane_sys.plane_speed*(1+0.018f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f1");
		up_speed_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_speed_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		key="energy";
		up_energy_uilabel.text=(plane_sys.plane_enegy_max*(1+0.015f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f2");
		up_energy_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_energy_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		key="missile";
		up_missile_uilabel.text= (plane_sys.missile_damage*(1+0.025f*PlayerPrefs.GetInt("lv"+plane_id.ToString()+key))).ToString("f1")+ " * " +plane_sys.missile_count.ToString();
		up_missile_lv_uilabel.text="LV."+PlayerPrefs.GetInt("lv"+plane_id.ToString()+key).ToString();
		up_missile_price_uilabel.text=(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1)).ToString("f0");
		
		// Optional weapons have an upgrade button only when the plane has that system and its
		// level is below 8. Level 8 is the cap shown in every branch below.
		if(plane_sys.shootgun_sys){
			up_sg.SetActive(true);
			if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"sg")<8) up_sg.SetActive(true);
			else	up_sg.SetActive(false);
		}	
		else	up_sg.SetActive(false);
		
		if(plane_sys.sniper_sys){
			up_sn.SetActive(true);
			if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"sn")<8) up_sn.SetActive(true);
			else	up_sn.SetActive(false);
		}
		else	up_sn.SetActive(false);
		
		if(plane_sys.missile_con){
			up_missile.SetActive(true);
			if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"missile")<8) up_missile.SetActive(true);
			else	up_missile.SetActive(false);
		}
		else	up_missile.SetActive(false);
		
		
		if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"mg")<8) up_mg.SetActive(true);
		else	up_mg.SetActive(false);
		
		if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"armor")<8) up_hp.SetActive(true);
		else	up_hp.SetActive(false);
		
		if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"speed")<8) up_spd.SetActive(true);
		else	up_spd.SetActive(false);
		
		if(PlayerPrefs.GetInt("lv"+plane_id.ToString()+"energy")<8) up_eng.SetActive(true);
		else	up_eng.SetActive(false);
	}
	
	public void refresh_plane() {
		Debug.LogError("=========refresh_plane========");
		plane_sys=born_enemy.born_plane(plane_id);
		
		refresh_upgrade_bar();
		
		// These texts come from refresh_upgrade_bar, which just ran, so the plane bar always
		// matches the upgrade bar.
		machinrgun_uilabel.text=up_mg_uilabel.text;
		
		if(plane_sys.shootgun_sys){
			shootgun_uilabel.text=up_sg_uilabel.text;
			shootgun_no.SetActive(false);
		}		
		else {
			shootgun_uilabel.text="0";
			shootgun_no.SetActive(true);
		}
		
		if(plane_sys.sniper_sys){
			sniper_uilabel.text=up_sn_uilabel.text;
			sniper_no.SetActive(false);
		}		
		else {
			sniper_uilabel.text="0";
			sniper_no.SetActive(true);
		}
		
		if(plane_sys.missile_con){
			missile_uilabel.text=up_missile_uilabel.text;
			missile_no.SetActive(false);
		}
		else{
			missile_uilabel.text="0";
			missile_no.SetActive(true);
		}	

		plane_name_uilabel.text=plane_name_all[plane_id];
		
		plane_info plane_info_;
		plane_info_=(plane_info)plane_sys.gameObject.GetComponent("plane_info");
		armor_uilabel.text=up_armor_uilabel.text;
		speed_uilabel.text=up_speed_uilabel.text;
		energy_uilabel.text=up_energy_uilabel.text;
		
		// With a saved "plane_id" of 2, planes 0 to 2 are owned and can fly and upgrade, plane 3
		// shows its price and buy button, and plane 4 or higher is locked.
		if(plane_id <= PlayerPrefs.GetInt("plane_id")){
			plane_buy.SetActive(false);
			plane_lock.SetActive(false);
			button_mission.SetActive(true);
			upgrade_button.SetActive(true);
		}
		else if(plane_id == PlayerPrefs.GetInt("plane_id")+1){
			plane_buy.SetActive(true);
			plane_lock.SetActive(false);
			button_mission.SetActive(false);
			plane_price_uilabel.text=plane_price_all[plane_id].ToString();
			upgrade_button.SetActive(false);
			upgrade_bar.SetActive(false);
		}
		else{
			plane_buy.SetActive(false);
			plane_lock.SetActive(true);
			button_mission.SetActive(false);
			upgrade_button.SetActive(false);
			upgrade_bar.SetActive(false);
		}
	}
	
	public void ui_next(){
		plane_id+=1;
		// Stops at the last entry of born_enemy.player_all instead of wrapping; ui_pre stops at 0
		// the same way.
		if(plane_id == born_enemy.player_all.Length) plane_id=born_enemy.player_all.Length-1;
		
		if(PlayerPrefs.GetInt("rating")==0 && PlayerPrefs.GetInt("mission")>=4){
			rating_bar.SetActive(false);
		}
		
		refresh_plane();
	}
	
	public void ui_pre(){
		plane_id-=1;
		if(plane_id == -1) plane_id=0;
		
		refresh_plane();
	}
	
	public virtual void ui_quit(){
		AndroidJavaClass test1  =  new AndroidJavaClass("com.valretec.mnjxyyjs.game.nearme.gamecenter.ShadowManager");;   
        test1.CallStatic("JumpLeisureSubject");
	}
	
	public virtual void ui_help(){
		loading.levelname="help";

        AndroidJavaClass test  =  new AndroidJavaClass("com.example.oppoad.ADManager");;   
        test.CallStatic("ShowYinSi");
	}
	
	public virtual void ui_upgrade(int id){
		AndroidJavaClass BannerManagerClass  =  new AndroidJavaClass("com.example.oppoad.ADManager");;   
	    BannerManagerClass.CallStatic("ShowNativeInsert");
		
		Debug.LogError("=========upgrade========");
		string key=null;
		// Ids 0 to 6 match the upgrade buttons and the keys used in refresh_upgrade_bar.
		if(id==0)	key="mg";
		else if(id==1)	key="sg";
		else if(id==2)	key="sn";
		else if(id==3)	key="armor";
		else if(id==4)	key="speed";
		else if(id==5)	key="energy";
		else if(id==6)	key="missile";
		
		
		int t;
		// Cast to int, so any fraction is cut off before the money check.
		t=(int)(plane_price_all[plane_id]*0.075f*(PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1));
		
		if(PlayerPrefs.GetInt("money")>=t) {
			PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")-t);
			// No level cap is checked here; refresh_upgrade_bar hides a stat's button once its
			// level reaches 8.
			PlayerPrefs.SetInt("lv"+plane_id.ToString()+key,PlayerPrefs.GetInt("lv"+plane_id.ToString()+key)+1);
			
			// Redraws both bars and the upgrade buttons so the new level, stat and price appear.
			refresh_plane();
			money_uilabel.text=PlayerPrefs.GetInt("money").ToString();
		}
		else	if(PlayerPrefs.GetInt("money")<t) UIButtonActivate.ShowText();
	}
	
	public void Main(){
		Debug.LogError("=========Main========");
	}
}
