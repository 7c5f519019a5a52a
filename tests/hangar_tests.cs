/*
 * Works the hangar menu from Program.hangar through mainbar_ui's button methods and checks
 * PlayerPrefs, label text and printed lines. open saves money, plane and missions done, builds the
 * hangar and runs 3 s so the start bar is up first. Prices are Program's: F-5 1000, MiG-29 1500,
 * F-22 8000.
 */
using UnityEngine;
using Xunit;

public class hangar_tests : game {
	mainbar_ui	ui;
	
	mainbar_ui open(int money,int plane_id=0,int mission=0) {
		PlayerPrefs.SetInt("money",money);
		PlayerPrefs.SetInt("plane_id",plane_id);
		PlayerPrefs.SetInt("mission",mission);
		ui=Program.hangar();
		Engine.run(3);
		return ui;
	}
	
	[Fact]
	public void open_loads_the_saved_plane_and_money_and_shows_the_start_bar_after_2_5_s() {
		PlayerPrefs.SetInt("plane_id",1);
		PlayerPrefs.SetInt("money",700);
		ui=Program.hangar();
		// 2.4 s is just before the start bar's 2.5 s delay, and 2.6 s is just after it.
		Engine.run(2.4f);
		Assert.Equal("MiG-29",ui.plane_name_uilabel.text);
		Assert.Equal("700",ui.money_uilabel.text);
		Assert.False(ui.startbar.activeSelf);
		Engine.run(0.2f);
		Assert.True(ui.startbar.activeSelf);
		
		string first=PlayerPrefs.GetString("game_start_time");
		Assert.NotEqual("",first);
		Engine.clear();
		ui=Program.hangar();
		Engine.run(1.1f);
		Assert.True(ui.startbar.activeSelf);
		Assert.Equal(first,PlayerPrefs.GetString("game_start_time"));
	}
	
	[Fact]
	public void open_shows_the_start_bar_on_a_device_with_day_first_dates() {
		var culture=System.Globalization.CultureInfo.CurrentCulture;
		// Runs open under a culture that writes dates day first, restoring the old culture even
		// when an assert fails.
		System.Globalization.CultureInfo.CurrentCulture=new System.Globalization.CultureInfo("en-GB");
		try{
			open(0);
			Assert.True(ui.startbar.activeSelf);
		}
		finally{
			System.Globalization.CultureInfo.CurrentCulture=culture;
		}
	}
	
	[Fact]
	public void open_pays_the_rating_reward_once() {
		// A rating of 1 pays 2000 on opening, taking 100 to 2100; opening again with the saved
		// money pays nothing more.
		PlayerPrefs.SetInt("rating",1);
		open(100);
		Assert.Equal("2100",ui.money_uilabel.text);
		Engine.clear();
		open(PlayerPrefs.GetInt("money"));
		Assert.Equal(2100,PlayerPrefs.GetInt("money"));
	}
	
	[Fact]
	public void browse_stops_at_the_ends_showing_owned_for_sale_and_locked() {
		open(0);
		// Plane 0 is owned: no buy button, the upgrade button shown, and no shotgun, which
		// Program.plane gives only from level 1.
		ui.ui_pre();
		Assert.Equal(0,ui.plane_id);
		Assert.False(ui.plane_buy.activeSelf);
		Assert.True(ui.upgrade_button.activeSelf);
		Assert.Equal("2.0 * 2",ui.machinrgun_uilabel.text);
		Assert.True(ui.shootgun_no.activeSelf);
		
		ui.ui_next();
		Assert.Equal("MiG-29",ui.plane_name_uilabel.text);
		Assert.True(ui.plane_buy.activeSelf);
		Assert.Equal("1500",ui.plane_price_uilabel.text);
		Assert.False(ui.upgrade_button.activeSelf);
		Assert.Equal("15",ui.shootgun_uilabel.text);
		
		// Two more nexts stop at plane 2, the last one, shown as locked rather than for sale.
		ui.ui_next();
		ui.ui_next();
		Assert.Equal(2,ui.plane_id);
		Assert.True(ui.plane_lock.activeSelf);
		Assert.False(ui.plane_buy.activeSelf);
	}
	
	[Fact]
	public void buy_takes_the_price_and_owns_the_plane_or_tips_when_money_is_short() {
		// 1600 buys the 1500 MiG-29, leaving 100; the 8000 F-22 then fails, with money and owned
		// plane unchanged.
		open(1600);
		ui.ui_next();
		ui.ui_buy();
		Assert.Equal(100,PlayerPrefs.GetInt("money"));
		Assert.Equal(1,PlayerPrefs.GetInt("plane_id"));
		Assert.False(ui.plane_buy.activeSelf);
		Assert.Contains("sound buy_sound",screen.ToString());
		
		ui.ui_next();
		ui.ui_buy();
		Assert.Equal(100,PlayerPrefs.GetInt("money"));
		Assert.Equal(1,PlayerPrefs.GetInt("plane_id"));
		Assert.Contains("ADManager.ShowTishi",screen.ToString());
		Assert.Contains("sound no_sound",screen.ToString());
	}
	
	[Fact]
	public void upgrade_costs_price_times_0_075_times_the_next_level_and_hides_at_level_8() {
		// Plane 0 costs 1000, so level 1 costs 1000 × 0.075 × 1 = 75, leaving 225, and level 2 is
		// priced 150.
		open(300);
		ui.ui_upgrade(0);
		Assert.Equal(225,PlayerPrefs.GetInt("money"));
		Assert.Equal("LV.1",ui.up_mg_lv_uilabel.text);
		Assert.Equal("150",ui.up_mg_price_uilabel.text);
		
		// Armor at 2 makes level 3 cost 225, all that is left; speed then costs 75 with 0 money.
		PlayerPrefs.SetInt("lv0armor",2);
		ui.ui_upgrade(3);
		Assert.Equal(0,PlayerPrefs.GetInt("money"));
		Assert.Equal(3,PlayerPrefs.GetInt("lv0armor"));
		
		ui.ui_upgrade(4);
		Assert.Equal(0,PlayerPrefs.GetInt("lv0speed"));
		Assert.Contains("tip: not enough money",screen.ToString());
		
		PlayerPrefs.SetInt("money",1000);
		PlayerPrefs.SetInt("lv0energy",7);
		ui.ui_upgrade(5);
		Assert.False(ui.up_eng.activeSelf);
		Assert.True(ui.up_spd.activeSelf);
	}
	
	[Fact]
	public void stages_and_missions_unlock_by_the_missions_done() {
		// 14 missions done, at 12 a stage, fill stage 0, leave 2 done in stage 1 and keep stage 2
		// locked.
		open(0,0,14);
		Assert.Equal("12 / 12",ui.stage_complete_uilabel[0].text);
		Assert.Equal("2 / 12",ui.stage_complete_uilabel[1].text);
		Assert.False(ui.stage_lock[1].activeSelf);
		Assert.True(ui.stage_lock[2].activeSelf);
		
		ui.ui_select_stage(2);
		Assert.False(ui.mission_bar.activeSelf);
		ui.ui_select_stage(1);
		Assert.True(ui.mission_bar.activeSelf);
		Assert.Equal("阶段 - 2",ui.mission_stage_uilabel.text);
		// Missions 0 and 1 of stage 1 are done, 2 is open and 3 is locked.
		Assert.True(ui.mission_complete[1].activeSelf);
		Assert.False(ui.mission_complete[2].activeSelf);
		Assert.False(ui.mission_lock[2].activeSelf);
		Assert.True(ui.mission_lock[3].activeSelf);
		Assert.Equal("+6000",ui.boss_coin_uilabel[0].text);
		Assert.Equal("+10000",ui.boss_coin_uilabel[1].text);
		
		ui.ui_select_mission(3);
		Assert.DoesNotContain("load level",screen.ToString());
	}
	
	[Theory]
	[InlineData(5,1)]
	[InlineData(11,2)]
	[InlineData(4,0)]
	public void select_mission_sets_the_mission_and_boss_type_and_loads(int mission,int bosstype) {
		// 30 missions done open all of stage 1; mission m of stage 1 is number 12 + m, and the
		// boss type follows m: 5 gives 1, 11 gives 2, 4 gives 0.
		open(0,1,30);
		ui.ui_select_stage(1);
		ui.ui_select_mission(mission);
		Assert.Equal(12+mission,loading.select_mission);
		Assert.Equal(1,loading.select_stage);
		Assert.Equal(bosstype,loading.bosstype);
		Assert.Equal(1,loading.plane_id);
		Assert.False(loading.acefight);
		Assert.Contains("load level loading",screen.ToString());
	}
	
	[Fact]
	public void go_ace_and_go_mission_load_the_fight_with_the_plane() {
		open(0,1);
		ui.ui_go_ace();
		Assert.True(loading.acefight);
		Assert.Equal(1,loading.plane_id);
		Assert.Contains("load level loading",screen.ToString());
		ui.ui_go_mission();
		Assert.False(loading.acefight);
	}
	
	[Fact]
	public void rating_pays_2000_a_second_later_and_no_rating_pays_nothing() {
		open(50);
		ui.StartCoroutine_Auto(ui.ui_go_rating());
		Assert.False(ui.rating_bar.activeSelf);
		// The reward is paid between 0.9 and 1.1 s after the coroutine starts.
		Engine.run(0.9f);
		Assert.Equal(50,PlayerPrefs.GetInt("money"));
		Engine.run(0.2f);
		Assert.Equal("2050",ui.money_uilabel.text);
		Assert.Equal(2,PlayerPrefs.GetInt("rating"));
		
		PlayerPrefs.SetInt("rating",0);
		// Declining also sets rating to 2, so neither path pays again.
		ui.ui_no_rating();
		Assert.Equal(2,PlayerPrefs.GetInt("rating"));
		Assert.Equal(2050,PlayerPrefs.GetInt("money"));
	}
	
	[Fact]
	public void purchase_settled_takes_the_coins() {
		open(500);
		ui.ui_com_iap(200);
		Assert.Equal("300",ui.money_uilabel.text);
	}
	
	[Fact]
	public void quit_and_help_call_the_android_side() {
		open(0);
		ui.ui_quit();
		ui.ui_help();
		Assert.Contains("ShadowManager.JumpLeisureSubject",screen.ToString());
		Assert.Contains("ADManager.ShowYinSi",screen.ToString());
		Assert.Equal("help",loading.levelname);
	}
}
