/*
 * Collects player and level statistics and sends each one to a server over TCP as a small binary
 * packet, then reads back a short text reply. Every packet type derives from ProcessebleStat:
 * GetDataString builds the bytes starting with a process_type byte, GetSend runs the exchange on a
 * worker task, and ProccessText handles the reply. StartStat and the level hooks need the static
 * instance, which Intialise creates once along with the level-end hook. Player ID, name, age and
 * gender persist in PlayerPrefs. An ID of 0 means none is known yet, and a stored ID the server
 * answers "no" to leads to a new IdRequest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System;
using UnityEngine.Analytics;

public class StatisticsManager : MonoBehaviour {

    /// <summary>
    /// Reply prefix that ProcessebleStat.ProccessText treats as a refused request.
    /// </summary>
    const string bad_request = "n";
    const string good_request = "k";

    /// <summary>
    /// The exact replies IdCheck expects to a person_exists query.
    /// </summary>
    const string yes = "yes";
    const string no = "no";

    public static string ip_adrsess = "127.0.0.1";
    public static ushort port = 4567;

    /// <summary>
    /// Fixed widths of the padded name fields in PlayerInfo and the level packets; longer strings
    /// are cut and shorter ones padded with '_'.
    /// </summary>
    public const uint playerNameLength = 32;
    public const uint levelNameLength = 15;

    /// <summary>
    /// Every PlayerPrefs key below starts with this prefix.
    /// </summary>
    public const string statisticsKey = "Statistics ";
    public const string prefsPlayerIdKey = statisticsKey + "player_id: ";
    public const string prefsNameKey = statisticsKey + "Name: ";
    public const string prefsGenderKey = statisticsKey + "Gender: ";
    public const string prefsAgeGroup = statisticsKey + "AgeGroup: ";

    public const string noName = "noName";

    /// <summary>
    /// Zero means no ID is known, and the level hooks then skip the server send; IdRequest sets it
    /// once the server assigns one.
    /// </summary>
    public static uint player_id;

    [HideInInspector]
    public static bool intialised = false;
    public static StatisticsManager instance;

    public static byte[] idBytes(){
        byte[] bytes = GameMath.GetBytes(player_id);
        return bytes;
    }

    /// <summary>
    /// The flag makes this run once per session. AddComponent runs the new manager's Awake
    /// immediately, which sets instance unless another manager already holds it, in which case the
    /// new object destroys itself.
    /// </summary>
    public static void Intialise(){
        if(intialised)
            return;
        intialised = true;
        GameObject managerObject = new GameObject("statistics_manager");
        managerObject.AddComponent<StatisticsManager>();

        PlayerScript.AddOnLevelEnd(OnLevelEnd);
        GameRecording.Intialise();
    }

    /// <summary>
    /// Calls Intialise so that a direct call still has an instance; when invoked as the registered
    /// callback, that call returns at once.
    /// </summary>
    public static void OnLevelEnd(){
        Intialise();
        EndOfGameInfo endInfo = new EndOfGameInfo();
        endInfo.levelName = LevelManager.currentLevel.levelName;
        // Counts are narrowed to one byte each and the time to two bytes to fit the packet fields.
        endInfo.numberOfSoldiers = (byte)SoldierHigher.numberOfSoldiers;
        endInfo.time = (ushort)PlayerScript.EndGameInformation.gameEndTime;
        endInfo.numberOfArchers = (byte)ArrowHigher.numberOfArchers;
        endInfo.star1 = LevelManager.currentLevel.firstStar.CurrentPlayStarAchieved();
        endInfo.star2 = LevelManager.currentLevel.secondStar.CurrentPlayStarAchieved();
        endInfo.star3 = LevelManager.currentLevel.thirdStar.CurrentPlayStarAchieved();
        endInfo.numberOfFarmers = (byte)FarmerHigher.numberOfFarmers;
        endInfo.won = PlayerScript.EndGameInformation.won;

        
        // Without a server ID nothing goes to the server, though the analytics event below is
        // still sent.
        if(player_id != 0)
            instance.StartCoroutine(GetSend(endInfo));
        
        
        // Analytics events are sent from builds only; Stars takes the level's numberOfStars rather
        // than this play's three star flags.
        if(!Application.isEditor){
            string eventName = "LevelInformation";
            Dictionary<string,object> analyticsParamsOnEndOfGame = new Dictionary<string, object>();
            analyticsParamsOnEndOfGame.Add("LevelName",endInfo.levelName);
            analyticsParamsOnEndOfGame.Add("Soldiers",endInfo.numberOfSoldiers);
            analyticsParamsOnEndOfGame.Add("Archers",endInfo.numberOfArchers);
            analyticsParamsOnEndOfGame.Add("Stars",LevelManager.currentLevel.numberOfStars);
            analyticsParamsOnEndOfGame.Add("Time",endInfo.time);
            analyticsParamsOnEndOfGame.Add("Farms",endInfo.numberOfFarmers);
            analyticsParamsOnEndOfGame.Add("Won",endInfo.won);
            Analytics.CustomEvent(eventName,analyticsParamsOnEndOfGame);
        }
    }

    public static void OnLevelRestart(){
        Intialise();
        // Unlike OnLevelEnd, this returns quietly when no instance could be set.
        if(!instance)
            return;
        RestartInfo restartInfo = new RestartInfo();
        restartInfo.levelName = LevelManager.currentLevel.levelName;
        restartInfo.numberOfSoldiers = (byte)SoldierHigher.numberOfSoldiers;
        restartInfo.time = (ushort)PlayerScript.EndGameInformation.gameEndTime;
        restartInfo.numberOfArchers = (byte)ArrowHigher.numberOfArchers;
        restartInfo.numberOfFarmers = (byte)FarmerHigher.numberOfFarmers;

        if (player_id != 0)
            instance.StartCoroutine(GetSend(restartInfo));
        
        if(!Application.isEditor){
            string eventName = "GameRestart";
            Dictionary<string,object> analyticsParamsOnEndOfGame = new Dictionary<string, object>();
            analyticsParamsOnEndOfGame.Add("LevelName",restartInfo.levelName);
            analyticsParamsOnEndOfGame.Add("Soldiers",restartInfo.numberOfSoldiers);
            analyticsParamsOnEndOfGame.Add("Archers",restartInfo.numberOfArchers);
            analyticsParamsOnEndOfGame.Add("Stars",LevelManager.currentLevel.numberOfStars);
            analyticsParamsOnEndOfGame.Add("Time",restartInfo.time);
            analyticsParamsOnEndOfGame.Add("Farms",restartInfo.numberOfFarmers);
            Analytics.CustomEvent(eventName,analyticsParamsOnEndOfGame);
        }
    }
        
    /// <summary>
    /// URL-safe Base64 without padding; for example, bytes FB FF encode to "+/8=" in standard form
    /// and become "-_8".
    /// </summary>
    public static string Base64UrlEncode(byte[] arg) {
        string s = Convert.ToBase64String(arg); // Standard base64 encoder
        s = s.Split('=')[0]; // Remove any trailing '='s
        s = s.Replace('+', '-'); // 62nd char of encoding
        s = s.Replace('/', '_'); // 63rd char of encoding
        return s;
    }

    /// <summary>
    /// Reverses Base64UrlEncode by restoring the standard characters and the padding; for example,
    /// "-_8" has length 3, gains one "=" and decodes back to FB FF.
    /// </summary>
    public static byte[] Base64UrlDecode(string s) {
        s = s.Replace('_', '/').Replace('-', '+');
        switch (s.Length % 4) {
        case 2: s += "=="; break;
        case 3: s += "="; break;
        }
        var bytes = Convert.FromBase64String(s); // Standard base64 decoder
        return bytes;
    }

    /// <summary>
    /// Sends one stat to the server: connects, writes its bytes, closes the sending side and hands the
    /// server's text reply to the stat. The frames go on while the connection works.
    /// </summary>
    public static IEnumerator GetSend(ProcessebleStat stat){
        // Built on the main thread before the task starts, so the stat's fields are read only
        // here.
        byte[] data = stat.GetDataString().ToArray();
        TcpClient client = new TcpClient();
        System.Threading.Tasks.Task<string> exchange = System.Threading.Tasks.Task.Run(() => {
            client.Connect(ip_adrsess, port);
            NetworkStream stream = client.GetStream();
            stream.Write(data, 0, data.Length);
            // Closing the sending half tells the server the request is complete; ReadToEnd then
            // returns once the server closes its side.
            client.Client.Shutdown(SocketShutdown.Send);
            return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
        });
        // Completion covers both success and failure, so a failed connect also ends the wait and
        // reaches the Close below.
        while(!exchange.IsCompleted)
            yield return null;
        client.Close();
        // On any failure the reply is never processed; an IdRequest, for example, leaves player_id
        // unchanged.
        if(exchange.IsFaulted){
            Debug.LogError("Statistics server not reached: " + exchange.Exception.GetBaseException().Message);
            yield break;
        }
        stat.ProccessText(exchange.Result);
    }

    /// <summary>
    /// Checks player ID in the file access. If it does not exists then, it requests for a new ID from the server
    /// </summary>

    public static void CheckForPlayerID(){
        // With no stored ID a new one is requested. Otherwise the stored ID is loaded into
        // player_id and checked with the server, and a "no" answer triggers a fresh request.
        if(!PlayerIDStored(out player_id)){
            IdRequest request = new IdRequest();
            StartStat(request);
        }else{
            Intialise();
            IdCheck check = new IdCheck();
            StartStat(check);
        }
    }

    /// <summary>
    /// Stores the player ID
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void StorePlayerID(uint id){
        PlayerPrefs.SetString(prefsPlayerIdKey,id.ToString());
    }

    public static bool PlayerIDStored(out uint id){
        // An empty or missing entry means no ID; a non-numeric entry makes Convert.ToUInt32 throw
        // a FormatException.
        string key = PlayerPrefs.GetString(prefsPlayerIdKey,string.Empty);
        if (key.Length == 0){
            id = 0;
            return false;
        }else{
            id = Convert.ToUInt32(key);
            return true;
        }
    }

    public static void StoreGender(Gender gender){
        PlayerPrefs.SetInt(prefsGenderKey,(int)gender);
    }

    public static bool GenderStored(out Gender gender){
        // -1 marks a missing entry. gender is still cast from it, so callers must check the return
        // value.
        int key = PlayerPrefs.GetInt(prefsGenderKey,-1);
        gender = (Gender)key;
        return key >= 0;
    }

    public static void StoreAge(int age){
        PlayerPrefs.SetInt(prefsAgeGroup,age);
    }

    public static bool AgeStored(out int age){
        // Uses the same -1 sentinel as GenderStored; a stored 0 counts as present.
        age = PlayerPrefs.GetInt(prefsAgeGroup,-1);
        return age >= 0;
    }

    public static void StoreName(string name){
        PlayerPrefs.SetString(prefsNameKey,name);
    }

    public static bool NameStored(out string name){
        // Callers get noName when the key is missing.
        name = noName;
        if (PlayerPrefs.HasKey(prefsNameKey)){
            name = PlayerPrefs.GetString(prefsNameKey);    
            return true;
        }else{
            return false;
        }
    }

    /// <summary>
    /// Updates the player preferences according to user window access. This method should only be called from a user request. Preferred to be called before start requested game
    /// </summary>

    public static void UpdatePlayerInfo(){
        // Values that are not stored keep the PlayerInfo defaults: noName, age 0 and Sex.male.
        Gender gender;
        string name;
        int age;
        PlayerInfo playerInfo = new PlayerInfo();
        if(NameStored(out name)){
            playerInfo.name = name;
        }
        if(AgeStored(out age)){
            playerInfo.age = (byte)age;
        }
        if(GenderStored(out gender)){
            // Female and Male map to their Sex values; any other stored Gender maps to other.
            playerInfo.s = gender == Gender.Female?StatisticsManager.Sex.female:gender == Gender.Male?StatisticsManager.Sex.male:StatisticsManager.Sex.other;
        }

        // Analytics receives whatever the lookups produced, including noName and -1 when nothing
        // is stored.
        Analytics.SetUserId(name);
        Analytics.SetUserGender(gender);
        Analytics.SetUserBirthYear(age);

        StartStat(playerInfo);
    }

    /// <summary>
    /// Starts the proccess of sending a stat over, implicitly calls Intialise
    /// </summary>
    /// <param name="stat">Stat.</param>
    public static void StartStat(ProcessebleStat stat){
        // On the first call, Intialise creates the manager and, with it, the instance the
        // coroutine runs on.
        Intialise();
        instance.StartCoroutine(GetSend(stat));
    
    }

    void Awake(){
        // Only the first manager survives; later ones, including one added by Intialise, destroy
        // themselves.
        if(instance != null){
            Destroy(gameObject);
            return;
        }
        // instance is set before CheckForPlayerID because its StartStat runs the coroutine on it.
        instance = gameObject.GetComponent<StatisticsManager>();
        CheckForPlayerID();
        // Keeps the manager, and any sends still running, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        Intialise();
    }

    /// <summary>
    /// Written as its byte value, the last byte of a PlayerInfo packet.
    /// </summary>
    public enum Sex : byte{
        male = 0,female = 1,other = 2
    }

    /// <summary>
    /// Values count from 0 in declared order, so new_person_request is 0 and person_exists is 5;
    /// each packet built below starts with one of them.
    /// </summary>
    public enum process_type:byte{
        new_person_request, person_info, end_game_stats, restart_game_stats, game_recording_stat, person_exists, wrong_bit
    }

    public abstract class ProcessebleStat{
        public virtual List<byte> GetDataString(){
            List<byte> bytes = new List<byte>();
            return bytes;
        }

        /// <summary>
        /// Logs and returns false when the reply starts with bad_request; an empty reply counts as
        /// success.
        /// </summary>
        public virtual bool ProccessText(string text){
            if(text.StartsWith(bad_request)){
                Debug.LogError("bad request :/");
                return false;
            }
            return true;
        }
    }

    public class IdRequest:ProcessebleStat{
        public override List<byte> GetDataString(){
            var bytes = base.GetDataString();
            bytes.Add((byte)process_type.new_person_request);
            return bytes;
        }
        public override bool ProccessText(string text){
            // Replies of two characters or fewer, such as "n", return false. A longer numeric
            // reply such as "1234" sets and stores the ID and then sends the player info. A longer
            // non-numeric reply still returns true but changes nothing.
            if(text.Length > 2){
                uint id;
                if(UInt32.TryParse(text,out id)){
                    StatisticsManager.player_id = id;
                    StorePlayerID(id);
                    UpdatePlayerInfo();
                }
                return true;
            }else{
                return false;
            }
        }
    }

    public class IdCheck:ProcessebleStat{

        public override List<byte> GetDataString(){
            var bytes = base.GetDataString();
            bytes.Add((byte)process_type.person_exists);
            bytes.AddRange(idBytes());
            return bytes;
        }
        public override bool ProccessText(string text){
            // "yes" confirms the stored ID and "no" requests a new one; any other reply is ignored
            // and returns false.
            if(text == yes){
                return true;
            }else if(text == no){
                IdRequest request = new IdRequest();
                StartStat(request);
            }
            return false;
        }
    }

    [System.Serializable]
    public class PlayerInfo:ProcessebleStat{
        public string name = noName;
        public byte age;
        public Sex s;

        public override List<byte> GetDataString(){
            var bytes = base.GetDataString();
            bytes.Add((byte)process_type.person_info);
            bytes.AddRange(idBytes());

            // Each of the 32 slots takes one name character cast to a byte, or an '_' pad; for
            // example, "Ann" gives A, n, n and 29 underscores.
            for (int i = 0; i < StatisticsManager.playerNameLength; i++){
                if (i < name.Length){
                    bytes.Add((byte)name[i]);
                }else{
                    bytes.Add((byte)'_');
                }
            }

            bytes.Add(age);
            bytes.Add((byte)s);
            return bytes;
        }
    }

    [System.Serializable]
    public class RestartInfo:ProcessebleStat{
        public string levelName;
        public byte numberOfSoldiers;
        public byte numberOfArchers;
        public byte numberOfFarmers;
        public ushort time;

        public override List<byte> GetDataString(){
            var bytes = base.GetDataString();
            bytes.Add((byte)process_type.restart_game_stats);
            bytes.AddRange(idBytes());

            // The level name is padded or cut to 15 bytes the same way as the player name; for
            // example, "Level1" becomes its six characters plus nine underscores.
            for (int i = 0; i < StatisticsManager.levelNameLength; i++){
                if (i < levelName.Length){
                    bytes.Add((byte)levelName[i]);
                }else{
                    bytes.Add((byte)'_');
                }
            }

            bytes.Add(numberOfSoldiers);
            bytes.Add(numberOfArchers);
            bytes.Add(numberOfSoldiers);
            bytes.Add(numberOfFarmers);

            // The time goes last, in the byte form GameMath.GetBytes gives a ushort.
            bytes.AddRange(GameMath.GetBytes(time));
            return bytes;
        }
    }

    /// <summary>
    /// Stream bytes of EndOfGameInfo:
    /// 5 bytes control data : process type and 4 bytes id
    /// 15 bytes of LevelName
    /// </summary>
    [System.Serializable]
    public class EndOfGameInfo:ProcessebleStat{
        public string levelName;
        public byte numberOfSoldiers;
        public byte numberOfArchers;
        public byte numberOfFarmers;
        public ushort time;
        [Header("Stars are sent as a bitwised c char")]
        public bool star1;
        public bool star2;
        public bool star3;
        public bool won;

        public override List<byte> GetDataString(){
            var bytes = base.GetDataString();
            bytes.Add((byte)process_type.end_game_stats);
            bytes.AddRange(idBytes());

            for (int i = 0; i < StatisticsManager.levelNameLength; i++){
                if (i < levelName.Length){
                    bytes.Add((byte)levelName[i]);
                }else{
                    bytes.Add((byte)'_');
                }
            }

            bytes.Add(numberOfSoldiers);
            bytes.Add(numberOfArchers);
            bytes.Add(numberOfSoldiers);
            bytes.Add(numberOfFarmers);

            bytes.AddRange(GameMath.GetBytes(time));
            // Stars pack into the low three bits; for example, stars one and three give 1 | 4 = 5.
            byte starBits = 0;
            if(star1){
                starBits |= (byte)1;
            }
            if(star2){
                starBits |= (byte)2;
            }
            if(star3){
                starBits |= (byte)4;
            }
            bytes.Add(starBits);
            // The outcome follows the star byte: 1 for a win, 0 otherwise.
            bytes.Add((byte)((won)?1:0));

            return bytes;
        }
    }

    public class GameRecordingStat:ProcessebleStat{
        public GameRecording.Recording recording;

        public GameRecordingStat(GameRecording.Recording recording){
            this.recording = recording;
        }

        /// <summary>
        /// Only the base bad_request check applies to recordings.
        /// </summary>
        public override bool ProccessText(string text){
            return base.ProccessText(text);
        }

        public override List<byte> GetDataString(){
            var bytes = recording.GetBytes();
            // Inserting the id first and then the type byte at index 0 leaves the order: type, id,
            // recording bytes.
            bytes.InsertRange(0,GameMath.GetBytes(StatisticsManager.player_id));
            bytes.Insert(0,(byte)process_type.game_recording_stat);
            Debug.Log("Recording size (in Bytes): " + bytes.Count);

            return bytes;
        }
    }
}
