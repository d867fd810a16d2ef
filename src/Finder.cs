/*
 * File-system helpers: resolving the app's writable data folder, making sure a directory exists
 * and giving the platform path separator.
 */
using UnityEngine;

using System;
using System.IO;

public class Finder {
	
	public static string LocalUserAppDataPath(){
		string path = string.Empty;
		path = GetFileSystemPath(Environment.SpecialFolder.Desktop);
		Debug.Log("----------LocalUserAppDataPath() : "+path);
		return path;
	}
	
	public static string GetFileSystemPath(Environment.SpecialFolder folder){
		string path = string.Empty;
		// The result is Unity's persistentDataPath.
		path = Application.persistentDataPath;
		return path;
	}
	
	/// <summary>
	/// Creates the directory, including missing parents, only when it does not already exist.
	/// </summary>
	public static void CheckCreateDirectory(string path){
		if(!Directory.Exists(path)){
			Directory.CreateDirectory(path);
		}
	}


	public static string Slash(){
		return Path.DirectorySeparatorChar.ToString();
	}

}
