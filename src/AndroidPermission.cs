/*
 * Relays Android permission outcomes into C#: PermissionCallback's methods, called from Java, pass
 * each result code to its matching static delegate. AndroidPermission lists the permission codes
 * and two short aliases.
 */
using UnityEngine;
using System;

public class PermissionCallback : AndroidJavaProxy
{
	public static Action<int> grantedEvent;
	public static Action<int> deniedEvent;
	public static Action<int> rationaleEvent;
	public static Action<int, string> exceptionEvent;

	/// <summary>
	/// The base string names the Java interface this proxy implements, so Java calls these methods
	/// by name.
	/// </summary>
	public PermissionCallback() : base("com.Max.DummyActivity.D$PermissionHandler") {}

	void onPermissionGranted (int code) { 
		grantedEvent(code);
	}
	void onPermissionDenied (int code) { 
		deniedEvent(code);
	}
	void onShowRationale (int code) { 
		rationaleEvent(code);
	}
	void onPermissionException (int code, string msg) { 
		exceptionEvent(code,msg);
	}
}

public static class AndroidPermission
{
	public enum Permission
	{
		WRITE_EXTERNAL_STORAGE=0,
		READ_PHONE_STATE=1
		
		
	}
	
	
	public static Permission WRITE=Permission.WRITE_EXTERNAL_STORAGE;
	public static Permission PHONE=Permission.READ_PHONE_STATE;
	
}
