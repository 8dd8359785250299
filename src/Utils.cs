using UnityEngine;
using System;
using System.Collections;

public static class Utils {

	/// <summary>
	/// The elements' ToString, comma separated.
	/// </summary>
	public static string ListToString(IEnumerable _list) {
		string retVal = "";
		foreach(object o in _list) {
			retVal += (retVal.Length > 0 ? ", " : "") + o;
		}
		return retVal;
	}

	/// <summary>
	/// Searches _t itself first, then each parent up to the root; null when none has the component.
	/// </summary>
	public static Component FindComponentInParents(Transform _t, Type _type) {
		for(Transform t = _t; t != null; t = t.parent) {
			Component c = t.GetComponent(_type);
			if(c != null) {
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// The first transform named _name in _t's hierarchy (_t included, inactive ones too), or null.
	/// </summary>
	public static Transform FindTransformInChildren(Transform _t, string _name) {
		foreach(Transform t in _t.GetComponentsInChildren<Transform>(true)) {
			if(t.name == _name) {
				return t;
			}
		}
		return null;
	}
}
