/*
 * Bridges Unity and a native Android permission layer. It holds permission name constants, a
 * lazily found or created singleton, and a static event. Native results arrive as one string in
 * AndroidPermissionCallback, which splits it on '|', parses each part with JsonUtility into
 * NPermissionRequestResult, marks denied permissions that need no rationale as NeverAskAgain and
 * raises the event. GetPermissions builds m_PermissinsList from configuration values, and
 * checkSelfPermission calls a static Java method through AndroidJavaClass, passing the activity
 * from GetActivity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPermissionInterface : MonoBehaviour
{
    /// <summary>
    /// Fully qualified Java class names. GetActivity reads a static field from the first, and
    /// checkSelfPermission calls a static method on the second.
    /// </summary>
    public const string ROOT_ACTIVITY_NAME = "com.torvotia.fk.TorvotiaPlayerActivity";
    public const string PERMISSION_INTERFACE_CLASS = "com.pelvedex.permission.UnityInterface";

    private static NPermissionInterface instance = null;

    // https://developer.android.com/reference/android/Manifest.permission.html

    public Dictionary<string, NStatusResponse> m_PermissinsList = new Dictionary<string, NStatusResponse>();

    public class Permissions
    {
	public const string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
	public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
	public const string READ_CONTACTS = "android.permission.READ_CONTACTS";
	public const string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";
	public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
	public const string ACCESS_NETWORK_STATE = "android.permission.ACCESS_NETWORK_STATE";
	public const string ACCESS_WIFI_STATE = "android.permission.ACCESS_WIFI_STATE";
	public const string CAMERA = "android.permission.CAMERA";
	public const string GET_TASKS = "android.permission.GET_TASKS";
	public const string INTERNET = "android.permission.INTERNET";
	public const string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";
	public const string SEND_SMS = "android.permission.SEND_SMS";
    }

    /// <summary>
    /// Returns the cached component, or else the first one found in loaded scenes, or else a new
    /// GameObject carrying it. Only a newly created object is marked DontDestroyOnLoad. Unity's
    /// overloaded == treats a destroyed component as null, so a destroyed instance is looked up
    /// again.
    /// </summary>
    public static NPermissionInterface Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType(typeof(NPermissionInterface)) as NPermissionInterface;

                if (instance == null)
                {
                    instance = new GameObject("NPermissionInterface", typeof(NPermissionInterface)).GetComponent<NPermissionInterface>();
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Static, so subscribers stay attached across scene loads until they remove themselves.
    /// </summary>
    public static event System.Action<List<NPermissionRequestResult>> OnAndroidPermissionCallback;

    //------------------------------------------------------------------------------
    void Awake()
    {
	m_PermissinsList.Clear();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    //------------------------------------------------------------------------------
    public bool	GetPermissions()
    {
	// Clearing first keeps Dictionary.Add from throwing on a duplicate key when this is called
	// more than once.
	m_PermissinsList.Clear();
	
	// A permission is added only when its config value is null or empty; if both values are set,
	// the list stays empty and the method returns false.
	if ( string.IsNullOrEmpty( NConfigManager.Permissions_READ_EXTERNAL_STORAGE ) )
	{
	    m_PermissinsList.Add( NPermissionInterface.Permissions.READ_EXTERNAL_STORAGE, NPermissionInterface.GetAndroidPermissionStatus( Permissions.READ_EXTERNAL_STORAGE ) );
	}

	if( string.IsNullOrEmpty( NConfigManager.Permissions_WRITE_EXTERNAL_STORAGE ) )
	{
	    m_PermissinsList.Add( NPermissionInterface.Permissions.WRITE_EXTERNAL_STORAGE, NPermissionInterface.GetAndroidPermissionStatus( Permissions.WRITE_EXTERNAL_STORAGE ) );
	}
	
	if( m_PermissinsList.Count > 0 )
	    return true;
	
	return false;
    }

    private static AndroidJavaObject GetActivity()
    {
	// The using block disposes the class handle only; the activity object it returns is not
	// disposed here.
	using (AndroidJavaClass jcSudaClient = new AndroidJavaClass(ROOT_ACTIVITY_NAME))
	{
	    return jcSudaClient.GetStatic<AndroidJavaObject>("sm_fiveActivity");
	}
    }

    public static NNativeAndroidPermissionStatus checkSelfPermission(string permission)
    {
        using (AndroidJavaClass jcPermissionUnityInterface = new AndroidJavaClass(PERMISSION_INTERFACE_CLASS))
        {
            // The Java int is cast straight to the enum, so a value with no matching member still
            // passes through as a number.
            NNativeAndroidPermissionStatus status = (NNativeAndroidPermissionStatus)jcPermissionUnityInterface.CallStatic<int>("checkSelfPermission", GetActivity(), permission);
            Debug.Log(permission + " status " + status.ToString());
            return status;
        }
    }
	
    /// <summary>
    /// Returns current status for a permission
    /// </summary>
    /// <returns>The status.</returns>
    /// <param name="permission">Permission.</param>
    public static NStatusResponse GetAndroidPermissionStatus( string permission )
    {
        return NStatusResponse.PLATFORM_NOT_SUPPORTED;
    }

    /// <summary>
    /// Request a list of permissions from the native layer.
    /// </summary>
    /// <param name="permissions">String array of android.Manifest.permissions</param>
    public static void RequestAndroidPermissions(string[] permissions)
    {
    }

    /// <summary>
    /// Android only. Determine if you should show an permission rationale to the user.
    /// </summary>
    /// <param name="permission">Permission.</param>
    public bool GetAndroidShouldShowPermissionRationale(string permission)
    {
        return false;
    }

    /// <summary>
    /// Callback from the native plugin with permission request results as JSON objects separated by '|'.
    /// </summary>
    /// <param name="jsonMsg">Permission requests and their respective values.</param>
    public void AndroidPermissionCallback(string jsonMsg)
    {
        Debug.Log("AndroidBuddyPermissions - Response received from requesting native permissions: " + jsonMsg );
        // With no subscribers the message is only logged, not parsed.
        if (OnAndroidPermissionCallback != null)
        {
            List<NPermissionRequestResult> results = new List<NPermissionRequestResult>();
            // For example, "{A}|{B}" yields two results, one per JSON object, in the same order.
            string[] splits = jsonMsg.Split('|');
            foreach (string split in splits)
            {
                NPermissionRequestResult result = JsonUtility.FromJson<NPermissionRequestResult>(split);
                // determine NeverAskAgain status
                if (result.Status == NNativeAndroidPermissionStatus.PERMISSION_DENIED && !GetAndroidShouldShowPermissionRationale(result.Permission))
                {
                    result.NeverAskAgain = true;
                }
                results.Add(result);
            }
            OnAndroidPermissionCallback(results);
        }
    }

    /// <summary>
    /// Open up app settings for this app to allow the user to grant permissions
    /// </summary>
    public void GotoAppSettings()
    {
    }

    //------------------------------------------------------------------------------
    public static bool	IsGoogleServicesAvailable()
    {
	return false;
    }
    
    //------------------------------------------------------------------------------
    public static bool	IsGoogleServicesAvailable_OnDlg()
    {
	return false;
    }
    
    //------------------------------------------------------------------------------
    public string getLine1Number()
    {
	string number = string.Empty;
	Debug.Log( "PhoneNumber = " + number );
	if( !string.IsNullOrEmpty( number ) )
	{
	    if( number.StartsWith( "+82" ) )
	    {
		number = number.Replace( "+82", "0" );
	    }

	    // 전화번호에서 하이픈(-) 제거
	    number = number.Replace( "-", string.Empty );
	}

	return number;
    }//< getLine1Number
    
    //------------------------------------------------------------------------------
    public string getAdvertisingId()
    {
	string adId = string.Empty;
	return adId;
    }//< getAdvertisingId
    
    //------------------------------------------------------------------------------
    public void showToast( string msg, int duration = 3 )
    {
    }
    
    //------------------------------------------------------------------------------
    public string	getEmail()
    {
	string email = string.Empty;

	return email;
    }
}
