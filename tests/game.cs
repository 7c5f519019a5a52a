using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts a new scene from empty PlayerPrefs, with what the screen prints kept in screen
public class game : IDisposable {
	public StringWriter	screen=new StringWriter();
	
	public game() {
		Engine.clear();
		PlayerPrefs.file=Path.Combine(Path.GetTempPath(),"plane_game_tests","PlayerPrefs.json");
		PlayerPrefs.DeleteAll();
		loading.plane_id=0;
		loading.gamestart=false;
		Console.SetOut(screen);
	}
	
	public void Dispose() {
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()){AutoFlush=true});
	}
}
