using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Steamworks;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour {

    public static bool steamIntialized = false;
    public enum AchivementType {tutorial,firstBoss,secondBoss,thirdBoss,forthBoss,allMedals }

    public static Dictionary<AchivementType,string> achivementToId = new Dictionary<AchivementType, string>{
        {AchivementType.tutorial,"tutorial"},
        {AchivementType.firstBoss,"boss1"},
        {AchivementType.secondBoss,"boss2"},
        {AchivementType.thirdBoss,"boss3"},
        {AchivementType.forthBoss,"boss4"},
        {AchivementType.allMedals,"allmedals"}
    };

    private static SteamManager s_instance;

    //singelton of steam manager
    private static SteamManager Instance {
        get {
            if (s_instance == null){
                return new GameObject("SteamManager").AddComponent<SteamManager>();
            }else{
                return s_instance;
            }
        }
    }

    public static bool Initialized {
        get {
            return Instance.m_bInitialized;
        }
    }

    private static bool s_EverInialized = false;
    private bool m_bInitialized = false;
    private Steamworks.SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    private static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText) {
        Debug.LogWarning(pchDebugText);
    }

    public static void AchivementUnlcoked(AchivementType achivementType){
        try{
            // Failures are swallowed, so a missing id or a Steam error never interrupts the level
            // end.
            if (steamIntialized){
                SteamUserStats.SetAchievement(achivementToId[achivementType]);
                SteamUserStats.StoreStats();
            }
        }catch{
        }
    }

    void Awake() {
        // This flag is set before the duplicate and init checks, so it stays true even if Steam
        // init fails.
        steamIntialized = true;

        // Only one instance of SteamManager at a time!
        if (s_instance != null) {
            Destroy(gameObject);
            return;
        }
        s_instance = this;

        // The Steam API can't be initialised twice in one process.
        if (s_EverInialized) {
            throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
        }

        DontDestroyOnLoad(gameObject);

        if (!Packsize.Test()) {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
        }

        if (!DllCheck.Test()) {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
        }

        try {
            // Steam app id placeholder
            if (SteamAPI.RestartAppIfNecessary((AppId_t)0u)) {
                Application.Quit();
                return;
            }
        }catch (System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurrence of it.
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

            Application.Quit();
            return;
        }

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        // Valve's documentation for this is located here:
        // https://partner.steamgames.com/doc/sdk/api#initialization_and_shutdown

        m_bInitialized = Steamworks.SteamAPI.Init();
        if (!m_bInitialized) {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);

            return;
        }

        // This is set only after a successful Init, so a failed attempt can be retried by a new
        // manager.
        s_EverInialized = true;
    }

    // This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
    void OnEnable() {
        // After an assembly reload static fields are reset, so the instance is registered again
        // here.
        if (s_instance == null) {
            s_instance = this;
        }

        if (!m_bInitialized)
            return;

        if (m_SteamAPIWarningMessageHook == null) {
            // Set up our callback to recieve warning messages from Steam.
            // You must launch with "-debug_steamapi" in the launch args to recieve warnings.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }

    // OnApplicationQuit gets called too early to shutdown the SteamAPI.
    // Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
    // Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
    void OnDestroy() {
        // Only the registered instance shuts Steam down; destroyed duplicates return early.
        if (s_instance != this)
            return;

        s_instance = null;

        if (!m_bInitialized)
            return;

        SteamAPI.Shutdown();
    }

    void Update() {
        if (!m_bInitialized)
            return;

        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }
}
