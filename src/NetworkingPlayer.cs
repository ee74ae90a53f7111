/*
 * Runs one connection's player object through lobby and levels. It keeps the player's name,
 * portrait, beginner flag, lobby ready state and scene-loading state in sync vars, and passes
 * gameplay events from one field to the other. Every event takes the same path: a local method
 * calls CallCmd, the server's command (run in place on the host) rebroadcasts through CallRpc, and
 * each client's copy of the player object handles it, usually skipping the sender's own copy. The
 * local copy also streams its bunny positions once per send interval as compact MoveOrders, which
 * the other client shows as ghost sprites inside BGPlayerVisualizer's background copy. Round
 * results pass through the server, where a static flag lets only the first game over of a round
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// One per connection (the player object). Carries the player's name, portrait, beginner state,
/// lobby ready state and loading state, sends bunnies that went through a portal to the other
/// field, shows the other player's bunnies in the background copy and agrees on round results.
/// The Call*/Invoke*/k* members and OnSerialize/OnDeserialize are what the UNet weaver generates.
/// </summary>
public class NetworkingPlayer : NetworkBehaviour
{
    /// <summary>
    /// Set in OnStartLocalPlayer on the owning client; null until then.
    /// </summary>
    public static NetworkingPlayer localPlayer;
    /// <summary>
    /// The non-local player object, set in its Start; with two players it is the opponent.
    /// </summary>
    public static NetworkingPlayer otherPlayer;
    /// <summary>
    /// serverPlayer and clientPlayer are set for both objects, by OnStartLocalPlayer for our own
    /// and by Start for the other, so on either machine they name the host's player and the remote
    /// client's player.
    /// </summary>
    public static NetworkingPlayer serverPlayer;
    public static NetworkingPlayer clientPlayer;

    /// <summary>
    /// A scene object that decides where bunnies from the other player appear; only used while
    /// Useable() is true, and then Pos() is the world spawn point.
    /// </summary>
    public interface SpawningOverrideController
    {
        Vector2 Pos();
        bool Useable();
    }

    /// <summary>
    /// One bunny's position for the background copy: index is the bunny's pool slot (extra units
    /// from extraBunnyIndexStart), x is normalised over the level bound, y over bunnyMinY..bunnyMaxY.
    /// </summary>
    public struct MoveOrders
    {
        public ushort index;
        /// <summary>
        /// One byte spreads the 32 units between bunnyMinY and bunnyMaxY over 255 steps, about
        /// 0.125 units each.
        /// </summary>
        public byte yNormPos;
        /// <summary>
        /// Two bytes give x 65535 steps across the level bound.
        /// </summary>
        public ushort xNormPos;
    }

    [System.Serializable]
    public class BunnyRainInfo
    {
        /// <summary>
        /// Tint given to the opponent's ghost sprites when they are created.
        /// </summary>
        public Color col = Color.white;
    }

    [System.Serializable]
    public class PortalInfo
    {
        /// <summary>
        /// Height at which bunnies from the other player drop in.
        /// </summary>
        public float spawnYPosition = 5;
    }

    /// <summary>
    /// Extra units use ids from here on (BGExtraUnits hands out 1200..1299).
    /// </summary>
    public const int extraBunnyIndexStart = BunnyManager.totalNumberOfBunnies;
    /// <summary>
    /// Sizes extraBunniesToTrack and the extra part of bunnyRends, so extra unit ids run from
    /// extraBunnyIndexStart up to extraBunnyIndexStart + 99.
    /// </summary>
    public const int maxExtraBunnies = 100;
    /// <summary>
    /// Vertical range for encoding y in MoveOrders; because InverseLerp clamps, positions outside
    /// it go to the nearest edge.
    /// </summary>
    public const float bunnyMinY = -8f;
    public const float bunnyMaxY = 24f;

    public BunnyRainInfo bunnyRainInfo = new BunnyRainInfo();
    public PortalInfo portalInfo = new PortalInfo();

    /// <summary>
    /// Each sync var has its own dirty bit in declaration order (1, 2, 4, 8, 16), set by the
    /// matching Network setter below and read by OnSerialize and OnDeserialize.
    /// </summary>
    [SyncVar] public string playerName;
    [SyncVar] public int portraitIndex;
    [SyncVar] public bool isNoob;
    /// <summary>
    /// Private behind readyStatus, so changes go through that property's setter.
    /// </summary>
    [SyncVar] bool syncedReadyStatus;
    /// <summary>
    /// False from the moment a networked scene load starts until this player's scene has loaded.
    /// </summary>
    [SyncVar] public bool loadingReady = true;

    /// <summary>
    /// The local player's change is shown at once and sent to the server, which syncs it back.
    /// </summary>
    public bool readyStatus
    {
        get { return syncedReadyStatus; }
        set
        {
            // Only the owner can send the command. On other copies the setter changes just the
            // local value, which a later sync of this var from the server replaces.
            if (isLocalPlayer)
                CallCmdSetReadyStatus(value);
            // On the host the command has already set it, as a dirty sync var.
            if (!isServer || !isLocalPlayer)
                syncedReadyStatus = value;
        }
    }

    /// <summary>
    /// Renderers showing the other player's bunnies; BGPlayerVisualizer parents them into its copy.
    /// </summary>
    [HideInInspector]
    public SpriteRenderer[] bunnyRends = new SpriteRenderer[0];
    /// <summary>
    /// This player's extra units, by id - extraBunnyIndexStart, filled in by BGExtraUnits.
    /// </summary>
    [HideInInspector]
    public SpriteRenderer[] extraBunniesToTrack = new SpriteRenderer[maxExtraBunnies];

    /// <summary>
    /// Set while a result from the network ends the local game, so that end is not sent back.
    /// </summary>
    static bool endingFromNetwork;
    /// <summary>
    /// Server only: the first game over of a round decides it, later ones are dropped.
    /// </summary>
    static bool roundDecided;

    /// <summary>
    /// Makes Update announce the connection only once per player object.
    /// </summary>
    bool connectionAnnounced;
    /// <summary>
    /// Unscaled time at which the next bunny update may be sent.
    /// </summary>
    float timeOfNextMoveOrders;
    /// <summary>
    /// Scratch list shared by every BuildMoveOrders call so each send does not allocate a new list;
    /// only its ToArray copy leaves the method.
    /// </summary>
    static readonly List<MoveOrders> moveOrdersBuffer = new List<MoveOrders>();

    void Awake()
    {
        // The player object lives for the whole connection, across lobby and level scenes.
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // Subscribed while enabled so full scene loads reset loading state and rebuild ghosts;
        // OnDisable removes the handler so a disabled or destroyed object is not called.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public override void OnStartLocalPlayer()
    {
        localPlayer = this;
        if (isServer)
            serverPlayer = this;
        else
            clientPlayer = this;

        // Only the local object listens for level end, so each machine reports at most one result;
        // OnDestroy removes the same handler.
        PlayerScript.AddOnLevelEnd(OnLocalLevelEnd);
    }

    void Start()
    {
        // The local object is set up in OnStartLocalPlayer. The rest is for the opponent's copy,
        // which is the one that draws ghosts.
        if (isLocalPlayer)
            return;

        // With two players, the one that is not ours is the client on the host and the host on
        // the client.
        otherPlayer = this;
        if (NetworkServer.active)
            clientPlayer = this;
        else
            serverPlayer = this;

        // Only the opponent's object builds ghost sprites, because it is their bunnies that appear
        // in our background.
        CreateBunnyRends();
    }

    void OnDestroy()
    {
        // As in Unity, the static fields keep the destroyed object (it only compares equal to null).
        if (ReferenceEquals(localPlayer, this))
            PlayerScript.RemoveOnLevelEnd(OnLocalLevelEnd);
    }

    void Update()
    {
        if (!isLocalPlayer)
            return;

        // The lobby is told once, when both players and their UI objects exist.
        if (!connectionAnnounced && otherPlayer && NetworkingUI.localPlayer && NetworkingUI.otherPlayer)
        {
            connectionAnnounced = true;
            // Discovery is told only when its instance exists; the menu is always told.
            if (MultiplayerDiscovery.instance)
                MultiplayerDiscovery.OnNetworkConnect();
            NetworkingMenu.OnNetworkConnect();
        }

        // Positions stream only in game, with an opponent and a camera to supply the level bound.
        // Unscaled time keeps the rate steady while the time scale changes.
        if (PlayerScript.inGame && otherPlayer && CameraScript.instance && Time.unscaledTime >= timeOfNextMoveOrders)
        {
            // The next send waits at least one network send interval of this behaviour.
            timeOfNextMoveOrders = Time.unscaledTime + GetNetworkSendInterval();
            CallCmdMoveBunnies(BuildMoveOrders(CameraScript.levelBound));
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Additive loads keep the current level, so only a single-mode load resets round and
        // loading state.
        if (mode != LoadSceneMode.Single)
            return;

        // Reset on every machine, but only the server reads it, in CmdGameOver; a new level starts
        // a new round.
        roundDecided = false;

        if (isLocalPlayer)
        {
            // Tells the server this player's scene is in. On the host the command runs in place
            // and sets the sync var.
            CallCmdSetLoadingReady(true);
            // A remote client also sets its own copy at once, so BothPlayersLoadingReady sees it
            // before the server's sync comes back.
            if (!isServer)
                loadingReady = true;
        }
        else
        {
            // Ghosts start hidden in every scene; any destroyed with the old scene are rebuilt.
            for (int i = 0; i < bunnyRends.Length; i++)
            {
                // Ghosts that BGPlayerVisualizer had parented into its copy are destroyed with the
                // old scene and leave null slots. Those are recreated under this object with the
                // plain bunny sprite and must be parented again before ApplyMoveOrders uses them.
                if (!bunnyRends[i])
                    bunnyRends[i] = CreateBunnyRend(i, GhostBunnySprite());
                bunnyRends[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// A networked scene load is starting: nobody counts as loaded until their scene is in.
    /// </summary>
    public static void OnSceneLoadStarted()
    {
        // Both copies are reset on this machine; each player's CmdSetLoadingReady(true) from
        // OnSceneLoaded later marks it ready again.
        if (localPlayer)
            localPlayer.loadingReady = false;
        if (otherPlayer)
            otherPlayer.loadingReady = false;
    }

    /// <summary>
    /// True once both players have loaded the current scene; without an opponent there is nobody
    /// to wait for.
    /// </summary>
    public static bool BothPlayersLoadingReady()
    {
        if (!localPlayer || !otherPlayer)
            return true;
        return localPlayer.loadingReady && otherPlayer.loadingReady;
    }

    // ----- name, portrait, beginner -----

    /// <summary>
    /// On our player this sends our name, portrait and beginner state; on the other player it asks
    /// that player to send theirs.
    /// </summary>
    public void RequestSetNameAndPortrait()
    {
        if (isLocalPlayer)
        {
            // An empty menu name falls back to the saved multiplayer name.
            string name = string.IsNullOrEmpty(NetworkingMenu.playerName) ? GameSave.MultiplayerGetPlayerName() : NetworkingMenu.playerName;
            // Goes through the command, so on a remote client the sync vars change only after the
            // server applies them and syncs them back.
            CallCmdSetNameAndPortrait(name, NetworkingMenu.portraitIndex, GameSave.MultiplayerPlayerIsNoob());
        }
        else if (isServer)
        {
            // On the host the other object belongs to the remote client, so the RPC reaches that
            // client, where the object is local and answers.
            CallRpcRequestNameAndPortrait();
        }
        else if (localPlayer)
        {
            // On a client the other object is the host's, and commands can only be sent from our
            // own object, so the request goes through localPlayer.
            localPlayer.CallCmdRequestNameAndPortrait();
        }
    }

    [Command]
    void CmdSetNameAndPortrait(string name, int portrait, bool noob)
    {
        // Set through the Network properties so each value gets its dirty bit and is synced to all
        // clients.
        NetworkplayerName = name;
        NetworkportraitIndex = portrait;
        NetworkisNoob = noob;
    }

    [Command]
    void CmdRequestNameAndPortrait()
    {
        // Runs on the host, whose own player is the one asked for.
        if (localPlayer)
            localPlayer.RequestSetNameAndPortrait();
    }

    [ClientRpc]
    void RpcRequestNameAndPortrait()
    {
        // Every client gets the RPC, but only the owner's copy can send its own data.
        if (isLocalPlayer)
            RequestSetNameAndPortrait();
    }

    [Command]
    void CmdSetReadyStatus(bool ready)
    {
        // Through the Network setter so the change is marked dirty and reaches every client,
        // including the owner.
        NetworksyncedReadyStatus = ready;
    }

    [Command]
    void CmdSetLoadingReady(bool ready)
    {
        NetworkloadingReady = ready;
    }

    // ----- bunnies through portals -----

    public static void SpawnBunnyForOtherPlayer(Vector2 pos, Vector2 velocity)
    {
        // Sends nothing without a local player; plain bunnies pass QueenBunny as a type that
        // RpcSpawnBunny ignores when extraUnit is false.
        if (localPlayer)
            localPlayer.CallCmdSpawnBunny(pos, velocity, false, BGExtraUnits.ExtraUnitType.QueenBunny);
    }

    public static void SpawnExtraBunnyForOtherPlayer(Vector2 pos, Vector2 velocity, BGExtraUnits.ExtraUnitType visualType)
    {
        if (localPlayer)
            localPlayer.CallCmdSpawnBunny(pos, velocity, true, visualType);
    }

    [Command]
    void CmdSpawnBunny(Vector2 pos, Vector2 velocity, bool extraUnit, BGExtraUnits.ExtraUnitType visualType)
    {
        // The server only relays; it spawns nothing itself.
        CallRpcSpawnBunny(pos, velocity, extraUnit, visualType);
    }

    /// <summary>
    /// On the receiving field the bunny drops in at the portal height above the x where it left,
    /// keeping its velocity, unless a usable spawning override picks the spot.
    /// </summary>
    [ClientRpc]
    void RpcSpawnBunny(Vector2 pos, Vector2 velocity, bool extraUnit, BGExtraUnits.ExtraUnitType visualType)
    {
        // The sender's field already lost this bunny through the portal, so only the other client
        // spawns it, and only while a game is running.
        if (isLocalPlayer || !PlayerScript.inGame)
            return;

        // Uses the receiving player's own portal height when that player exists, and this object's
        // otherwise.
        Vector2 spawnPos = new Vector2(pos.x, localPlayer ? localPlayer.portalInfo.spawnYPosition : portalInfo.spawnYPosition);
        SpawningOverrideController spawningOverride = FindSpawningOverride();
        if (spawningOverride != null)
            spawnPos = spawningOverride.Pos();

        Game.AI.Health bunny;
        if (extraUnit)
        {
            // Extra units come from BGExtraUnits as a copy of the given type and are then moved to
            // the spawn point.
            GameObject unit = BGExtraUnits.GetCopyOfUnit(visualType);
            unit.transform.SetXY(spawnPos);
            bunny = unit.GetComponent<Game.AI.Health>();
        }
        else
        {
            bunny = BunnyManager.SpawnNew(spawnPos);
        }

        // Velocity carries over only when the spawned object has a Health with a rigidbody.
        if (bunny && bunny.rigidBod)
            bunny.rigidBod.velocity = velocity;

        // The portal hue marks the arrival x on the receiving field, including when an override
        // chose the spot.
        PortalHueManager.CreateHue(spawnPos.x);
    }

    static SpawningOverrideController FindSpawningOverride()
    {
        // Scans every active MonoBehaviour on each spawn and returns the first whose Useable() is
        // true; null when none is, so the default drop position stays.
        MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            SpawningOverrideController spawningOverride = behaviours[i] as SpawningOverrideController;
            if (spawningOverride != null && spawningOverride.Useable())
                return spawningOverride;
        }
        return null;
    }

    // ----- the other player's bunnies in the background -----

    void CreateBunnyRends()
    {
        // One slot per pooled bunny plus maxExtraBunnies for extra units, so a MoveOrders index
        // picks its ghost directly.
        bunnyRends = new SpriteRenderer[extraBunnyIndexStart + maxExtraBunnies];
        Sprite sprite = GhostBunnySprite();
        for (int i = 0; i < bunnyRends.Length; i++)
            bunnyRends[i] = CreateBunnyRend(i, sprite);
        SetGhostBunnyColors(bunnyRainInfo.col);
    }

    /// <summary>
    /// The pooled bunny's own sprite.
    /// </summary>
    static Sprite GhostBunnySprite()
    {
        // Loaded from Resources on each call; a missing prefab or renderer gives a null sprite,
        // and the ghosts are then created without one.
        GameObject prefab = Resources.Load<GameObject>("Creatures/Bunny");
        SpriteRenderer prefabRend = prefab ? prefab.GetComponentInChildren<SpriteRenderer>() : null;
        return prefabRend ? prefabRend.sprite : null;
    }

    SpriteRenderer CreateBunnyRend(int index, Sprite sprite)
    {
        SpriteRenderer rend = new GameObject("GhostBunny" + index).AddComponent<SpriteRenderer>();
        // First parented under this player object, which survives scene loads; ApplyMoveOrders
        // does nothing until BGPlayerVisualizer moves them into its copy.
        rend.transform.SetParent(transform, false);
        rend.sprite = sprite;
        rend.color = bunnyRainInfo.col;
        // Hidden until a MoveOrders update shows it.
        rend.enabled = false;
        return rend;
    }

    public void SetGhostBunnyColors(Color color)
    {
        for (int i = 0; i < bunnyRends.Length; i++)
        {
            if (bunnyRends[i])
                bunnyRends[i].color = color;
        }
    }

    /// <summary>
    /// id is the extra unit's id (extraBunnyIndexStart and up); its ghost gets that unit's sprite.
    /// </summary>
    public void SetExtraBunnyType(int id, BGExtraUnits.ExtraUnitType visualType)
    {
        // Called on the local player; id is the ghost slot in bunnyRends, not the index into
        // extraBunniesToTrack.
        CallCmdSetExtraBunnyType(id, visualType);
    }

    [Command]
    void CmdSetExtraBunnyType(int id, BGExtraUnits.ExtraUnitType visualType)
    {
        CallRpcSetExtraBunnyType(id, visualType);
    }

    [ClientRpc]
    void RpcSetExtraBunnyType(int id, BGExtraUnits.ExtraUnitType visualType)
    {
        // Applied on the opponent's copy only; out-of-range ids and destroyed ghosts are skipped.
        if (isLocalPlayer || id < 0 || id >= bunnyRends.Length || !bunnyRends[id])
            return;
        bunnyRends[id].sprite = BGExtraUnits.GetSpriteVisualizerFor(visualType);
    }

    /// <summary>
    /// Every living pooled bunny (by its creation slot, which kills do not reorder) and every
    /// tracked extra unit.
    /// </summary>
    MoveOrders[] BuildMoveOrders(Bound1D levelBound)
    {
        moveOrdersBuffer.Clear();
        // A pooled bunny's array slot is its ghost index on the other side.
        Game.AI.Health[] bunnies = BunnyManager.staticBunniesArray;
        if (bunnies != null)
        {
            for (int i = 0; i < bunnies.Length; i++)
            {
                // Pool entries are reused, so an inactive entry counts as dead and is not sent,
                // which hides its ghost on the other side.
                if (bunnies[i] && bunnies[i].gameObject.activeSelf)
                    moveOrdersBuffer.Add(ToMoveOrders(i, bunnies[i].transform.position, levelBound));
            }
        }
        for (int i = 0; i < extraBunniesToTrack.Length; i++)
        {
            // Uses activeInHierarchy, so an extra unit under an inactive parent is also treated as
            // gone.
            if (extraBunniesToTrack[i] && extraBunniesToTrack[i].gameObject.activeInHierarchy)
                moveOrdersBuffer.Add(ToMoveOrders(extraBunnyIndexStart + i, extraBunniesToTrack[i].transform.position, levelBound));
        }
        // Returns a copy because the buffer is cleared and refilled on the next send.
        return moveOrdersBuffer.ToArray();
    }

    /// <summary>
    /// Packs a position into fixed-point form. Example: y = 8 gives InverseLerp(-8, 24, 8) = 0.5,
    /// times 255 is 127.5, which RoundToInt rounds to 128; FromMoveOrders turns 128 back into about
    /// 8.06. For x, a normalised 0.25 becomes 16384 out of 65535.
    /// </summary>
    public static MoveOrders ToMoveOrders(int index, Vector2 pos, Bound1D levelBound)
    {
        return new MoveOrders
        {
            index = (ushort)index,
            xNormPos = (ushort)Mathf.RoundToInt(levelBound.NormalizedPos(pos.x) * ushort.MaxValue),
            yNormPos = (byte)Mathf.RoundToInt(Mathf.InverseLerp(bunnyMinY, bunnyMaxY, pos.y) * byte.MaxValue)
        };
    }

    /// <summary>
    /// The reverse of ToMoveOrders against the receiver's bound: x spans levelBound.min to max and
    /// y spans bunnyMinY to bunnyMaxY. Results are quantised, so they come back close to the sent
    /// position but not exact.
    /// </summary>
    public static Vector2 FromMoveOrders(MoveOrders order, Bound1D levelBound)
    {
        return new Vector2(Mathf.Lerp(levelBound.min, levelBound.max, order.xNormPos / (float)ushort.MaxValue),
            Mathf.Lerp(bunnyMinY, bunnyMaxY, order.yNormPos / (float)byte.MaxValue));
    }

    [Command]
    void CmdMoveBunnies(MoveOrders[] orders)
    {
        // The server passes the array on unchanged.
        CallRpcMoveBunnies(orders);
    }

    [ClientRpc]
    void RpcMoveBunnies(MoveOrders[] orders)
    {
        // The owner's copy skips its own positions; the opponent's copy draws them.
        if (!isLocalPlayer)
            ApplyMoveOrders(orders);
    }

    /// <summary>
    /// Ghosts are placed only once BGPlayerVisualizer has parented them into its copy; positions
    /// there are relative to its anchor point, as in BGPlayerVisualizer.InLocalBGSpace.
    /// </summary>
    void ApplyMoveOrders(MoveOrders[] orders)
    {
        // Only slot 0 is checked. If it is missing or not yet under newGround, the whole update is
        // dropped, as it always is on the local copy, whose bunnyRends stays empty.
        if (bunnyRends.Length == 0 || !bunnyRends[0] || !BGPlayerVisualizer.newGround || bunnyRends[0].transform.parent != BGPlayerVisualizer.newGround.transform)
            return;

        // Every ghost is hidden first, so a bunny left out of this update, because it died or left
        // the list, disappears on the other side.
        for (int i = 0; i < bunnyRends.Length; i++)
            bunnyRends[i].enabled = false;

        for (int i = 0; i < orders.Length; i++)
        {
            // An index past the ghost array is skipped instead of throwing.
            if (orders[i].index >= bunnyRends.Length)
                continue;
            // Decoded against BGPlayerVisualizer's level bound and shifted by its anchor, so the
            // ghost sits at the same relative spot in the background copy.
            Vector2 pos = FromMoveOrders(orders[i], BGPlayerVisualizer.levelBound) - BGPlayerVisualizer.anchorPoint;
            SpriteRenderer rend = bunnyRends[orders[i].index];
            // z comes from the bunnies' default depth, not from the message.
            rend.transform.localPosition = new Vector3(pos.x, pos.y, BunnyManager.bunniesDefaultZPos);
            rend.enabled = true;
        }
    }

    // ----- round results -----

    /// <summary>
    /// Our game ended here: the server is told, and the first result it gets decides the round
    /// for both players.
    /// </summary>
    void OnLocalLevelEnd()
    {
        // Nothing is sent while a network result is ending the game, or outside multiplayer.
        if (!isLocalPlayer || endingFromNetwork || !MultiplayerManager.isActive)
            return;
        PlayerScript.GameEndReason endReason = PlayerScript.EndGameInformation.endReason;
        // Restarts and leaving end the game without a result.
        if (endReason == PlayerScript.GameEndReason.Restart || endReason == PlayerScript.GameEndReason.NoReason)
            return;
        // Only the sender's result is sent; the receiver flips it in ExecuteGameOver.
        bool lost = !PlayerScript.EndGameInformation.won;
        // The reason is the text the other player is shown.
        CallCmdGameOver(lost, lost ? "The enemy lost" : "The enemy won", endReason, NetworkingRoundSystem.bestOf);
    }

    [Command]
    void CmdGameOver(bool lost, string reason, PlayerScript.GameEndReason endReason, int bestOf)
    {
        // If both players end in the same round, only the first command to reach the server
        // counts; the later one is dropped with no reply.
        if (roundDecided)
            return;
        roundDecided = true;
        // bestOf travels with the result, so both sides set NetworkingRoundSystem.bestOf to the
        // sender's value.
        CallRpcGameOver(lost, reason, endReason, bestOf);
    }

    [ClientRpc]
    void RpcGameOver(bool lost, string reason, PlayerScript.GameEndReason endReason, int bestOf)
    {
        // Runs on every client for the player whose game ended.
        ExecuteGameOver(lost, reason, endReason, bestOf);
    }

    /// <summary>
    /// This player's round is over: lost is this player's result, so on the other player's object
    /// the local player gets the opposite and is shown reason. The point is counted, and a local
    /// game still running ends with that result.
    /// </summary>
    public void ExecuteGameOver(bool lost, string reason, PlayerScript.GameEndReason endReason, int bestOf)
    {
        // Example: the remote client loses and its player object sends lost = true. On the host
        // that object is not local, so localWon = lost = true and the host scores. On the client
        // it is local, so localWon = false and the other player scores.
        bool localWon = isLocalPlayer ? !lost : lost;

        NetworkingRoundSystem.bestOf = bestOf;
        // The previous scores are saved before the point is counted.
        NetworkingUI.thisPlayerPreviousScore = NetworkingUI.thisPlayerScore;
        NetworkingUI.otherPlayerPreviousScore = NetworkingUI.otherPlayerScore;
        if (localWon)
            NetworkingUI.thisPlayerScore++;
        else
            NetworkingUI.otherPlayerScore++;

        // A game still running is ended with the result; a finished one keeps its end screen and
        // only receives the result fields below.
        if (PlayerScript.inGame)
        {
            endingFromNetwork = true;
            // The local end reason comes from the result alone, a win as KilledAllBunnies and a
            // loss as TooManyBunnies; the sender's actual endReason is stored just after.
            PlayerScript.EndScreenGameOver(localWon ? PlayerScript.GameEndReason.KilledAllBunnies : PlayerScript.GameEndReason.TooManyBunnies);
            endingFromNetwork = false;
        }
        PlayerScript.EndGameInformation.won = localWon;
        PlayerScript.EndGameInformation.endReason = endReason;
        // Only on the opponent's object is the reason text, written for the opponent, shown
        // locally.
        if (!isLocalPlayer)
            PlayerScript.reasonOfEnd = reason;
    }

    /// <summary>
    /// Restarts the level on both players; newMatch also clears the crowns. The server reloads the
    /// level it is playing.
    /// </summary>
    public void Restart(bool newMatch)
    {
        CallCmdRestart(newMatch);
    }

    [Command]
    void CmdRestart(bool newMatch)
    {
        // The RPC ends both games with Restart before the host reloads the active scene through
        // NetworkingUI.localPlayer.
        CallRpcRestart(newMatch);
        if (NetworkingUI.localPlayer)
            NetworkingUI.localPlayer.LoadScene(SceneManager.GetActiveScene().name);
    }

    [ClientRpc]
    void RpcRestart(bool newMatch)
    {
        // Only a new match clears the scores; a plain restart keeps the round count.
        if (newMatch)
            NetworkingUI.ResetScores();
        PauseScript.Paused = false;
        // OnLocalLevelEnd ignores the Restart reason, so a restart never counts as a result.
        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
    }

    /// <summary>
    /// Tells the other player we leave on purpose, just before our side disconnects.
    /// </summary>
    public void LeavingMatchDisconnect()
    {
        CallCmdLeavingMatch();
    }

    [Command]
    void CmdLeavingMatch()
    {
        CallRpcLeavingMatch();
    }

    [ClientRpc]
    void RpcLeavingMatch()
    {
        // The leaving side's own copy ignores this; the remaining player gets the disconnect
        // reason.
        if (!isLocalPlayer)
            NetworkingMenu.reasonForDisconnect = "The enemy left the match";
    }

    // ----- what the UNet weaver generates -----

    static int kCmdCmdSetNameAndPortrait = -1990382264;
    /// <summary>
    /// As in NetworkingBGControl, each id ties a Call method's message to its registered Invoke
    /// handler; a command and its RPC have separate ids even for the same action.
    /// </summary>
    static int kCmdCmdRequestNameAndPortrait = -1005060613;
    static int kRpcRpcRequestNameAndPortrait = 750752870;
    static int kCmdCmdSetReadyStatus = 614300214;
    static int kCmdCmdSetLoadingReady = 285399846;
    static int kCmdCmdSpawnBunny = -338242354;
    static int kRpcRpcSpawnBunny = 1739879353;
    static int kCmdCmdSetExtraBunnyType = 839604559;
    static int kRpcRpcSetExtraBunnyType = 1760832516;
    static int kCmdCmdMoveBunnies = 943216112;
    static int kRpcRpcMoveBunnies = 940479589;
    static int kCmdCmdGameOver = 825639593;
    static int kRpcRpcGameOver = 859086932;
    static int kCmdCmdRestart = -1451185428;
    static int kRpcRpcRestart = 1320840161;
    static int kCmdCmdLeavingMatch = 401782196;
    static int kRpcRpcLeavingMatch = 316949983;

    static NetworkingPlayer()
    {
        // Registers every Invoke handler once, before any instance exists, so incoming messages
        // for this type can be dispatched by id.
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdSetNameAndPortrait, InvokeCmdCmdSetNameAndPortrait);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdRequestNameAndPortrait, InvokeCmdCmdRequestNameAndPortrait);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcRequestNameAndPortrait, InvokeRpcRpcRequestNameAndPortrait);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdSetReadyStatus, InvokeCmdCmdSetReadyStatus);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdSetLoadingReady, InvokeCmdCmdSetLoadingReady);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdSpawnBunny, InvokeCmdCmdSpawnBunny);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcSpawnBunny, InvokeRpcRpcSpawnBunny);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdSetExtraBunnyType, InvokeCmdCmdSetExtraBunnyType);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcSetExtraBunnyType, InvokeRpcRpcSetExtraBunnyType);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdMoveBunnies, InvokeCmdCmdMoveBunnies);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcMoveBunnies, InvokeRpcRpcMoveBunnies);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdGameOver, InvokeCmdCmdGameOver);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcGameOver, InvokeRpcRpcGameOver);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdRestart, InvokeCmdCmdRestart);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcRestart, InvokeRpcRpcRestart);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingPlayer), kCmdCmdLeavingMatch, InvokeCmdCmdLeavingMatch);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingPlayer), kRpcRpcLeavingMatch, InvokeRpcRpcLeavingMatch);
    }

    /// <summary>
    /// Server code changes a sync var through these setters: SetSyncVar stores the value under the
    /// given dirty bit so that OnSerialize sends it.
    /// </summary>
    public string NetworkplayerName
    {
        get { return playerName; }
        set { SetSyncVar(value, ref playerName, 1u); }
    }

    public int NetworkportraitIndex
    {
        get { return portraitIndex; }
        set { SetSyncVar(value, ref portraitIndex, 2u); }
    }

    public bool NetworkisNoob
    {
        get { return isNoob; }
        set { SetSyncVar(value, ref isNoob, 4u); }
    }

    public bool NetworksyncedReadyStatus
    {
        get { return syncedReadyStatus; }
        set { SetSyncVar(value, ref syncedReadyStatus, 8u); }
    }

    public bool NetworkloadingReady
    {
        get { return loadingReady; }
        set { SetSyncVar(value, ref loadingReady, 16u); }
    }

    /// <summary>
    /// Builds the header the receiver reads before the arguments: a zero short, the message type,
    /// the call's id and this object's netId.
    /// </summary>
    internal static NetworkWriter StartCall(NetworkBehaviour behaviour, short msgType, int hash)
    {
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(msgType);
        writer.WritePackedUInt32((uint)hash);
        // The netId lets the receiver find its copy of this object.
        writer.Write(behaviour.GetComponent<NetworkIdentity>().netId);
        return writer;
    }

    internal static bool CommandAllowed(string cmdName)
    {
        // Commands need an active client, so a server-only process logs an error and drops them.
        if (NetworkClient.active)
            return true;
        Debug.LogError("Command function " + cmdName + " called on server.");
        return false;
    }

    internal static bool RpcAllowed(string rpcName)
    {
        // RPCs can only go out while a server is active; on a client they are logged and dropped.
        if (NetworkServer.active)
            return true;
        Debug.LogError("RPC Function " + rpcName + " called on client.");
        return false;
    }

    internal static bool InvokeCommandAllowed(string cmdName)
    {
        // Incoming commands are handled only where a server is active; incoming RPCs, below, only
        // where a client is.
        if (NetworkServer.active)
            return true;
        Debug.LogError("Command " + cmdName + " called on client.");
        return false;
    }

    internal static bool InvokeRpcAllowed(string rpcName)
    {
        if (NetworkClient.active)
            return true;
        Debug.LogError("RPC " + rpcName + " called on server.");
        return false;
    }

    public void CallCmdSetNameAndPortrait(string name, int portrait, bool noob)
    {
        if (!CommandAllowed("CmdSetNameAndPortrait"))
            return;
        // As in every Call method here, the host runs the command body in place, and only a remote
        // client serialises the arguments after StartCall's header.
        if (isServer)
        {
            CmdSetNameAndPortrait(name, portrait, noob);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdSetNameAndPortrait);
        // The string first, then the packed portrait, then the bool;
        // InvokeCmdCmdSetNameAndPortrait reads them in that order.
        writer.Write(name);
        writer.WritePackedUInt32((uint)portrait);
        writer.Write(noob);
        SendCommandInternal(writer, 0, "CmdSetNameAndPortrait");
    }

    protected static void InvokeCmdCmdSetNameAndPortrait(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdSetNameAndPortrait"))
            return;
        ((NetworkingPlayer)obj).CmdSetNameAndPortrait(reader.ReadString(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallCmdRequestNameAndPortrait()
    {
        if (!CommandAllowed("CmdRequestNameAndPortrait"))
            return;
        if (isServer)
        {
            CmdRequestNameAndPortrait();
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdRequestNameAndPortrait);
        // No arguments, so the header alone identifies the request.
        SendCommandInternal(writer, 0, "CmdRequestNameAndPortrait");
    }

    protected static void InvokeCmdCmdRequestNameAndPortrait(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdRequestNameAndPortrait"))
            return;
        ((NetworkingPlayer)obj).CmdRequestNameAndPortrait();
    }

    public void CallRpcRequestNameAndPortrait()
    {
        if (!RpcAllowed("RpcRequestNameAndPortrait"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcRequestNameAndPortrait);
        SendRPCInternal(writer, 0, "RpcRequestNameAndPortrait");
    }

    protected static void InvokeRpcRpcRequestNameAndPortrait(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcRequestNameAndPortrait"))
            return;
        ((NetworkingPlayer)obj).RpcRequestNameAndPortrait();
    }

    public void CallCmdSetReadyStatus(bool ready)
    {
        if (!CommandAllowed("CmdSetReadyStatus"))
            return;
        if (isServer)
        {
            CmdSetReadyStatus(ready);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdSetReadyStatus);
        writer.Write(ready);
        SendCommandInternal(writer, 0, "CmdSetReadyStatus");
    }

    protected static void InvokeCmdCmdSetReadyStatus(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdSetReadyStatus"))
            return;
        ((NetworkingPlayer)obj).CmdSetReadyStatus(reader.ReadBoolean());
    }

    public void CallCmdSetLoadingReady(bool ready)
    {
        if (!CommandAllowed("CmdSetLoadingReady"))
            return;
        if (isServer)
        {
            CmdSetLoadingReady(ready);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdSetLoadingReady);
        writer.Write(ready);
        SendCommandInternal(writer, 0, "CmdSetLoadingReady");
    }

    protected static void InvokeCmdCmdSetLoadingReady(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdSetLoadingReady"))
            return;
        ((NetworkingPlayer)obj).CmdSetLoadingReady(reader.ReadBoolean());
    }

    public void CallCmdSpawnBunny(Vector2 pos, Vector2 velocity, bool extraUnit, BGExtraUnits.ExtraUnitType visualType)
    {
        if (!CommandAllowed("CmdSpawnBunny"))
            return;
        if (isServer)
        {
            CmdSpawnBunny(pos, velocity, extraUnit, visualType);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdSpawnBunny);
        writer.Write(pos);
        writer.Write(velocity);
        writer.Write(extraUnit);
        // The unit type goes out as one byte, so its values must fit in 0 to 255; the read side
        // casts the byte back to the enum.
        writer.Write((byte)visualType);
        SendCommandInternal(writer, 0, "CmdSpawnBunny");
    }

    protected static void InvokeCmdCmdSpawnBunny(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdSpawnBunny"))
            return;
        ((NetworkingPlayer)obj).CmdSpawnBunny(reader.ReadVector2(), reader.ReadVector2(), reader.ReadBoolean(), (BGExtraUnits.ExtraUnitType)reader.ReadByte());
    }

    public void CallRpcSpawnBunny(Vector2 pos, Vector2 velocity, bool extraUnit, BGExtraUnits.ExtraUnitType visualType)
    {
        if (!RpcAllowed("RpcSpawnBunny"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcSpawnBunny);
        writer.Write(pos);
        writer.Write(velocity);
        writer.Write(extraUnit);
        writer.Write((byte)visualType);
        SendRPCInternal(writer, 0, "RpcSpawnBunny");
    }

    protected static void InvokeRpcRpcSpawnBunny(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcSpawnBunny"))
            return;
        ((NetworkingPlayer)obj).RpcSpawnBunny(reader.ReadVector2(), reader.ReadVector2(), reader.ReadBoolean(), (BGExtraUnits.ExtraUnitType)reader.ReadByte());
    }

    public void CallCmdSetExtraBunnyType(int id, BGExtraUnits.ExtraUnitType visualType)
    {
        if (!CommandAllowed("CmdSetExtraBunnyType"))
            return;
        if (isServer)
        {
            CmdSetExtraBunnyType(id, visualType);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdSetExtraBunnyType);
        writer.WritePackedUInt32((uint)id);
        writer.Write((byte)visualType);
        SendCommandInternal(writer, 0, "CmdSetExtraBunnyType");
    }

    protected static void InvokeCmdCmdSetExtraBunnyType(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdSetExtraBunnyType"))
            return;
        ((NetworkingPlayer)obj).CmdSetExtraBunnyType((int)reader.ReadPackedUInt32(), (BGExtraUnits.ExtraUnitType)reader.ReadByte());
    }

    public void CallRpcSetExtraBunnyType(int id, BGExtraUnits.ExtraUnitType visualType)
    {
        if (!RpcAllowed("RpcSetExtraBunnyType"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcSetExtraBunnyType);
        writer.WritePackedUInt32((uint)id);
        writer.Write((byte)visualType);
        SendRPCInternal(writer, 0, "RpcSetExtraBunnyType");
    }

    protected static void InvokeRpcRpcSetExtraBunnyType(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcSetExtraBunnyType"))
            return;
        ((NetworkingPlayer)obj).RpcSetExtraBunnyType((int)reader.ReadPackedUInt32(), (BGExtraUnits.ExtraUnitType)reader.ReadByte());
    }

    public void CallCmdMoveBunnies(MoveOrders[] orders)
    {
        if (!CommandAllowed("CmdMoveBunnies"))
            return;
        if (isServer)
        {
            CmdMoveBunnies(orders);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdMoveBunnies);
        // The array uses the shared MoveOrders serialiser, and the Invoke side reads it with the
        // matching reader.
        Unity.GeneratedNetworkCode._WriteArrayMoveOrders_None(writer, orders);
        SendCommandInternal(writer, 0, "CmdMoveBunnies");
    }

    protected static void InvokeCmdCmdMoveBunnies(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdMoveBunnies"))
            return;
        ((NetworkingPlayer)obj).CmdMoveBunnies(Unity.GeneratedNetworkCode._ReadArrayMoveOrders_None(reader));
    }

    public void CallRpcMoveBunnies(MoveOrders[] orders)
    {
        if (!RpcAllowed("RpcMoveBunnies"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcMoveBunnies);
        Unity.GeneratedNetworkCode._WriteArrayMoveOrders_None(writer, orders);
        SendRPCInternal(writer, 0, "RpcMoveBunnies");
    }

    protected static void InvokeRpcRpcMoveBunnies(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcMoveBunnies"))
            return;
        ((NetworkingPlayer)obj).RpcMoveBunnies(Unity.GeneratedNetworkCode._ReadArrayMoveOrders_None(reader));
    }

    public void CallCmdGameOver(bool lost, string reason, PlayerScript.GameEndReason endReason, int bestOf)
    {
        if (!CommandAllowed("CmdGameOver"))
            return;
        if (isServer)
        {
            CmdGameOver(lost, reason, endReason, bestOf);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdGameOver);
        writer.Write(lost);
        writer.Write(reason);
        // The end reason is written as the packed uint of its enum value and cast back on read.
        writer.WritePackedUInt32((uint)endReason);
        writer.WritePackedUInt32((uint)bestOf);
        SendCommandInternal(writer, 0, "CmdGameOver");
    }

    protected static void InvokeCmdCmdGameOver(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdGameOver"))
            return;
        ((NetworkingPlayer)obj).CmdGameOver(reader.ReadBoolean(), reader.ReadString(), (PlayerScript.GameEndReason)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    public void CallRpcGameOver(bool lost, string reason, PlayerScript.GameEndReason endReason, int bestOf)
    {
        if (!RpcAllowed("RpcGameOver"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcGameOver);
        writer.Write(lost);
        writer.Write(reason);
        writer.WritePackedUInt32((uint)endReason);
        writer.WritePackedUInt32((uint)bestOf);
        SendRPCInternal(writer, 0, "RpcGameOver");
    }

    protected static void InvokeRpcRpcGameOver(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcGameOver"))
            return;
        ((NetworkingPlayer)obj).RpcGameOver(reader.ReadBoolean(), reader.ReadString(), (PlayerScript.GameEndReason)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    public void CallCmdRestart(bool newMatch)
    {
        if (!CommandAllowed("CmdRestart"))
            return;
        if (isServer)
        {
            CmdRestart(newMatch);
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdRestart);
        writer.Write(newMatch);
        SendCommandInternal(writer, 0, "CmdRestart");
    }

    protected static void InvokeCmdCmdRestart(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdRestart"))
            return;
        ((NetworkingPlayer)obj).CmdRestart(reader.ReadBoolean());
    }

    public void CallRpcRestart(bool newMatch)
    {
        if (!RpcAllowed("RpcRestart"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcRestart);
        writer.Write(newMatch);
        SendRPCInternal(writer, 0, "RpcRestart");
    }

    protected static void InvokeRpcRpcRestart(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcRestart"))
            return;
        ((NetworkingPlayer)obj).RpcRestart(reader.ReadBoolean());
    }

    public void CallCmdLeavingMatch()
    {
        if (!CommandAllowed("CmdLeavingMatch"))
            return;
        if (isServer)
        {
            CmdLeavingMatch();
            return;
        }
        NetworkWriter writer = StartCall(this, MsgType.Command, kCmdCmdLeavingMatch);
        SendCommandInternal(writer, 0, "CmdLeavingMatch");
    }

    protected static void InvokeCmdCmdLeavingMatch(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeCommandAllowed("CmdLeavingMatch"))
            return;
        ((NetworkingPlayer)obj).CmdLeavingMatch();
    }

    public void CallRpcLeavingMatch()
    {
        if (!RpcAllowed("RpcLeavingMatch"))
            return;
        NetworkWriter writer = StartCall(this, MsgType.Rpc, kRpcRpcLeavingMatch);
        SendRPCInternal(writer, 0, "RpcLeavingMatch");
    }

    protected static void InvokeRpcRpcLeavingMatch(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!InvokeRpcAllowed("RpcLeavingMatch"))
            return;
        ((NetworkingPlayer)obj).RpcLeavingMatch();
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // The first snapshot sends every sync var in declaration order, matching OnDeserialize's
        // initialState branch.
        if (forceAll)
        {
            writer.Write(playerName);
            writer.WritePackedUInt32((uint)portraitIndex);
            writer.Write(isNoob);
            writer.Write(syncedReadyStatus);
            writer.Write(loadingReady);
            return true;
        }
        // For updates, the dirty mask is written once, before the first changed value, and then
        // each changed value follows in bit order. Example: after ready and loading changes the
        // mask is 8 | 16 = 24, followed by syncedReadyStatus and loadingReady.
        bool wroteSyncVar = false;
        if ((syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteSyncVar)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteSyncVar = true;
            }
            writer.Write(playerName);
        }
        if ((syncVarDirtyBits & 2u) != 0u)
        {
            if (!wroteSyncVar)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteSyncVar = true;
            }
            writer.WritePackedUInt32((uint)portraitIndex);
        }
        if ((syncVarDirtyBits & 4u) != 0u)
        {
            if (!wroteSyncVar)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteSyncVar = true;
            }
            writer.Write(isNoob);
        }
        if ((syncVarDirtyBits & 8u) != 0u)
        {
            if (!wroteSyncVar)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteSyncVar = true;
            }
            writer.Write(syncedReadyStatus);
        }
        if ((syncVarDirtyBits & 16u) != 0u)
        {
            if (!wroteSyncVar)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                wroteSyncVar = true;
            }
            writer.Write(loadingReady);
        }
        // With nothing dirty the mask, 0, is still written so the reader always finds one, and
        // false reports that nothing changed.
        if (!wroteSyncVar)
            writer.WritePackedUInt32(syncVarDirtyBits);
        return wroteSyncVar;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            // Reads all five values in the same order as the forceAll branch of OnSerialize.
            playerName = reader.ReadString();
            portraitIndex = (int)reader.ReadPackedUInt32();
            isNoob = reader.ReadBoolean();
            syncedReadyStatus = reader.ReadBoolean();
            loadingReady = reader.ReadBoolean();
            return;
        }
        // Reads the mask, then only the values whose bits are set, in the bit order OnSerialize
        // used. Fields are assigned directly, not through the Network setters.
        int dirty = (int)reader.ReadPackedUInt32();
        if ((dirty & 1) != 0)
            playerName = reader.ReadString();
        if ((dirty & 2) != 0)
            portraitIndex = (int)reader.ReadPackedUInt32();
        if ((dirty & 4) != 0)
            isNoob = reader.ReadBoolean();
        if ((dirty & 8) != 0)
            syncedReadyStatus = reader.ReadBoolean();
        if ((dirty & 16) != 0)
            loadingReady = reader.ReadBoolean();
    }
}
