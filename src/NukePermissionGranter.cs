/*
 * Asks Android for three runtime permissions in a fixed chain, storage, then phone state, then
 * fine location, through a Java PermissionManager class. Each result is kept in PlayerPrefsX so it
 * lasts across launches. The static request methods set up the Java class and current activity on
 * first use, then pass the permission as its enum index. Answers come back as colon-separated
 * strings to the two private callbacks, one for status checks and one for request results. Each
 * answer stores the granted and never-ask flags and starts the next permission, or raises the
 * permission popup or the showPermissionPopup flag.
 */
using UnityEngine;

public class NukePermissionGranter : MonoBehaviour
{
	private string status = "NBothing";

	//-------------------------------------------------------------------------
	//-- MESSAGE
	private const string WRITE_EXTERNAL_STORAGE = "WRITE_EXTERNAL_STORAGE";
	private const string READ_PHONE_STATE = "READ_PHONE_STATE";
	private const string ACCESS_FINE_LOCATION = "ACCESS_FINE_LOCATION";
	private const string ALREADY_GRANTED = "ALREADY_GRANTED";
	private const string LOWEST_VERSION = "LOWEST_VERSION";
	private const string ERROR = "ERROR";
	private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
	private const string PERMISSION_DENIED = "PERMISSION_DENIED";
	private const string PERMISSION_DONT_ASK_DENIED = "PERMISSION_DONT_ASK_DENIED";
	private const string PERMISSION_BLOCKED = "PERMISSION_BLOCKED";

	private const string SOLVALOR_PERMISSION_GRANTER = "NukePermissionGranter";

	/// <summary>
	/// Set once the chain reaches location or reports an error; nothing here clears it.
	/// </summary>
	public static bool showPermissionPopup = false;

	public static System.Action<bool> PermissionRequestCallback = null;

	/// <summary>
	/// Each flag reads false until a callback stores a value.
	/// </summary>
	public static bool isGrantedWriteExternalStoragePermission
	{
		get{ return PlayerPrefsX.GetBool("isGrantedWriteExternalStoragePermission", false); }
		set{ PlayerPrefsX.SetBool("isGrantedWriteExternalStoragePermission", value); }
	}

	public static bool isNeverAskWriteExternalStoragePermission
	{
		get{ return PlayerPrefsX.GetBool("isNeverAskWriteExternalStoragePermission", false); }
		set{ PlayerPrefsX.SetBool("isNeverAskWriteExternalStoragePermission", value); }
	}

	public static bool isGrantedReadPhoneStatePermission
	{
		get{ return PlayerPrefsX.GetBool("isGrantedReadPhoneStatePermission", false); }
		set{ PlayerPrefsX.SetBool("isGrantedReadPhoneStatePermission", value); }
	}

	public static bool isNeverAskReadPhoneStatePermission
	{
		get{ return PlayerPrefsX.GetBool("isNeverAskReadPhoneStatePermission", false); }
		set{ PlayerPrefsX.SetBool("isNeverAskReadPhoneStatePermission", value); }
	}

	public static bool isGrantedAccessFineLocationPermission
	{
		get{ return PlayerPrefsX.GetBool("isGrantedAccessFineLocationPermission", false); }
		set{ PlayerPrefsX.SetBool("isGrantedAccessFineLocationPermission", value); }
	}

	public static bool isNeverAskAccessFineLocationPermission
	{
		get{ return PlayerPrefsX.GetBool("isNeverAskAccessFineLocationPermission", false); }
		set{ PlayerPrefsX.SetBool("isNeverAskAccessFineLocationPermission", value); }
	}

	/// <summary>
	/// The Java side receives these as 0, 1 and 2, so reordering the members changes which
	/// permission is asked for.
	/// </summary>
	public enum NukeAndroidPermission{
		WRITE_EXTERNAL_STORAGE,
		READ_PHONE_STATE,
		ACCESS_FINE_LOCATION,
	}

	private static NukePermissionGranter instance;
	private static bool initialized = false;
	private static AndroidJavaClass nukePermissionGranterClass;
	private static AndroidJavaObject activity;

	public static void GrantPermission(NukeAndroidPermission permission)
	{
		// Lazy set-up lets the request be made before any scene object exists.
		if(!initialized)
		{
			initialize();
		}
		
		nukePermissionGranterClass.CallStatic("grantPermission",activity,(int)permission);
	}

	/// <summary>
	/// Same lazy set-up as GrantPermission, but asks the Java side for the current state rather
	/// than making a request.
	/// </summary>
	public static void GrantPermissionStatus(NukeAndroidPermission permission)
	{
		if(!initialized)
		{
			initialize();
		}
		
		nukePermissionGranterClass.CallStatic("getPermissionStatus",activity,(int)permission);
	}

	public void Awake() {
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		// Whatever name the scene gives it, the object ends up under the same fixed name that
		// initialize uses for one it creates.
		if(name!=SOLVALOR_PERMISSION_GRANTER)
			name=SOLVALOR_PERMISSION_GRANTER;
	}

	private static void initialize(){
		// Adding the component runs Awake at once, so a created object also survives scene loads.
		if(instance == null)
		{
			GameObject go = new GameObject();
			instance = go.AddComponent<NukePermissionGranter>();
			go.name = SOLVALOR_PERMISSION_GRANTER;//required by the unity wrapper in the native code
		}
		
		nukePermissionGranterClass = new AndroidJavaClass("com.solvalor.android.PermissionManager");
		
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Set last, so a failing Java lookup leaves this false and the next request tries again.
		initialized = true;
	}

	private void permissionRequestStatusCallbackInternal(string message) {
		// Expects at least "PERMISSION:ANSWER"; the first part picks the permission and the second
		// the outcome.
		string[] splits = message.Split(':');
		
		status = message;
		
		switch (splits[0])
		{
		case WRITE_EXTERNAL_STORAGE:
			// A grant moves on to check phone state unless it is already granted or marked
			// never-ask; a denial always shows the popup; a block shows it unless never-ask is
			// set.
			switch (splits[1])
			{
			case PERMISSION_GRANTED:
				isGrantedWriteExternalStoragePermission = true;
				if(!isGrantedReadPhoneStatePermission && !isNeverAskReadPhoneStatePermission) {
					GrantPermissionStatus(NukeAndroidPermission.READ_PHONE_STATE);
				}
				break;
			case PERMISSION_DENIED:
				isGrantedWriteExternalStoragePermission = false;
				ServerDataHandler.instance.permissionPopup.SetActive(true);
				break;
			case PERMISSION_BLOCKED:
				isGrantedWriteExternalStoragePermission = false;
				if(!isNeverAskWriteExternalStoragePermission){
					ServerDataHandler.instance.permissionPopup.SetActive(true);
				}
				break;
			}
			
			break;
		case READ_PHONE_STATE:
			switch (splits[1])
			{
			// Same chain one step on: a phone-state grant checks location under the same
			// conditions.
			case PERMISSION_GRANTED:
				isGrantedReadPhoneStatePermission = true;
				if(!isGrantedAccessFineLocationPermission && !isNeverAskAccessFineLocationPermission) {
					GrantPermissionStatus(NukeAndroidPermission.ACCESS_FINE_LOCATION);
				}
				break;
			case PERMISSION_DENIED:
				isGrantedReadPhoneStatePermission = false;
				ServerDataHandler.instance.permissionPopup.SetActive(true);
				break;
			case PERMISSION_BLOCKED:
				isGrantedReadPhoneStatePermission = false;
				if(!isNeverAskReadPhoneStatePermission){
					ServerDataHandler.instance.permissionPopup.SetActive(true);
				}
				break;
			}
			break;
		case ACCESS_FINE_LOCATION:
			switch (splits[1])
			{
			case PERMISSION_GRANTED:
				// Location ends the status chain, so a grant here starts no further check.
				isGrantedAccessFineLocationPermission = true;
				break;
			case PERMISSION_DENIED:
				isGrantedAccessFineLocationPermission = false;
				ServerDataHandler.instance.permissionPopup.SetActive(true);
				break;
			case PERMISSION_BLOCKED:
				isGrantedAccessFineLocationPermission = false;
				if(!isNeverAskAccessFineLocationPermission){
					ServerDataHandler.instance.permissionPopup.SetActive(true);
				}
				break;
			}
			break;
		}
	}

	private void permissionRequestCallbackInternal(string message) {
		string[] splits = message.Split(':');
		
		switch (splits[0])
		{
		// Unlike the status path, every answer here moves on to the next permission, whatever it
		// was.
		case WRITE_EXTERNAL_STORAGE:
			if (splits[1]==PERMISSION_GRANTED) {
				status = "WRITE_EXTERNAL_STORAGEPERMISSION_GRANTED";
				isGrantedWriteExternalStoragePermission = true;
			} else if (splits[1]==PERMISSION_DENIED) {
				status = "WRITE_EXTERNAL_STORAGEPERMISSION_DENIED";
				isGrantedWriteExternalStoragePermission = false;
			} else if (splits[1]==PERMISSION_DONT_ASK_DENIED) {
				// Never-ask leaves the granted flag as it was, while the chain still continues
				// below.
				isNeverAskWriteExternalStoragePermission = true;
			}
			
			GrantPermission(NukeAndroidPermission.READ_PHONE_STATE);
			break;
		case READ_PHONE_STATE:
			if (splits[1]==PERMISSION_GRANTED) {
				status = "READ_PHONE_STATEPERMISSION_GRANTED";
				isGrantedReadPhoneStatePermission = true;
			} else if (splits[1]==PERMISSION_DENIED) {
				status = "READ_PHONE_STATEPERMISSION_DENIED";
				isGrantedReadPhoneStatePermission = false;
			} else if (splits[1]==PERMISSION_DONT_ASK_DENIED) {
				isNeverAskReadPhoneStatePermission = true;
			}
			
			GrantPermission(NukeAndroidPermission.ACCESS_FINE_LOCATION);
			break;
		case ACCESS_FINE_LOCATION:
			if (splits[1]==PERMISSION_GRANTED) {
				status = "ACCESS_FINE_LOCATIONPERMISSION_GRANTED";
				isGrantedAccessFineLocationPermission = true;
			} else if (splits[1]==PERMISSION_DENIED) {
				status = "ACCESS_FINE_LOCATIONPERMISSION_DENIED";
				isGrantedAccessFineLocationPermission = false;
			} else if (splits[1]==PERMISSION_DONT_ASK_DENIED) {
				isNeverAskAccessFineLocationPermission = true;
			}
			// The last step of the chain raises the flag whatever the answer.
			showPermissionPopup = true;
			break;
		// Format is "ALREADY_GRANTED:PERMISSION_GRANTED:<permission>". Granting also clears that
		// permission's never-ask flag, and the chain goes on as for any other answer.
		case ALREADY_GRANTED:
			if (splits[1]==PERMISSION_GRANTED) {
				status = "ALREADY_GRANTEDPERMISSION_GRANTED";
				// Needs a third part naming the permission; with any other name nothing is stored
				// and the chain stops.
				switch (splits[2])
				{
				case WRITE_EXTERNAL_STORAGE:
					isGrantedWriteExternalStoragePermission = true;
					isNeverAskWriteExternalStoragePermission = false;
					GrantPermission(NukeAndroidPermission.READ_PHONE_STATE);
					break;
				case READ_PHONE_STATE:
					isGrantedReadPhoneStatePermission = true;
					isNeverAskReadPhoneStatePermission = false;
					GrantPermission(NukeAndroidPermission.ACCESS_FINE_LOCATION);
					break;
				case ACCESS_FINE_LOCATION:
					isGrantedAccessFineLocationPermission = true;
					isNeverAskAccessFineLocationPermission = false;
					showPermissionPopup = true;
					break;
				}
			}
			break;
		case LOWEST_VERSION:
			// A grant here marks all three permissions at once and starts no chain; other answers
			// change nothing.
			if (splits[1]==PERMISSION_GRANTED) {
				status = "LOWEST_VERSIONPERMISSION_GRANTED";
				isGrantedWriteExternalStoragePermission = true;
				isGrantedReadPhoneStatePermission = true;
				isGrantedAccessFineLocationPermission = true;
			}
			break;
		case ERROR:
			// Only a denial sets the flag; the stored permission flags stay as they were.
			if (splits[1]==PERMISSION_DENIED) {
				showPermissionPopup = true;
				status = "ERRORPERMISSION_DENIED";
			}
			break;
		}
	}
}
