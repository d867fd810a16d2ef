/*
 * Stores a four-part version and a serial string, and renders them as text; Major 1, Minor 2,
 * Revision 3, Build 45 gives "var1.2.3 build45".
 */
using UnityEngine;
using System;

[System.Serializable]
public class VersionNumber {
	
	public int Major;
	public int Minor;
	public int Revision;
	public int Build;
	public string SerialNumber;
	
	public VersionNumber() {
		Clear();
	}
	
	public void Clear() {
		Major = 0;
		Minor = 0;
		Revision = 0;
		Build = 0;
		SerialNumber = string.Empty;
		
	}
	
	/// <summary>
	/// A shallow copy is enough because every field is an int or an immutable string.
	/// </summary>
	public VersionNumber Clone() {
		return (VersionNumber)this.MemberwiseClone();
	}
	
	public string FullVersionName() {
		string name = "var" + VersionName() + " build" + BuildName();
		return name;
	}
	
	public string VersionName() {
		string name = Major.ToString() + "." + Minor.ToString() + "." + Revision.ToString();
		return name;
	}
	
	public string BuildName() {
		return Build.ToString();
	}
	
	public string SerialNumberName() {
		return SerialNumber;
	}
}
