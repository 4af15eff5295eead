/*
 * Declares two native functions, resolved from code linked into the player binary itself.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class updateCS { 
	/// <summary>
	/// Both strings are marshalled to native code as plain C strings.
	/// </summary>
	[DllImport("__Internal", EntryPoint="_receive")]
	public extern static int _receive(string str1,string str2);

	[DllImport("__Internal", EntryPoint="_update")] 
	public extern static int _update();
}
