/*
 * Drives the loading screen: once the Android permissions are resolved, it fetches game config
 * from the cloud storage service or falls back to local copies, fills a loading bar, then loads
 * LandscapeScene. Start checks the stored version code, asks for permissions and polls
 * InvokeGameLoad every 2 seconds until LoadData runs. Online, LoadData requests the config
 * document through StorageResponse, whose static bucketDetail result Update picks up to request
 * the chosen bucket's document; offline it uses the saved or bundled file. The static
 * progressCounter, raised here and by StorageResponse, is turned by Update into StartProgress
 * animations, and a value of 9 or more ends in ChangeScene. A lost connection sets isInterrupted,
 * which shows a retry popup or finishes early.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Globalization;
using ConfigCSharp;
using AssemblyCSharp;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MiniJSON;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using AdAssemblyCSharp;
using ServerData;


/// <summary>
/// One loading-screen message; ShowLoadingText shows these in array order as the bar fills.
/// </summary>
[System.Serializable]
public class LoadingTextData
{
    public string loadingText;
    public float loadingTime;
}

public class ServerDataHandler : MonoBehaviour {

    /// <summary>
    /// Set in Awake; StorageResponse.OnException reaches it to start offline loading, so it must
    /// exist before a request can fail.
    /// </summary>
    public static ServerDataHandler instance;
    public GameObject permissionPopup;
    public GameObject internetConnectionPopup;

    #region Flurry Fields

    public string flurryIDAndroid;
    public string flurryIDOnePlay;
    public string flurryIDOpera;
    public string flurryIDPlayPhone;
    public string flurryIDIOS;
    public string flurryIDWindowsPhone;
    public string flurryID;

    #endregion

    /// <summary>
    /// Compared in Start with the stored versionCode; any difference, including the default 0 on
    /// first launch, deletes the saved ad config file once.
    /// </summary>
    public int applicationCurrentVersionCode = 116;
    public LoadingTextData[] loadingTextData;
    public string noInternetConnectionText;
    public Text loadingText;
    /// <summary>
    /// Supplies the API key, secret, database name, collection and document IDs for every storage
    /// request made here.
    /// </summary>
    Constant cons = new Constant();
    ServiceAPI sp;
    StorageService storageService;
    StorageService adStorageService;
    public int max = 2;
    public int offSet = 1;

    /// <summary>
    /// Each callback object is created once per handler and reused for every request of its kind.
    /// </summary>
    StorageResponse callBack = new StorageResponse();
    ConfigResponse configCallBack = new ConfigResponse();
    AdConfigResponse adConfigCallback = new AdConfigResponse();

    public string success;
    public string box;
    public Image loadingBarImage;

    bool loadGame = true;
    bool loadFromPersistentPath = true;
    /// <summary>
    /// Loading stage from 0 to 10; the bar's target fill is this value divided by 10, so 5 means
    /// 0.5.
    /// </summary>
    public static float progressCounter;
    /// <summary>
    /// Trace of the branches taken: each appends its own number and a space, ChangeScene appends
    /// END, and nothing here clears it.
    /// </summary>
    public static string reachedCounter = string.Empty;
    /// <summary>
    /// Set by StorageResponse.ParseConfigData; the first non-null value makes Update call
    /// CallFindByDocID once, guarded by callbucketDetail.
    /// </summary>
    public static BucketDetail bucketDetail;
    bool callbucketDetail;
    /// <summary>
    /// The progressCounter value last handed to StartProgress; Update starts a new animation only
    /// when progressCounter rises above it.
    /// </summary>
    float currentProgressionCounter;
    bool isNoInternetAvailable;
    int loadingTextCount;
    /// <summary>
    /// Fill amount the bar must reach before the next loading text; it starts at 0, so the first
    /// text shows at once.
    /// </summary>
    float loadingBarIncrement;
    bool isShowLoadingText;

    #region DATA_LOAD_FIELDS

    /// <summary>
    /// Day the ad config was last saved, kept under "currentDay" by SaveDay and LoadDay;
    /// CheckForAdLoadFromServer compares calendar dates with it.
    /// </summary>
    public static DateTime savedDate;

    #endregion

    bool isSceneLoaded;
    static bool isLoadAdFromServer;
    static int versionCode;
    /// <summary>
    /// Set by Update when the connection drops mid-load; while set, no new bar animation starts and
    /// StartProgress will not change scene.
    /// </summary>
    public static bool isInterrupted;
    bool isLoadingDone;

    /// <summary>
    /// Persisted through PlayerPrefsX so it survives restarts; this class sets it true only after
    /// checking that the ServerData file exists.
    /// </summary>
    public static bool IsDataLoaded
    {
        get { return PlayerPrefsX.GetBool("IsDataLoaded", false); }
        set { PlayerPrefsX.SetBool("IsDataLoaded", value); }
    }

    public static bool IsAdDataLoaded
    {
        get { return PlayerPrefsX.GetBool("IsAdDataLoaded", false); }
        set { PlayerPrefsX.SetBool("IsAdDataLoaded", value); }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// For an operating system string such as "Android OS 7.0 / API-24 (NRD90M)", splitting on '/'
    /// then ' ' then '-' leaves "24".
    /// </summary>
    private int GetAPILevel()
    {
        string OS = SystemInfo.operatingSystem;

        string[] tempArray1 = OS.Split('/');
        tempArray1[1] = tempArray1[1].Trim();
        string[] tempArray2 = tempArray1[1].Split(' ');
        string[] tempArray3 = tempArray2[0].Split('-');

        int apiLevel = int.Parse(tempArray3[1]);

        return apiLevel;
    }

    void LoadVersionCode()
    {
        versionCode = PlayerPrefs.GetInt("versionCode", 0);
    }


    void SaveVersionCode()
    {
        PlayerPrefs.SetInt("versionCode", versionCode);
    }

    /// <summary>
    /// Forces the ad config to be fetched or copied again; the game's ServerData file is left in
    /// place.
    /// </summary>
    void ResetDataForLoading()
    {
        IsAdDataLoaded = false;
        if (IsFileExists("ServerDataForAd"))
        {
            File.Delete(Application.persistentDataPath + "/" + "ServerDataForAd" + ".txt");
        }
    }

    void Start()
    {
        reachedCounter += "1" + " ";
        LoadVersionCode();

        if (applicationCurrentVersionCode != versionCode)
        {
            ResetDataForLoading();
            versionCode = applicationCurrentVersionCode;
            SaveVersionCode();
        }

        // Below API level 23 Android grants permissions at install, so all three flags are set
        // directly.
        if (GetAPILevel() < 23)
        {
            NukePermissionGranter.isGrantedWriteExternalStoragePermission = true;
            NukePermissionGranter.isGrantedReadPhoneStatePermission = true;
            NukePermissionGranter.isGrantedAccessFineLocationPermission = true;           
        }
        else
        {

            // Checks the status of the first permission not yet granted or never-ask; a granted
            // status moves the check on to the next one, and a denial opens the permission popup.
            if (!NukePermissionGranter.isGrantedWriteExternalStoragePermission &&
                !NukePermissionGranter.isNeverAskWriteExternalStoragePermission)
            {
                NukePermissionGranter.GrantPermissionStatus(
                    NukePermissionGranter.NukeAndroidPermission.WRITE_EXTERNAL_STORAGE);
            }
            else if (!NukePermissionGranter.isGrantedReadPhoneStatePermission &&
                     !NukePermissionGranter.isNeverAskReadPhoneStatePermission)
            {
                NukePermissionGranter.GrantPermissionStatus(NukePermissionGranter.NukeAndroidPermission.READ_PHONE_STATE);
            }
            else if (!NukePermissionGranter.isGrantedAccessFineLocationPermission &&
                     !NukePermissionGranter.isNeverAskAccessFineLocationPermission)
            {
                NukePermissionGranter.GrantPermissionStatus(
                    NukePermissionGranter.NukeAndroidPermission.ACCESS_FINE_LOCATION);
            }
        }

        // A missing file clears the stored flag, so a true flag left from before cannot skip
        // loading.
        if(!IsFileExists("ServerData"))
        {
            reachedCounter += "30" + " ";
            IsDataLoaded = false;
        }

        if(!IsFileExists("ServerDataForAd"))
        {
            reachedCounter += "2" + " ";
            IsAdDataLoaded = false;
        }
        else
        {
            reachedCounter += "3" + " ";
        }
        // Loads savedDate before any ad check reads it.
        LoadDay();
        sp = new ServiceAPI(cons.apiKey,cons.secretKey);
        Global.lifeTimeSession = Global.SessionDurationForFlurry;
        Global.SessionCount++;
        // First poll after 1 second, then every 2 seconds until LoadData cancels it.
        InvokeRepeating("InvokeGameLoad", 1f, 2f);
    }


    /// <summary>
    /// A permission counts as resolved once it is granted or marked never-ask; each poll checks
    /// afresh, so loading goes on at the first poll that finds all three resolved.
    /// </summary>
    void InvokeGameLoad()
    {
        loadGame = true;
        if (!NukePermissionGranter.isGrantedWriteExternalStoragePermission &&
            !NukePermissionGranter.isNeverAskWriteExternalStoragePermission)
        {
            loadGame = false;
        }
        else if (!NukePermissionGranter.isGrantedReadPhoneStatePermission &&
                 !NukePermissionGranter.isNeverAskReadPhoneStatePermission)
        {
            loadGame = false;
        }
        else if (!NukePermissionGranter.isGrantedAccessFineLocationPermission &&
                 !NukePermissionGranter.isNeverAskAccessFineLocationPermission)
        {
            loadGame = false;           
        }

        if (loadGame)
        {
            LoadData();
        }
    }


    public void CheckForAdLoadFromServer()
    {
        // Counts calendar days, so 23:50 yesterday to 00:10 today gives 1.
        int daysPassed = (DateTime.Now.Date - savedDate.Date).Days;

        // With a day passed it prefers the server when online, then a saved file flagged as
        // loaded, then the bundled copy.
        if (daysPassed >= 1)
        {
            reachedCounter += "11" + " ";
            bool isInternetAvailable = MenuSystem.CheckInternetConnection();

            if (isInternetAvailable)
            {
                reachedCounter += "12" + " ";
                isLoadAdFromServer = true;
            }
            else if (IsFileExists("ServerDataForAd") && IsAdDataLoaded)
            {
                reachedCounter += "13" + " ";
                isLoadAdFromServer = false;
            }
            else
            {
                reachedCounter += "14" + " ";
                StartCoroutine(LoadOfflineAdConfig());
            }
        }
        else
        {
            // On the same day a saved file wins; without one it uses the server when online, else
            // the bundled copy.
            if (IsFileExists("ServerDataForAd"))
            {
                reachedCounter += "15" + " ";
                isLoadAdFromServer = false;
            }
            else
            {
                bool isInternetAvailable = MenuSystem.CheckInternetConnection();

                if(isInternetAvailable)
                {
                    reachedCounter += "16" + " ";
                    isLoadAdFromServer = true;
                }
                else
                {
                    reachedCounter += "17" + " ";
                    StartCoroutine(LoadOfflineAdConfig());
                }
            }           
        }
    }

    public void CallLoadOfflineGameData()
    {
        StartCoroutine(LoadOfflineGameData());
    }


    public void CallLoadOfflineAdConfig()
    {
        StartCoroutine(LoadOfflineAdConfig());
    }


    /// <summary>
    /// With no saved file and no loaded flag, it writes the bundled Resources copy through
    /// ConfigResponse and marks data loaded if the file then exists; otherwise it reads the saved
    /// copy.
    /// </summary>
    public IEnumerator LoadOfflineGameData()
    {
        if (!IsFileExists("ServerData") && !IsDataLoaded)
        {
            loadFromPersistentPath = false;
            TextAsset textAsset = Resources.Load("ServerData") as TextAsset;

            if (textAsset == null)
            {
                textAsset = Resources.Load("ServerData") as TextAsset;
            }
            reachedCounter += "8" + " ";
            yield return new WaitForSeconds(2f);
            ConfigResponse config = new ConfigResponse();
            config.WriteDataIntoText(textAsset.text);

            
            // The flag follows the file, so a failed write leaves it false and the next launch
            // tries again.
            if(IsFileExists("ServerData"))
            {
                IsDataLoaded = true;                
            }
        }
        else
        {
            reachedCounter += "9" + " ";
            ConfigResponse config = new ConfigResponse();
            config.ReadDataFromText();
        }
    }


    /// <summary>
    /// When it writes the bundled copy, it also resets savedDate to now, so the next server check
    /// for ad config waits at least one calendar day.
    /// </summary>
    public IEnumerator LoadOfflineAdConfig()
    {
        if (!IsFileExists("ServerDataForAd") && !IsAdDataLoaded)
        {
            TextAsset adTextAsset = Resources.Load("ServerDataForAd") as TextAsset;

            if (adTextAsset == null)
            {
                adTextAsset = Resources.Load("ServerDataForAd") as TextAsset;
            }
            reachedCounter += "21" + " ";
            savedDate = DateTime.Now;
            SaveDay();
            yield return new WaitForSeconds(2f);
            AdConfigResponse config = new AdConfigResponse();
            config.WriteAdDataIntoText(adTextAsset.text);

            if(IsFileExists("ServerDataForAd"))
            {
                IsAdDataLoaded = true;
           
            }

            // Stage 10 makes the bar's target full, so StartProgress changes scene once the bar
            // nears it.
            progressCounter = 10;
        }
        else
        {
            reachedCounter += "22" + " ";
            AdConfigResponse config = new AdConfigResponse();
            config.ReadDataFromText();
        }
    }


    /// <summary>
    /// Files live at persistentDataPath followed by "/name.txt".
    /// </summary>
    public bool IsFileExists(string fileName)
    {
        return File.Exists(Application.persistentDataPath + "/" + fileName + ".txt");
    }


    public bool IsFileExistsInDataPath(string fileName)
    {
        string prefix = string.Empty;
        string suffix = string.Empty;

        prefix = "jar:file://";
        suffix = "!/assets";

        return File.Exists(prefix + Application.dataPath + suffix + "/Resources/" + fileName + ".txt");
    }


    /// <summary>
    /// The attached AudioSource plays for half a second before DoInvoke reloads.
    /// </summary>
    public void OnClickNoInternetPopup()
    {
        float delay = 0.5f;
        GetComponent<AudioSource>().Play();
        Invoke("DoInvoke", delay);
    }


    /// <summary>
    /// Clears the ad and interruption flags so the next load starts without them, then loads
    /// ParserScene.
    /// </summary>
    void DoInvoke()
    {
        isLoadAdFromServer = false;
        isInterrupted = false;
        SceneManager.LoadScene("ParserScene");
    }

    /// <summary>
    /// CheckForAdLoadFromServer decides first and may already start the bundled-copy coroutine; the
    /// branches below then act on isLoadAdFromServer and the saved file.
    /// </summary>
    public void checkToDownloadAdConfig()
    {
       
        reachedCounter += "10" + " ";
        CheckForAdLoadFromServer();
           

        if (isLoadAdFromServer)
        {
            reachedCounter += "18" + " ";
            ServerDataHandler server = new ServerDataHandler();
            server.LoadAdData();
        }
        else if (IsFileExists("ServerDataForAd"))
        {
            reachedCounter += "19" + " ";
            AdConfigResponse config = new AdConfigResponse();
            config.ReadDataFromText();

        }
        else
        {
            reachedCounter += "20" + " ";
            StartCoroutine(LoadOfflineAdConfig());
        }
    }

    #region DATA_LOAD_METHODS

    /// <summary>
    /// With no stored value the default is now, so a first launch counts as 0 days since the save.
    /// </summary>
    public static void LoadDay()
    {
        // The date is saved and parsed in the invariant culture, so a change of the device's
        // language or region between save and load reads the same date.
        string date = PlayerPrefs.GetString("currentDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        savedDate = Convert.ToDateTime(date, CultureInfo.InvariantCulture);

    }


    public static void SaveDay()
    {
        PlayerPrefs.SetString("currentDay", savedDate.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Online, it requests the ad config document with adConfigCallback, and an exception there is
    /// only logged; offline, it reads the saved copy through AdConfigResponse.
    /// </summary>
    void LoadAdData()
    {
        bool isInternetAvailable = MenuSystem.CheckInternetConnection();

        if (isInternetAvailable)
        {
            try
            {
                sp = new ServiceAPI(cons.apiKey, cons.secretKey);
                adStorageService = sp.BuildStorageService();
                adStorageService.FindDocumentById(cons.dbName, cons.collectionName, cons.adConfigDocId, adConfigCallback);
            }
            catch (Exception ex)
            {
                Debug.Log("ex:\t" + ex.Message);
                Debug.Log("ex:\t" + ex.GetBaseException().Message);
            }
        }
        else
        {
            if (File.Exists(Application.persistentDataPath + "/" + "ServerDataForAd" + ".txt"))
            {
                AdConfigResponse config = new AdConfigResponse();
                config.ReadDataFromText();
            }
            else
            {
                AdConfigResponse config = new AdConfigResponse();
                config.ReadDataFromText();
                Debug.Log("Here");
            }
        }
    }

    #endregion


    /// <summary>
    /// Asks a Java class through the Android bridge for a country code string.
    /// </summary>
    static string GetCountryCode()
    {
        AndroidJavaClass javaClass = new AndroidJavaClass("com.solvalor.android.AndroidNative");

        return javaClass.CallStatic<string>("getCountryCode");
    }


    /// <summary>
    /// Stops the InvokeGameLoad polling first. Without loaded data, it requests the config document
    /// when online or takes the bundled or saved copy offline; with data loaded it reads the saved
    /// copy.
    /// </summary>
    public void LoadData()
    {
        reachedCounter += "4" + " ";
        CancelInvoke("InvokeGameLoad");
        if (!IsDataLoaded)
        {
            reachedCounter += "5" + " ";
            bool isInternetAvailable = MenuSystem.CheckInternetConnection();

            if (isInternetAvailable)
            {
                isNoInternetAvailable = false;
                internetConnectionPopup.SetActive(false);
                isShowLoadingText = true;
                storageService = sp.BuildStorageService();
                // The reply goes to StorageResponse, whose OnSuccess raises the stage to 2 and
                // sets bucketDetail, and whose OnException starts offline loading.
                storageService.FindDocumentById(cons.dbName, cons.collectionName, cons.configDocId, callBack);
                progressCounter = 1;
            }
            else
            {
                reachedCounter += "6" + " ";
                isShowLoadingText = true;
                loadFromPersistentPath = true;
                StartCoroutine(LoadOfflineGameData());
            }
        }
        else
        {
            reachedCounter += "7" + " ";
            isShowLoadingText = true;
            progressCounter = 1;
            StartCoroutine(LoadOfflineGameData());
        }
    }


    /// <summary>
    /// Moves savedDate back one day so the next CheckForAdLoadFromServer sees 1 day passed and
    /// tries the server when online.
    /// </summary>
    public void ShowInternetConnectionPopup()
    {
        isShowLoadingText = false;
        isNoInternetAvailable = true;
        internetConnectionPopup.SetActive(true);
        savedDate = DateTime.Now.AddDays(-1);
        loadingText.text = noInternetConnectionText;
    }


    /// <summary>
    /// Closes the popup, starts loading, then asks for the first of the three permissions not yet
    /// granted.
    /// </summary>
    public void OnClickPermissionPopupClose()
    {
        permissionPopup.SetActive(false);
        LoadData();

        if (!NukePermissionGranter.isGrantedWriteExternalStoragePermission)
        {
            NukePermissionGranter.GrantPermission(NukePermissionGranter.NukeAndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
        else if (!NukePermissionGranter.isGrantedReadPhoneStatePermission)
        {
            NukePermissionGranter.GrantPermission(NukePermissionGranter.NukeAndroidPermission.READ_PHONE_STATE);
        }
        else if (!NukePermissionGranter.isGrantedAccessFineLocationPermission)
        {
            NukePermissionGranter.GrantPermission(NukePermissionGranter.NukeAndroidPermission.ACCESS_FINE_LOCATION);
        }
    }

    void Update () {

        if (NukePermissionGranter.isGrantedAccessFineLocationPermission &&
            NukePermissionGranter.isGrantedReadPhoneStatePermission &&
            NukePermissionGranter.isGrantedWriteExternalStoragePermission)
        {
            permissionPopup.SetActive(false);            
        }

        if (Input.GetKeyDown(KeyCode.Escape) && permissionPopup.activeSelf)
        {
            OnClickPermissionPopupClose();
            return;
        }

        // While the permission popup is open, nothing below runs, so the bar and interruption
        // checks pause.
        if(permissionPopup.activeSelf)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && internetConnectionPopup.activeSelf)
        {
            Application.Quit();
        }

        // The on-line load is under way and its data has not all arrived: a lost connection stops it.
        if (storageService != null && progressCounter < 10f && !MenuSystem.CheckInternetConnection())
        {
            isInterrupted = true;
        }

        // Before loading is done the retry popup is shown; after it, a scene not yet loaded is
        // changed to at once.
        if (isInterrupted)
        {
            if (!IsDataLoaded || !isSceneLoaded)
            {                
                if (!internetConnectionPopup.activeSelf)
                {
                    if(!isLoadingDone)
                    {
                        ShowInternetConnectionPopup();
                    }
                    else if (!isSceneLoaded)
                    {
                        ChangeScene();                        
                    }
                }                
            }                      
        }

        // StartProgress sets currentProgressionCounter on its first line, inside StartCoroutine,
        // so the next frame does not start a second animation for the same stage.
        if (progressCounter > currentProgressionCounter && !isInterrupted)
        {
            StartCoroutine(StartProgress(progressCounter / 10f));
        }

        // Hands off from StorageResponse: the chosen bucket's document is requested once.
        if (bucketDetail != null && !callbucketDetail)
        {
            progressCounter = 3f;
            callbucketDetail = true;
            CallFindByDocID();
        }        
        
		// Loading texts change only while the bar is under 85 percent.
		if(loadingBarImage.fillAmount < 0.85f && isShowLoadingText)
        {
            ShowLoadingText();

        }
        
	}



    /// <summary>
    /// The request starts after 2 seconds; meanwhile the stage is 4, and it becomes 5 once the
    /// request is sent.
    /// </summary>
    public void CallFindByDocID()
    {
        Invoke("StartFindDocByID", 2f);
        progressCounter = 4f;        
    }


    /// <summary>
    /// Records the bucket ID globally, then asks for the bucket's document in its collection, with
    /// configCallBack handling the reply.
    /// </summary>
    void StartFindDocByID()
    {
        Global.bucketID = bucketDetail.bucketID;

        storageService = sp.BuildStorageService();
        
        storageService.FindDocumentById(cons.dbName, bucketDetail.collectionName, bucketDetail.documentID, configCallBack);
        progressCounter = 5f;
    }


    /// <summary>
    /// Each frame Lerp moves the fill by a Time.deltaTime share of the gap: fill 0.2, target 0.5
    /// and a 0.02 second frame give 0.206. The loop stops within 0.1 of the target, so a target of
    /// 0.5 stops at 0.4 or more. At stage 9 or more, with no scene loaded and no interruption, it
    /// marks loading done and changes scene.
    /// </summary>
    IEnumerator StartProgress(float fillAmmount)
    {
        currentProgressionCounter = progressCounter;
        if (!IsDataLoaded)
        {
            
            while (loadingBarImage.fillAmount < fillAmmount - 0.1f)
            {
                float currentFillAmount = loadingBarImage.fillAmount;
                loadingBarImage.fillAmount = Mathf.Lerp(currentFillAmount, fillAmmount, Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            
        }
        else
        {
            while (loadingBarImage.fillAmount < fillAmmount - 0.1f)
            {
                float currentFillAmount = loadingBarImage.fillAmount;
                loadingBarImage.fillAmount = Mathf.Lerp(currentFillAmount, fillAmmount, Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
           
        }

        if (currentProgressionCounter >= 9f && !isSceneLoaded && !isInterrupted)
        {
            isLoadingDone = true;
            ChangeScene();
        }
    }


    /// <summary>
    /// Sets both loaded flags from the files actually present, clears the ad and interruption
    /// flags, then loads LandscapeScene.
    /// </summary>
    void ChangeScene()
    {

        if (IsFileExists("ServerData"))
        {
            IsDataLoaded = true;            
        }

        if(IsFileExists("ServerDataForAd"))            
        {
            IsAdDataLoaded = true;            
        }
        
        isSceneLoaded = true;
        isLoadAdFromServer = false;
        isInterrupted = false;
        progressCounter = 10f;
        reachedCounter += " END ";
        SceneManager.LoadScene("LandscapeScene");
    }


    /// <summary>
    /// From fill 0 the first text shows and the threshold becomes 0.25; at fill 0.3 the second
    /// shows and it becomes 0.55, until the texts run out.
    /// </summary>
    void ShowLoadingText()
    {
        if (loadingBarImage.fillAmount >= loadingBarIncrement && loadingTextCount < loadingTextData.Length)
        {
            loadingText.text = loadingTextData[loadingTextCount].loadingText;
            loadingTextCount++;
            loadingBarIncrement = loadingBarImage.fillAmount + 0.25f;
        }
    }
}
