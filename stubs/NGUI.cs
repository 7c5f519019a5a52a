// Stand-in for NGUI, the game's UI kit: a label prints its name and text when the text changes
// (that is the screen here), and the tip when money is short is printed.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	string text_;
	public string text {
		get { return text_; }
		set {
			if (value != text_) Console.WriteLine(name + ": " + value);
			text_ = value;
		}
	}
}

public class UICamera : Behaviour {}

public class UIButtonActivate : MonoBehaviour {
	public static void ShowText() { Console.WriteLine("tip: not enough money"); }
}
