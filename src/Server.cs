using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

/// <summary>
/// Holds a Warning reference and a string dictionary. Start ends immediately, and the other methods
/// have no body.
/// </summary>
public class Server : MonoBehaviour {
	
	private const string URL = "";
	public Warning warning;

	Dictionary<string,string> Lines = new Dictionary<string,string>();

	IEnumerator Start () {
		yield break;
	}
	void HandledServer(){
	}

	void CheckPackageName(){
	}
	string GetDefaultPackage(){
		return "";
	}
}
