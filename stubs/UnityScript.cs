// Stand-in for the UnityScript runtime's Array, as the game's scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang {

public class Array {
	List<object> items;
	public Array(IEnumerable values) { items = values.Cast<object>().ToList(); }
	public void Add(object value) { items.Add(value); }
	public System.Array ToBuiltin(Type type) {
		System.Array a = System.Array.CreateInstance(type, items.Count);
		for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
		return a;
	}
}

}
