/*
 * Wraps the Flurry analytics plugin in static helpers. StartFlurrySession opens a session and then
 * tags it with a user ID made by hashing the device identifier through Md5Sum. SendGenericEvent
 * turns up to ten optional string values into the parameter dictionary of a named event. No state
 * is kept between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;


public class FlurryClass  {

	public FlurryClass () {
	}
	public static void StartFlurrySession(string flurryID) {
		FlurryAnalytics.startSession (flurryID,true);

		SetUserIDInFlurry ();
	}


	public static void SetUserIDInFlurry()
	{
		// The raw device identifier is not sent; only its 32-character hex MD5 digest is passed to
		// setUserID.
		string userID = Md5Sum (SystemInfo.deviceUniqueIdentifier);
		FlurryAnalytics.setUserID (userID);
	}




	public static string Md5Sum(string strToEncrypt)  
	{
		UTF8Encoding ue = new UTF8Encoding();  
		byte[] bytes = ue.GetBytes(strToEncrypt);  
		// hash bytes 
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();  
		byte[] hashBytes = md5.ComputeHash(bytes);  
		// Convert the hash bytes to a string (base 16) 
		string hashString = "";  
		for (int i = 0; i < hashBytes.Length; i++)  
		{  
			// Each byte becomes two lowercase hex digits, e.g. 10 gives "a", padded to "0a". So 16
			// hash bytes always give 32 characters, and the final PadLeft changes nothing.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');  
		} 
		return hashString.PadLeft(32, '0');  
	}




	/////////////// Sending Events

	public static void SendGenericEvent(string eventName ,string param1 , string param2, string param3 , string param4 , string param5 , string param6 , string param7 , string param8 , string param9 , string param10)  {
		// A null argument leaves its key out of the event. Params 3 and 4 use fixed key names,
		// while the rest take theirs from the ParamN types' parameterPassed values. If any two
		// keys coincide, Dictionary.Add throws ArgumentException before anything is logged.
		Dictionary<string, string> eventParameters = new Dictionary<string, string> ();

		if(param1!=null){
			eventParameters.Add(Param1.parameterPassed,param1);
		}
		if(param2!=null){
			eventParameters.Add(Param2.parameterPassed,param2);
		}
		if(param3!=null){
			eventParameters.Add("lifetime_session_time",param3);
		}
		if(param4!=null){
			eventParameters.Add("current_session_time",param4);
		}
		if(param5!=null){
			eventParameters.Add(Param5.parameterPassed,param5);
		}
		if(param6!=null){
			eventParameters.Add(Param6.parameterPassed,param6);
		}
		if(param7!=null){
			eventParameters.Add(Param7.parameterPassed,param7);
		}
		if(param8!=null){
			eventParameters.Add(Param8.parameterPassed,param8);
		}
		if(param9!=null){
			eventParameters.Add(Param9.parameterPassed,param9);
		}
		if(param10!=null){
			eventParameters.Add(Param10.parameterPassed,param10);
		}

		FlurryAnalytics.logEvent (eventName,eventParameters);




	}







}
