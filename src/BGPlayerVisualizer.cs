/*
 * Builds a scaled, recolored, non-interactive copy of the current level behind the play area, into
 * which the other player's bunny renderers are moved during multiplayer. Intialize hooks
 * SpawnBGPlayer to the next scene start, and SpawnBGPlayer calls GetBackgroundPlayerVisual only
 * when no instance exists yet and a GroundSpriteCreator instance is present. Awake registers the
 * singleton, clears post-create listeners and copies the materials. A coroutine then waits several
 * frames and calls CreateEffect, which clones ground, cliffs, buildings, bridges and copyable
 * objects under a child named NewGround. The static newGround and anchorPoint link world positions
 * to that copy through InLocalBGSpace and ToLocalBGSpace, which only map once CreateEffect has set
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using Game.AI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class BGPlayerVisualizer : MonoBehaviour {
    [System.Serializable]
    public class ColorStuff {
        public Material meshMaterial;
        public Material spriteMaterial;
        public Material spriteSingleShadeMaterial;
        public Color layerColor;
        public Color bunnyColor;

        /// <summary>
        /// Compares shaders, not material instances, so any renderer whose material shares a shader
        /// with one of the three copies counts as already recolored and is skipped by CreateEffect.
        /// </summary>
        public bool MatAlreadySet(Material mat) {
            return meshMaterial.shader == mat.shader || spriteMaterial.shader == mat.shader || spriteSingleShadeMaterial.shader == mat.shader;
        }
    }

    /// <summary>
    /// Used as newGround's final localScale, and 1 - scale (0.4) is passed to
    /// Paralax.ZPosAtParalaxMulti to choose the copy's depth.
    /// </summary>
    public const float scale = 0.6f;
    /// <summary>
    /// Static defaults; CreateEffect overwrites them from colorStuff only when that color's alpha
    /// is above 0.1, so a transparent inspector color keeps the previous value.
    /// </summary>
    public static Color layerColor = new Color(0.4627451f, 0.5921569f, 0.68235296f, 1);
    public static Color bunnyColor = new Color(0.25882354f, 0.48235294f, 0.5294118f, 1);
    public ColorStuff colorStuff;
    /// <summary>
    /// BGXOffset shifts this object from the level's center x; BGYOffset raises the copy, e.g.
    /// groundYPosition 2 gives BGPlayerGroundYPos 5.5.
    /// </summary>
    public float BGXOffset = 10;
    public float BGYOffset = 3.5f;
    public bool multiplayerRequired = true;
    private float BGPlayerGroundYPos;
    public static BGPlayerVisualizer instance;
    /// <summary>
    /// World point (level center x, real ground y) that maps onto newGround's origin in
    /// InLocalBGSpace.
    /// </summary>
    public static Vector2 anchorPoint;
    public static GameObject newGround;
    public static float zPos;
    /// <summary>
    /// Filled by CreateEffect; bgBridges follows Bridge.orderedBridges order and bgKingShakes uses
    /// the same indices as EatableObjectives.orderedInstances.
    /// </summary>
    public static BridgeAnimateMovement[] bgBridges;
    public static KingShake[] bgKingShakes;

    public static UnityEvent onPostCreateEffect;

    /// <summary>
    /// The event is created lazily here, but Awake removes every listener, so only listeners added
    /// after the new instance's Awake reach the Invoke at the end of CreateEffect.
    /// </summary>
    public static void AddOnPostCreateEffect(UnityAction action) {
        if (onPostCreateEffect == null) {
            onPostCreateEffect = new UnityEvent();
        }
        onPostCreateEffect.AddListener(action);
    }

    /// <summary>
    /// Does nothing when no listener was ever added.
    /// </summary>
    public static void RemoveOnPostCreateEffect(UnityAction action) {
        if (onPostCreateEffect == null) {
            return;
        }
        onPostCreateEffect.RemoveListener(action);
    }

    /// <summary>
    /// Registers SpawnBGPlayer with LevelLoader to run at the next scene start.
    /// </summary>
    public static void Intialize() {
        LevelLoader.AddOnNextSceneStart(SpawnBGPlayer);
    }

    public static void SpawnBGPlayer() {
        if (instance == null && GroundSpriteCreator.instance) {
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBackgroundPlayerVisual();
        }
    }

    void Awake() {
        gameObject.tag = "IL";

        // Drops listeners left over from an earlier instance before this one takes over.
        if (onPostCreateEffect != null) {
            onPostCreateEffect.RemoveAllListeners();
        }

        instance = this;

        // An empty array rather than null, so readers of bgBridges before CreateEffect see zero
        // bridges.
        bgBridges = new BridgeAnimateMovement[0];

        // Height of the copy's ground: the real ground raised by BGYOffset.
        BGPlayerGroundYPos = GroundSpriteCreator.groundYPosition + BGYOffset;

        // Each material is replaced by a new one built from it, so tinting never touches the
        // shared assets, and MatAlreadySet compares against these copies.
        colorStuff.meshMaterial = new Material(colorStuff.meshMaterial);
        colorStuff.spriteMaterial = new Material(colorStuff.spriteMaterial);
        colorStuff.spriteSingleShadeMaterial = new Material(colorStuff.spriteSingleShadeMaterial);

        // Sends the game back to the login screen when that screen was visited but multiplayer is
        // not active; the rest of Awake still runs.
        if (NetworkingMenu.beenToLoginScreen && !MultiplayerManager.isActive) {
            LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
        }
    }

    /// <summary>
    /// Maps a world position onto the copy: subtracts anchorPoint, treats the result as a point
    /// local to newGround, converts it to world space and forces newGround's z. Example with
    /// anchorPoint (0,2), newGround at (0,5.5) and scale 0.6: pos (3,2) becomes local (3,0) and
    /// then world (1.8,5.5). Without an instance or newGround the input comes back with z 0.
    /// </summary>
    public static Vector3 InLocalBGSpace(Vector2 pos) {
        if (instance && newGround) {
            Vector3 returnPos;
            returnPos = newGround.transform.TransformPoint(pos - anchorPoint);
            returnPos.z = newGround.transform.position.z;
            return returnPos;
        }
        return pos;
    }

    /// <summary>
    /// Undoes InLocalBGSpace in x and y: converts a world point into newGround's local space and
    /// adds anchorPoint back; z is again set to newGround's world z.
    /// </summary>
    public static Vector3 ToLocalBGSpace(Vector2 pos) {
        if (instance && newGround) {
            Vector3 returnPos;
            returnPos = newGround.transform.InverseTransformPoint(pos) + (Vector3)anchorPoint;
            returnPos.z = newGround.transform.position.z;
            return returnPos;
        }
        return pos;
    }

    //worldpos -> BG pos -> localBGSpace
    public static Vector3 FromWorldToBGLocalSpace(Vector2 pos) {
        // With no rotation on newGround, the x and y of the result equal pos minus anchorPoint,
        // because the point is mapped onto the copy and then brought back into newGround's local
        // space.
        if (instance && newGround) {
            return newGround.transform.InverseTransformPoint(InLocalBGSpace(pos));
        }
        return pos;
    }

    /// <summary>
    /// Adds only the real ground height, not BGYOffset.
    /// </summary>
    public static float YInBG(float yPos) {
        return yPos + GroundSpriteCreator.groundYPosition;
    }

    void Start() {
        StartCoroutine(LateStart());
    }

    /// <summary>
    /// CreateEffect reads the static instance lists of many other types, so it runs only after
    /// these five frame-end waits.
    /// </summary>
    IEnumerator LateStart() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Registered before building, so OnPreLevelLoad can return the bunny renderers before the
        // next level loads.
        LevelLoader.AddPreLevelChange(OnPreLevelLoad);
        CreateEffect();

        // Two more frame ends pass before the flasher is added for players flagged by
        // MultiplayerPlayerIsNoob.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (GameSave.MultiplayerPlayerIsNoob()) {
            gameObject.AddComponent<BGPlayerFlasher>();
        }
    }

    [HideInInspector]
    public static Bound1D levelBound;

    /// <summary>
    /// Set by CreateEffect to every SpriteRenderer under this object after cloning.
    /// </summary>
    [HideInInspector]
    public SpriteRenderer[] spriteRends;
    [HideInInspector]
    public List<Material> meshMaterials = new List<Material>();

    void CreateEffect() {
        if (colorStuff.layerColor.a > 0.1f) {
            layerColor = colorStuff.layerColor;
        }
        if (colorStuff.bunnyColor.a > 0.1) {
            bunnyColor = colorStuff.bunnyColor;
        }

        newGround = new GameObject("NewGround");
        // When multiplayer is required but the camera or an active multiplayer session is missing,
        // this object is destroyed at once and nothing is built.
        if (multiplayerRequired) {
            if (!CameraScript.instance || !MultiplayerManager.isActive) {
                DestroyImmediate(gameObject);
                return;
            }
        }

        levelBound = CameraScript.levelBound;

        //Set instance to the center of the map in the x axis
        transform.SetX(levelBound.center + BGXOffset);

        newGround.transform.SetParent(transform);
        // Depth from the parallax helper at multiplier 0.4, so the copy sits at the depth that
        // multiplier gives.
        zPos = Paralax.ZPosAtParalaxMulti(1 - scale);

        // newGround's origin sits at the level center on the raised ground, while anchorPoint is
        // the same x on the real ground; InLocalBGSpace therefore maps the real ground line onto
        // newGround's origin line.
        newGround.transform.position = new Vector3(levelBound.center, BGPlayerGroundYPos, zPos);
        anchorPoint = new Vector2(levelBound.center, GroundSpriteCreator.groundYPosition);

        NetworkingBGControl.networkShips = null;
        NetworkingBGControl.networkElevators = null;

        for (int i = 0; i < GroundSpriteCreator.instance.groundPieces.Length; i++) {
            GameObject piece = GroundSpriteCreator.instance.groundPieces[i].gameObject;
            // Cloned with world position kept, then raised by BGYOffset to line up with
            // newGround's raised origin; the collider is removed so the copy cannot be hit.
            GameObject newPiece = Instantiate(piece, newGround.transform, true);
            Destroy(newPiece.GetComponent<Collider2D>());
            newPiece.transform.SetLocalZ(0);
            newPiece.transform.position += new Vector3(0, BGYOffset);
        }

        if (CliffVisuals.instances != null) {
            // Both cliff sides are cloned the same way, removing every Collider2D on each rather
            // than only the first.
            for (int i = 0; i < CliffVisuals.instances.Count; i++) {
                GameObject left = CliffVisuals.instances[i].usedLeftCliff;
                GameObject right = CliffVisuals.instances[i].usedRightCliff;
                GameObject newLeft = Instantiate(left, newGround.transform, true);
                GameObject newRight = Instantiate(right, newGround.transform, true);
                Collider2D[] newColLeft = newLeft.GetComponents<Collider2D>();
                for (int j = 0; j < newColLeft.Length; j++) {
                    Destroy(newColLeft[j]);
                }
                newLeft.transform.SetLocalZ(0);
                newLeft.transform.position += new Vector3(0, BGYOffset);

                Collider2D[] newCols = newRight.GetComponents<Collider2D>();
                for (int j = 0; j < newCols.Length; j++) {
                    Destroy(newCols[j]);
                }
                newRight.transform.SetLocalZ(0);
                newRight.transform.position += new Vector3(0, BGYOffset);
            }
        }

        if (FoodPit.instance != null) {
            // The networking food pit prefab is placed at the mapped position of the real pit with
            // a z offset of -2, then every sprite gets the single-shade material tinted with
            // layerColor boosted by 2.
            GameObject foodPit = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFoodPitNetworking();
            foodPit.transform.SetParent(newGround.transform, false);
            foodPit.transform.position = InLocalBGSpace(FoodPit.instance.transform.position) + new Vector3(0, 0, -2f);
            SpriteRenderer[] rends = foodPit.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < rends.Length; i++) {
                rends[i].sharedMaterial = colorStuff.spriteSingleShadeMaterial;
                rends[i].color = layerColor.BoostColor(2);
            }
        }

        if (Game.AI.Farm.instances != null) {
            for (int i = Game.AI.Farm.instances.Count - 1; i >= 0; i--) {
                // Position comes from the original farm; SetParent with false keeps local values,
                // and the world position is then overwritten by the mapped point. KillFarm runs on
                // the clone's Farm only.
                GameObject newO = Instantiate(Game.AI.Farm.instances[i].farmParent);
                Game.AI.Farm instances = newO.GetComponentInChildren<Game.AI.Farm>();
                Vector3 pos = Game.AI.Farm.instances[i].farmParent.transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 2f);
                instances.KillFarm();
            }
        }

        if (EscortArea.instance != null) {
            EscortArea newArea = Instantiate(EscortArea.instance.gameObject).GetComponent<EscortArea>();
            Vector3 pos = EscortArea.instance.transform.position;
            newArea.transform.SetParent(newGround.transform, false);
            newArea.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 0.2f);
            // DestroyImmediate removes only the EscortArea component, leaving the cloned visuals
            // in place.
            DestroyImmediate(newArea);
        }

        if (Bridge.orderedBridges != null) {
            List<BridgeAnimateMovement> newList = new List<BridgeAnimateMovement>();
            for (int i = 0; i < Bridge.orderedBridges.Count; i++) {
                // The manager is looked up on the original bridge because the clone is not under a
                // BridgeManager; closeTime becomes 1 / speed, e.g. speed 2 gives 0.5.
                Bridge newO = Instantiate(Bridge.orderedBridges[i].gameObject).GetComponent<Bridge>();
                BridgeManager manager = Bridge.orderedBridges[i].GetComponentInParent<BridgeManager>();
                BridgeAnimateMovement newMove = newO.gameObject.AddComponent<BridgeAnimateMovement>();
                if (manager) {
                    newMove.closeTime = 1f / manager.speed;
                }
                newList.Add(newMove);
                Vector3 pos = Bridge.orderedBridges[i].transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 0.2f);
                newO.KillBridge();
            }
            // Order matches Bridge.orderedBridges, so bgBridges[i] animates the copy of bridge i.
            bgBridges = newList.ToArray();
        } else {
            bgBridges = new BridgeAnimateMovement[0];
        }

        if (SoldierHigher.instances != null) {
            for (int i = SoldierHigher.instances.Count - 1; i >= 0; i--) {
                GameObject newO = Instantiate(SoldierHigher.instances[i].Parent());
                SoldierHigher instances = newO.GetComponentInChildren<SoldierHigher>();
                // Instantiate without a parent keeps the original's world position, so reading it
                // from the clone gives the same point as reading the source.
                Vector3 pos = newO.transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 2f);
                instances.KillBarack();
            }
        }

        if (ArrowHigher.instances != null) {
            for (int i = ArrowHigher.instances.Count - 1; i >= 0; i--) {
                GameObject newO = Instantiate(ArrowHigher.instances[i].Parent());
                ArrowHigher instances = newO.GetComponentInChildren<ArrowHigher>();
                Vector3 pos = newO.transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 2f);
                instances.KillBarack();
            }
        }

        if (CarrotHigher.instances != null) {
            for (int i = CarrotHigher.instances.Count - 1; i >= 0; i--) {
                GameObject newO = Instantiate(CarrotHigher.instances[i].Parent());
                CarrotHigher instances = newO.GetComponentInChildren<CarrotHigher>();
                Vector3 pos = newO.transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 2f);
                instances.KillBarack();
            }
        }


        if (MultiplayerCopyable.instances != null) {
            for (int i = 0; i < MultiplayerCopyable.instances.Count; i++) {
                // All copyables are told before any copy is made, so each can prepare before
                // GetVisualCopy runs.
                MultiplayerCopyable.instances[i].OnPreNewBGConstruction();
            }

            for (int i = 0; i < MultiplayerCopyable.instances.Count; i++) {
                if (MultiplayerCopyable.instances[i]) {
                    if (MultiplayerCopyable.instances[i].ShouldBeCopied()) {
                        GameObject newO = MultiplayerCopyable.instances[i].GetVisualCopy();
                        // The copy is recorded on its source so the next pass can find it as a
                        // parent.
                        MultiplayerCopyable.instances[i].lastVisualCopyMade = newO;
                        Vector3 pos = newO.transform.position;
                        newO.transform.SetParent(newGround.transform, false);
                        newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 2f);
                    }
                }
            }

            // Reparenting runs only after every copy exists, so a parent later in the list is
            // still found; SetParent keeps world position, leaving the placed location unchanged.
            for (int i = 0; i < MultiplayerCopyable.instances.Count; i++) {
                MultiplayerCopyable par = MultiplayerCopyable.instances[i].CopyableParent();
                if (par) {
                    if (par.lastVisualCopyMade != null) {
                        if (MultiplayerCopyable.instances[i].lastVisualCopyMade != null) {
                            MultiplayerCopyable.instances[i].lastVisualCopyMade.transform.SetParent(par.VisualCopyParent());
                        }
                    }
                }
            }
        }

        if (EatableObjectives.orderedInstances != null) {
            bgKingShakes = new KingShake[EatableObjectives.orderedInstances.Count];
            for (int i = EatableObjectives.orderedInstances.Count - 1; i >= 0; i--) {
                // The copyable parent is read from the original object, and the clone is moved
                // under that parent's visual copy when there is one, keeping its placed world
                // position.
                MultiplayerCopyable copyPar = EatableObjectives.orderedInstances[i].GetComponentInParent<MultiplayerCopyable>();
                EatableObjectives newO = Instantiate(EatableObjectives.orderedInstances[i].gameObject).GetComponent<EatableObjectives>();
                newO.KillWindmillEnable();
                Vector3 pos = EatableObjectives.orderedInstances[i].transform.position;
                newO.transform.SetParent(newGround.transform, false);
                newO.transform.position = InLocalBGSpace(pos) + new Vector3(0, 0, 0.2f);

                if (copyPar && copyPar.VisualCopyParent()) {
                    newO.transform.SetParent(copyPar.VisualCopyParent());
                }

                bgKingShakes[i] = newO.kingShake;
            }

        } else {
            bgKingShakes = new KingShake[0];
        }

        // These sweeps cover everything cloned so far; the bunny renderers are moved in later, so
        // they escape collider removal and recoloring but still get the layer change below.
        Collider2D[] cols = GetComponentsInChildren<Collider2D>();
        spriteRends = GetComponentsInChildren<SpriteRenderer>();
        MeshRenderer[] meshRends = GetComponentsInChildren<MeshRenderer>();
        CliffVisuals[] cliffVisuals = GetComponentsInChildren<CliffVisuals>();

        BirdStandingArea[] birdStandingAreas = GetComponentsInChildren<BirdStandingArea>();
        SpriteDayColoring[] dayNightVals = GetComponentsInChildren<SpriteDayColoring>();

        UnitMovement[] unitMoves = GetComponentsInChildren<UnitMovement>();
        LineParentConnector[] lineConnects = GetComponentsInChildren<LineParentConnector>();

        FarmerAI[] farmerAIs = GetComponentsInChildren<FarmerAI>();

        var buttons = GetComponentsInChildren<ElectricButtonControl>();
        var buttons2 = GetComponentsInChildren<Button>();
        // Destroy is deferred to the end of the frame, so renderers on these removed objects are
        // still in the arrays gathered above and get recolored.
        for (int i = 0; i < buttons2.Length; i++) {
            Destroy(buttons2[i].gameObject);
        }

        for (int i = 0; i < buttons.Length; i++) {
            Destroy(buttons[i].gameObject);
        }

        for (int i = 0; i < farmerAIs.Length; i++) {
            Destroy(farmerAIs[i].gameObject);
        }

        for (int i = 0; i < cols.Length; i++) {
            Destroy(cols[i]);
        }

        for (int i = 0; i < spriteRends.Length; i++) {
            // Sprites not already on one of the three shaders share the single sprite material
            // copy and take layerColor as their tint.
            if (!colorStuff.MatAlreadySet(spriteRends[i].sharedMaterial)) {
                spriteRends[i].sharedMaterial = colorStuff.spriteMaterial;
                spriteRends[i].color = layerColor;
            }
        }

        for (int i = 0; i < meshRends.Length; i++) {
            if (!colorStuff.MatAlreadySet(meshRends[i].sharedMaterial)) {
                var tex = meshRends[i].sharedMaterial.mainTexture;
                // Each mesh gets its own material built from the mesh material copy, keeping its
                // original texture, so every entry in meshMaterials is distinct.
                meshRends[i].sharedMaterial = new Material(colorStuff.meshMaterial);
                meshRends[i].sharedMaterial.color = layerColor;
                meshRends[i].sharedMaterial.mainTexture = tex;
                meshMaterials.Add(meshRends[i].sharedMaterial);
            }
        }

        for (int i = 0; i < cliffVisuals.Length; i++) {
            // Turns off the back texture on every cliff visual under this object.
            cliffVisuals[i].enableBackTexture = false;
        }

        for (int i = 0; i < birdStandingAreas.Length; i++) {
            Destroy(birdStandingAreas[i]);
        }

        for (int i = 0; i < dayNightVals.Length; i++) {
            Destroy(dayNightVals[i]);
        }

        for (int i = 0; i < unitMoves.Length; i++) {
            Destroy(unitMoves[i]);
        }

        for (int i = 0; i < lineConnects.Length; i++) {
            Destroy(lineConnects[i]);
        }

        CenteredParalax combie = newGround.AddComponent<CenteredParalax>();
        combie.centerAtParent = true;

        // Scaling comes after every clone is placed at full-size offsets, so the whole copy
        // shrinks about newGround's origin together.
        newGround.transform.localScale = Vector3.one * scale;

        if (MultiplayerManager.isActive) {
            for (int i = 0; i < NetworkingPlayer.otherPlayer.bunnyRends.Length; i++) {
                // Bunny renderers move under newGround with localScale one, so they take on the
                // copy's 0.6 scale.
                NetworkingPlayer.otherPlayer.bunnyRends[i].transform.SetParent(newGround.transform, false);
                NetworkingPlayer.otherPlayer.bunnyRends[i].transform.localScale = Vector3.one;
            }

            // The bunny color is stored on the other player, then applied to its ghost bunnies and
            // to the power-up button hues.
            NetworkingPlayer.otherPlayer.bunnyRainInfo.col = bunnyColor;
            NetworkingPlayer.otherPlayer.SetGhostBunnyColors(NetworkingPlayer.otherPlayer.bunnyRainInfo.col);
            NetworkingPowerUpButton.TryToTintHues(bunnyColor);
        }

        // Moves this object and all its children, bunnies included, to the GUI layer.
        Extentions.SetChildrenLayers(gameObject.transform, LayerMasks.layerIndexOfGUI);
        if (onPostCreateEffect != null) {
            // Listeners run after the copy is complete and before KillInBG objects are removed.
            onPostCreateEffect.Invoke();
        }

        // Anything in the copy carrying KillInBG has Kill called on it as the last step.
        KillInBG[] doKill = newGround.GetComponentsInChildren<KillInBG>();
        for (int i = 0; i < doKill.Length; i++) {
            doKill[i].Kill();
        }
    }

    /// <summary>
    /// Only renderers still under newGround return to the other player, with localScale one and
    /// local z zero, so they are not left in the background copy when the level changes.
    /// </summary>
    void OnPreLevelLoad() {
        if (MultiplayerManager.isActive && newGround != null) {
            for (int i = 0; i < NetworkingPlayer.otherPlayer.bunnyRends.Length; i++) {
                if (NetworkingPlayer.otherPlayer.bunnyRends[i].transform.parent == newGround.transform) {
                    NetworkingPlayer.otherPlayer.bunnyRends[i].transform.SetParent(NetworkingPlayer.otherPlayer.transform);
                    NetworkingPlayer.otherPlayer.bunnyRends[i].transform.localScale = Vector3.one;
                    NetworkingPlayer.otherPlayer.bunnyRends[i].transform.SetLocalZ(0);
                }
            }
        }
    }

    void Update() {
    }

    private static UnityAction ok;
}
