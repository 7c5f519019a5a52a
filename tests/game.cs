using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts a new scene from empty PlayerPrefs, with what the screen prints kept in screen
public class game : IDisposable {
	public StringWriter	screen=new StringWriter();
	
	/// <summary>
	/// Tests share statics, the console and one prefs file, so they cannot run in parallel; every
	/// shared value is reset here.
	/// </summary>
	public game() {
		Engine.clear();
		PlayerPrefs.file=Path.Combine(Path.GetTempPath(),"plane_game_tests","PlayerPrefs.json");
		PlayerPrefs.DeleteAll();
		loading.plane_id=0;
		loading.gamestart=false;
		lduniad.ad_info_cache=null;
		lduniad.showed_ad_id=null;
		lduniad.last_show_time=0;
		lduniad.not_first_lunch=false;
		Environment.SetEnvironmentVariable("http_proxy",ad_server.url);
		Console.SetOut(screen);
	}
	
	public void Dispose() {
		// screen is dropped with the test, so a real console output is put back.
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()){AutoFlush=true});
	}
}
