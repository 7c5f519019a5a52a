/*
 * Checks the hangar's ad module against the local ad server: fetching, choosing by weight, showing
 * when due, tapping it open or closed, a narrow picture, a later scene's cache, and no server.
 * Tests that need the server start it under using, so it stops when they end.
 */
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class ad_tests : game {
	lduniad	ad;
	
	// the hangar with its ad module; Random's first value picks the ad by weight: 0.249 the first, 0.726 the second
	lduniad open(int seed,float seconds) {
		Random.InitState(seed);
		Program.hangar();
		ad=UnityEngine.Object.FindObjectOfType<lduniad>();
		Engine.run(seconds);
		return ad;
	}
	
	[Fact]
	public void fetches_the_ads_of_its_platform_and_the_chosen_picture() {
		using WebApplication server=ad_server.start();
		open(1,0.1f);
		Assert.Equal(new[]{"1","2","3"},System.Array.ConvertAll(lduniad.ad_info_cache.ad_info,a=>a.id));
		Assert.Equal(120,lduniad.ad_info_cache.time_space);
		Assert.Equal(0,ad.cur_ad_id);
		Assert.Equal(800,ad.ad_tex.width);
	}
	
	[Fact]
	public void next_ad_goes_by_weight_skipping_shown_ones_and_only_first_ones_once_one_was_shown() {
		ad=new GameObject("ad").AddComponent<lduniad>();
		ad_info[] ads={new ad_info{weight=1,only_first=1},new ad_info(),new ad_info()};
		lduniad.ad_info_cache=new ad_all{ad_info=ads};
		lduniad.showed_ad_id=new int[]{99};
		ad.get_next_show_ad_id();
		Assert.Equal(0,ad.cur_ad_id);
		
		// Ad 0 is now in the shown list, so the pick moves past it to ad 1.
		lduniad.showed_ad_id=new int[]{99,0};
		ad.get_next_show_ad_id();
		Assert.Equal(1,ad.cur_ad_id);
		
		lduniad.showed_ad_id=new int[]{99};
		// A nonzero last_show_time counts as an ad already shown, so only_first ad 0 is left out
		// even though it is not listed, and ad 2 now carries the weight.
		lduniad.last_show_time=5;
		ads[2].weight=1;
		ad.get_next_show_ad_id();
		Assert.Equal(2,ad.cur_ad_id);
	}
	
	[Fact]
	public void shows_when_due_with_the_ui_camera_off_and_a_tap_opens_it() {
		using WebApplication server=ad_server.start();
		open(1,5);
		ad.check_show_ad();
		Assert.False(ad.ad_plane.activeSelf);
		Engine.run(1.1f);
		ad.check_show_ad();
		Assert.True(ad.ad_plane.activeSelf);
		// With the camera off, Program.send refuses button messages while the ad is up.
		Assert.False(ad.uicamera.enabled);
		Assert.Equal(new[]{99,0},lduniad.showed_ad_id);
		Assert.Equal(1,lduniad.ad_info_cache.ad_info[0].showed_time);
		
		Input.tap(400,240);
		Engine.frame();
		Assert.Contains("open url market://details?id=com.example.tankwar",screen.ToString());
		Assert.False(ad.ad_plane.activeSelf);
		Assert.True(ad.uicamera.enabled);
	}
	
	[Fact]
	public void a_tap_on_close_closes_without_opening() {
		using WebApplication server=ad_server.start();
		open(1,7);
		ad.check_show_ad();
		// The close button lies at 760, 440 with a 60-unit box at z 9, so the ray from 770, 440
		// hits it before the plane at z 10.
		Input.tap(770,440);
		Engine.frame();
		Assert.False(ad.ad_plane.activeSelf);
		Assert.DoesNotContain("open url",screen.ToString());
	}
	
	[Fact]
	public void a_picture_too_narrow_is_not_kept_nor_shown() {
		using WebApplication server=ad_server.start();
		open(0,7);
		ad.ad_tex=null;
		lduniad.tex_cache[1]=null;
		lduniad.ad_info_cache.ad_info[1].pic="http://adserver.example/lduniad/pic/narrow.png";
		ad.StartCoroutine_Auto(ad.download_ad_tex());
		Engine.frame();
		ad.check_show_ad();
		Assert.Null(lduniad.tex_cache[1]);
		Assert.False(ad.ad_plane.activeSelf);
	}
	
	[Fact]
	public void a_later_scene_shows_the_cached_ad_after_3_s() {
		// The first scene fills the static cache while the server is up; the second has no server
		// and shows the cached ad.
		using(WebApplication server=ad_server.start())	open(1,7);
		Engine.clear();
		open(1,3.1f);
		ad.check_show_ad();
		Assert.True(ad.ad_plane.activeSelf);
	}
	
	[Fact]
	public void an_unreachable_server_leaves_no_ad() {
		// http_proxy still names the server's address but nothing listens there, so the request
		// fails and the cache stays null.
		open(1,7);
		ad.check_show_ad();
		Assert.Null(lduniad.ad_info_cache);
		Assert.False(ad.ad_plane.activeSelf);
	}
}
