using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// the engine's part: builds the scene named on the command line, then turns typed lines into
// frames (wait N), taps (click X Y) and the messages the buttons send (a word and a number)
public class Program {
	
	static GameObject	bullet;
	static ai_sys	pilot;
	
	public static void Main(string[] args) {
		if(args.Length>0 && args[0]=="battle")	battle();
		else {
			Environment.SetEnvironmentVariable("http_proxy",ad_server.url);
			ad_server.start();
			hangar();
		}
		Engine.frame();
		
		string line;
		while((line=Console.ReadLine())!=null) {
			string[] word=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
			if(word.Length==0)	continue;
			Console.WriteLine("> "+line);
			
			if(word[0]=="wait")	Engine.run(float.Parse(word[1]));
			else if(word[0]=="click") {
				Input.tap(float.Parse(word[1]),float.Parse(word[2]));
				Engine.frame();
			}
			else	send(word[0],word.Skip(1).Select(w=>(object)int.Parse(w)).ToArray());
			
			if(pilot)	Console.WriteLine("player "+GameObject.FindGameObjectsWithTag("Player")[0].transform.position+"  enemy "+pilot.transform.position
				+"  action "+pilot.action+"  target distance "+pilot.enemy_dis.ToString("f0")+"  bullets "+GameObject.FindGameObjectsWithTag("bullet").Length);
		}
	}
	
	// as NGUI does: the message goes to the object whose component has that method
	static void send(string method,object[] args) {
		GameObject target=Engine.objects.FirstOrDefault(g=>g.activeSelf && g.components.Any(c=>c.GetType().GetMethods().Any(m=>m.Name==method)));
		UICamera ui_camera=UnityEngine.Object.FindObjectOfType<UICamera>();
		if(!target)	Console.WriteLine("no button sends "+method);
		else if(ui_camera && !ui_camera.enabled)	Console.WriteLine("UI camera off: "+method+" not sent");
		else	target.SendMessage(method,args);
	}
	
	// the hangar: mainbar_ui with its labels and objects named after its fields, three planes, and
	// the camera with the ad module; the ad plane covers the 800 x 480 screen, its close button at the top right
	public static mainbar_ui hangar() {
		GameObject camera=new GameObject("camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		lduniad ad=camera.AddComponent<lduniad>();
		ad.ad_plane=hidden(new GameObject("ad_plane"));
		ad.ad_plane.AddComponent<Renderer>();
		ad.ad_plane.AddComponent<BoxCollider>().size=new Vector3(800,480,1);
		ad.ad_plane.transform.position=new Vector3(400,240,10);
		ad.close_button=new GameObject("close_button");
		ad.close_button.AddComponent<BoxCollider>().size=new Vector3(60,60,1);
		ad.close_button.transform.parent=ad.ad_plane.transform;
		ad.close_button.transform.localPosition=new Vector3(360,200,-1);
		

		bullet=hidden(new GameObject("bullet"));
		mainbar_ui ui=new GameObject("mainbar_ui").AddComponent<mainbar_ui>();
		foreach(FieldInfo f in typeof(mainbar_ui).GetFields()) {
			int n=f.Name.StartsWith("stage")?3:f.Name.StartsWith("boss")?2:12;
			if(f.FieldType==typeof(GameObject))	f.SetValue(ui,new GameObject(f.Name));
			else if(f.FieldType==typeof(UILabel))	f.SetValue(ui,new GameObject(f.Name).AddComponent<UILabel>());
			else if(f.FieldType==typeof(GameObject[]))	f.SetValue(ui,Enumerable.Range(0,n).Select(i=>new GameObject(f.Name+"["+i+"]")).ToArray());
			else if(f.FieldType==typeof(UILabel[]))	f.SetValue(ui,Enumerable.Range(0,n).Select(i=>new GameObject(f.Name+"["+i+"]").AddComponent<UILabel>()).ToArray());
		}
		hidden(ui.mission_bar);
		hidden(ui.upgrade_bar);
		ui.no_sound=new AudioClip{name="no_sound"};
		ui.buy_sound=new AudioClip{name="buy_sound"};
		ui.plane_name_all=new string[]{"F-5","MiG-29","F-22"};
		ui.plane_price_all=new int[]{1000,1500,8000};
		ui.born_enemy=new GameObject("al").AddComponent<al>();
		ui.born_enemy.player_all=new plane_sys[]{plane("F-5",0),plane("MiG-29",1),plane("F-22",2)}.Select(p=>hidden(p.gameObject)).ToArray();
		return ui;
	}
	
	// the battle: the player's plane flying straight ahead of the enemy plane, its pilot, and the ground
	public static ai_sys battle() {
		bullet=hidden(new GameObject("bullet"));
		bullet.tag="bullet";
		GameObject ground=new GameObject("ground");
		ground.tag="ground";
		ground.AddComponent<BoxCollider>().size=new Vector3(20000,10,20000);
		ground.transform.position=new Vector3(0,-5,0);
		
		plane_sys player=plane("player",1);
		player.gameObject.tag="Player";
		player.transform.position=new Vector3(40,100,300);
		plane_sys enemy=plane("enemy",2);
		enemy.transform.position=new Vector3(0,120,0);
		pilot=enemy.gameObject.AddComponent<ai_sys>();
		return pilot;
	}
	
	// a plane whose stats and weapons grow with its level: the machine gun, then shotgun and missiles, then the sniper
	public static plane_sys plane(string name,int level) {
		GameObject g=new GameObject(name);
		g.AddComponent<plane_info>().max_hp=100+50*level;
		plane_sys p=g.AddComponent<plane_sys>();
		p.plane_speed=40+10*level;
		p.plane_enegy_max=1+0.25f*level;
		p.machinegun_damage=2+level;
		p.shootgun_damage=10+5*level;
		p.sniper_damage=30+10*level;
		p.missile_damage=50+25*level;
		p.missile_count=2+level;
		p.machinegun_sys=weapon(g,2+level,0.1f);
		if(level>=1) {
			p.shootgun_sys=weapon(g,1,1);
			p.missile_con=new GameObject(name+" missile_con");
		}
		if(level>=2)	p.sniper_sys=weapon(g,1,2);
		return p;
	}
	
	static weapon_sys weapon(GameObject plane,int barrels,float fire_space) {
		weapon_sys w=plane.AddComponent<weapon_sys>();
		w.bullet=bullet;
		w.fire_space=fire_space;
		w.weapon_fire=Enumerable.Range(0,barrels).Select(i=>{
			Transform t=new GameObject(plane.name+" barrel").transform;
			t.parent=plane.transform;
			t.localPosition=new Vector3(i-(barrels-1)/2f,0,2);
			return t;
		}).ToArray();
		return w;
	}
	
	// a prefab, or an object the scene hides at first
	static GameObject hidden(GameObject g) {
		g.SetActive(false);
		return g;
	}
}
