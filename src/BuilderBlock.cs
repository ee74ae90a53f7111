/*
 * Lets the player drag out a column of blocks, previews where a builder unit would put it, and
 * turns it into a bridge, a standing wall or a set of blocks thrown through the air. While the
 * column is held, FixedUpdate snaps the preview to a pit or the ground, or spins it in the air,
 * and tints it by whether the spot is in range. Releasing it either cancels with a refund or sets
 * building, after which the builder's movement script calls Build. Build starts BuildSequence,
 * which reveals or throws one block per interval and records when each thrown block must freeze;
 * FixedUpdate then makes those blocks static. The whole object destroys itself lifeTime seconds
 * after Build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.AI.Upgrades;

public class BuilderBlock : Button {
    [HideInInspector] public Vector3 previousMouseRegPos;

    /// <summary>
    /// Chosen each FixedUpdate while held: Bridge over a pit near the ground, VerticleWall on plain
    /// ground, AirWall above minHeightToVerticale. AirWall, and VerticleWall when
    /// verticleThrowBuild is set, are thrown as physics blocks.
    /// </summary>
    public enum BuildType { AirWall, Bridge, VerticleWall }

    public bool verticleThrowBuild = false;

    /// <summary>
    /// Speed in units per second of thrown blocks; it also sets how long each one flies before it
    /// is frozen.
    /// </summary>
    public const float blockSpeed = 20;
    /// <summary>
    /// Mouse distance from the spawning button under which the preview counts as cancelled.
    /// </summary>
    public const float distToCancelBuild = 1f;
    public const float zPos = -3.01f; //first layer of peoples

    public float rotationSpeed = 80;
    /// <summary>
    /// Height above the ground line below which a held block snaps to the ground instead of
    /// floating; OnDrawGizmosSelected draws this line.
    /// </summary>
    public float minHeightToVerticale = 1f;
    /// <summary>
    /// Seconds from Build until the object is destroyed; it is also passed to the pit and the
    /// hollow box timers.
    /// </summary>
    public float lifeTime = 10;

    [HideInInspector] public bool held;
    [HideInInspector] public float rotation;
    [HideInInspector] public BoxCollider2D boxColl;
    [HideInInspector] public Bounds boxBounds;
    [HideInInspector] public SpriteRenderer[] spriteRends;
    /// <summary>
    /// Recomputed every FixedUpdate while held and read on release to choose between building and
    /// cancelling.
    /// </summary>
    [HideInInspector] public bool validPos;
    [HideInInspector] public BuilderUpgraderButton builderButton;

    [HideInInspector] public BoxCollider2D[] blocks;
    [HideInInspector] public LoopedAnimation[] outsideAnims;
    [HideInInspector] public LoopedAnimation[] insideAnims;
    /// <summary>
    /// Set on a valid release; the builder's movement script waits for it before calling Build, and
    /// it switches FixedUpdate from following the mouse to freezing thrown blocks.
    /// </summary>
    [HideInInspector] public bool building;
    [HideInInspector] public Pit pit;

    [Range(1, 10)]
    public int blockLength = 5;
    public Color validTint = new Color(0.8f, 0.8f, 0.8f, 0.8f);
    public Color invalidTint = new Color(1, 0.2f, 0.2f, 0.6f);

    public float timeBetweenThrows = 0.2f;
    public float blockMass = 10;

    /// <summary>
    /// True while the mouse is within distToCancelBuild of the button that spawned the block; it
    /// makes the preview invalid and makes Build cancel.
    /// </summary>
    public bool inCancelRange { get { return Vector2.Distance(builderButton.transform.position, UnitControl.mousePos) < distToCancelBuild; } }

    private BuildType buildType;
    /// <summary>
    /// Per block, the fixed time after which a thrown block is made static; null until
    /// BuildSequence starts.
    /// </summary>
    private float[] freezeTimes;
    [HideInInspector] public Game.Audio.ContinuousUnitSFXAudio.ContinuousAudioHelper audioHelper;

    public override void Awake() {
        base.Awake();
        boxColl = GetComponent<BoxCollider2D>();
        // Taken here, before Start calls UpdateSize, and later used for the pit size check and for
        // snapping to the ground.
        boxBounds = boxColl.bounds;

        transform.SetZ(zPos);

        Game.Audio.AudioManager.Intialize();
    }

    public override void Start() {
        base.Start();
        rotation = 0;

        transform.localPosition += Vector3.forward * Random.Range(-0.01f, 0.01f);

        UpdateSize();
        previousMouseRegPos = transform.position;

        // The helper is given AudioAlive, which turns false once the block is released or
        // destroyed.
        audioHelper = new Game.Audio.ContinuousUnitSFXAudio.ContinuousAudioHelper(AudioAlive, this);
        Game.Audio.ContinuousUnitSFXAudio.PlayBuilderHoldingBlock(audioHelper);
    }

    private void FixedUpdate() {
        if (building) {
            if (freezeTimes != null) {
                // Blocks with no attached rigidbody are skipped. Each thrown block turns static
                // only once, because the bodyType check stops the step from repeating.
                for (int x = 0; x < blockLength; x++) {
                    //if they are building and its time to freeze make them static rigid bodies :')
                    if (Time.fixedTime > freezeTimes[x] && blocks[x].attachedRigidbody != null && blocks[x].attachedRigidbody.bodyType != RigidbodyType2D.Static) {
                        //make static
                        blocks[x].attachedRigidbody.bodyType = RigidbodyType2D.Static;

                        //place a copy on the other side if outside level range
                        if (CameraScriptLoopable.loopable) {
                            var bound = blocks[x].GetBound1D();
                            if (!CameraScript.levelBound.Encapsulates(bound)) {
                                // In a looping level, a block that reaches past the level edge
                                // gets a child collider with the same size, offset and layer at
                                // the wrapped x, so it also blocks on the other side.
                                var otherSide = new GameObject("otherSide");
                                // Parenting with worldPositionStays false puts the copy exactly on
                                // the block before its x is wrapped.
                                otherSide.transform.SetParent(blocks[x].transform, false);
                                otherSide.transform.SetX(CameraScriptLoopable.LoopPos(otherSide.transform.position.x));

                                var otherSideBoxColl = otherSide.AddComponent<BoxCollider2D>();
                                otherSideBoxColl.size = blocks[x].size;
                                otherSideBoxColl.offset = blocks[x].offset;
                                otherSide.layer = blocks[x].gameObject.layer;
                            }
                        }
                    }
                }
            }
        } else if (held) {
            //move safely
            var mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Example: with the ground at 0 and minHeightToVerticale 1, a mouse y below 1 snaps
            // the block to the ground; any higher and it floats and spins.
            var isOnGround = mPos.y - GroundSpriteCreator.groundYPosition - minHeightToVerticale < 0;
            if (isOnGround) {
                pit = Pit.GetPitAtX(mPos.x);
                bool morePeopleCanMakeBridge = true;
                // A bridge needs a pit under the mouse that has no bridge yet and is no wider than
                // the column is tall.
                if (!pit || pit.hasBridges || pit.pitSize > boxBounds.size.y) morePeopleCanMakeBridge = false;

                //if can make bridge
                if (morePeopleCanMakeBridge) {
                    // Lays the column flat, turned 90 or -90 degrees by which side of the builder
                    // it lies on. It is centred on the pit and sunk by half its width so its top
                    // meets the ground.
                    rotation = builderButton.builderUpgrader.transform.position.x > transform.position.x ? 90 : -90;
                    mPos.x = pit.transform.position.x;
                    mPos.y = GroundSpriteCreator.groundYPosition - boxBounds.extents.x;
                    buildType = BuildType.Bridge;
                } else {
                    pit = null;
                    rotation = 0;

                    // Standing wall: the bottom of the column rests on the ground line.
                    mPos.y = GroundSpriteCreator.groundYPosition + boxBounds.extents.y;
                    buildType = BuildType.VerticleWall;
                }
            } else {
                pit = null;
                // In the air the preview spins at rotationSpeed degrees per second, and the angle
                // it has on release becomes the starting rotation of the thrown blocks.
                rotation += rotationSpeed * Time.deltaTime;
                buildType = BuildType.AirWall;
            }

            transform.eulerAngles = new Vector3(0, 0, rotation);
            transform.SetXY(mPos);

            // Example: a builder at x 0 with maxRange 15 allows positions strictly between -15 and
            // 15.
            bool withinRange = Mathf.Abs(builderButton.builderUpgrader.transform.position.x - transform.position.x) < builderButton.builderUpgrader.maxRange;
            validPos = withinRange;

            if (inCancelRange) validPos = false;

            SetColor(validPos ? validTint : invalidTint);
        }
    }

    void Update() {
        audioHelper.AttemptPosUpdate(transform.position.x, this);
    }

    public bool AudioAlive() {
        // Unity's overloaded bool makes this false once the object is destroyed.
        return this && held;
    }

    /// <summary>
    /// Refunds wallCost, which the button took when it spawned the block. The sound can still read
    /// transform because Destroy only takes effect at the end of the frame.
    /// </summary>
    public void CancelBuild() {
        Destroy(gameObject);
        Game.Audio.OtherSFX.PlayBuilderCancelBuild(transform.position.x);

        if (builderButton != null) {
            PlayerScript.currentGold += builderButton.wallCost;
        }
    }

    public override void Clicked() {
        base.Clicked();
        held = true;
    }

    public override Collider2D collider() {
        return boxColl;
    }

    /// <summary>
    /// On release, a valid spot hands the block to the builder, which calls Build once in range; an
    /// invalid spot cancels and refunds.
    /// </summary>
    public override void UnSelected() {
        base.UnSelected();
        held = false;
        if (validPos) {
            building = true;
        } else {
            CancelBuild();
        }
    }

    /// <summary>
    /// Rebuilds the column from scratch: it destroys existing children and instantiates blockLength
    /// block prefabs. The first LoopedAnimation of each block stays visible and the second is
    /// hidden until that block is built. Colliders stay disabled until BuildSequence reaches each
    /// block.
    /// </summary>
    public void UpdateSize() {
        transform.DestroyAllChildrenImmideate();
        blocks = new BoxCollider2D[blockLength];
        insideAnims = new LoopedAnimation[blockLength];
        outsideAnims = new LoopedAnimation[blockLength];
        spriteRends = new SpriteRenderer[blockLength];

        for (int x = 0; x < blocks.Length; x++) {
            blocks[x] = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBlock().GetComponent<BoxCollider2D>();
            blocks[x].transform.SetParent(transform);
            spriteRends[x] = blocks[x].GetComponent<SpriteRenderer>();

            //get the animations
            var anims = blocks[x].GetComponentsInChildren<LoopedAnimation>();
            if (anims.Length != 2) { Debug.LogWarning("Wah the animations aren't right on the builder block :'( Tell Robin", blocks[x]); }
            outsideAnims[x] = anims[0];
            insideAnims[x] = anims[1];
            insideAnims[x].gameObject.SetActive(false);

            blocks[x].transform.localPosition = Vector3.forward * Random.Range(-0.0001f, 0.0001f);
        }

        var size = blocks[0].size * blocks[0].transform.localScale.x;
        // Example: 5 blocks of height 1 start at -2 and sit at -2, -1, 0, 1 and 2, centred on the
        // object.
        float height = -size.y / 2 * (blocks.Length - 1);

        for (int x = 0; x < blocks.Length; x++) {
            // Steps by size.y, the same measure the centring and drag collider use.
            blocks[x].transform.SetLocalXY(new Vector2(0, height + x * size.y));
            blocks[x].enabled = false;
        }

        // The drag collider covers the whole column; for example, 5 blocks of height 1 make it 5
        // tall.
        GetComponent<BoxCollider2D>().size = new Vector2(size.x, blockLength * size.y);
    }

    public void OnDrawGizmosSelected() {
        var y = GroundSpriteCreator.groundYPosition + minHeightToVerticale;
        Gizmos.DrawLine(new Vector3(-5000, y), new Vector3(5000, y));

        // In the editor this rebuilds the column, so blockLength changes show without entering
        // play mode.
        if (!Application.isPlaying) {
            UpdateSize();
        }
    }

    public void SetColor(Color color) {
        for (int x = 0; x < spriteRends.Length; x++) {
            if (spriteRends[x]) spriteRends[x].color = color;
        }
    }

    /// <summary>
    /// Links the block to its button and registers it as the builder's target, which makes the
    /// builder walk towards it.
    /// </summary>
    public void SetBlock(BuilderUpgraderButton builderButton) {
        this.builderButton = builderButton;
        builderButton.builderUpgrader.builderMovement.toBuild = this;
    }

    /// <summary>
    /// Called by the builder's movement script once in range. Clearing toBuild at the end stops it
    /// from being called again, while the pit is blocked for lifeTime and the button's cooldown
    /// starts.
    /// </summary>
    public void Build() {
        //cancel build if cancel
        if (inCancelRange) {
            CancelBuild();
            return;
        }

        Destroy(gameObject, lifeTime);
        // Disabling the drag collider stops the column from being picked up again.
        boxColl.enabled = false;
        held = false;
        StartCoroutine(BuildSequence());
        building = true;

        if (pit) pit.DisableForSeconds(lifeTime);

        builderButton.Placed(lifeTime);
        builderButton.builderUpgrader.builderMovement.toBuild = null;
    }

    private void OnDestroy() {
        if (audioHelper != null) audioHelper.Terminate();
    }

    IEnumerator BuildSequence() {
        Game.Audio.OtherSFX.PlayBuilderSpawnedBlock(transform.position.x);

        // Builder movement stays off while blocks are being thrown and turns back on after the
        // last one.
        builderButton.builderUpgrader.builderMovement.enabled = false;
        var beginningRot = transform.eulerAngles.z;
        var endRot = transform.eulerAngles.z;
        var tRot = 0f;
        var startTime = Time.time;
        // Thrown blocks start 3 units above the builder and fly back to their slots in the column.
        Vector2 averageBuildPos = builderButton.builderUpgrader.transform.position + Vector3.up * 3;
        freezeTimes = new float[blockLength];
        builderButton.builderUpgrader.Fired();

        if (buildType == BuildType.Bridge) {
            Game.Audio.UnitVoiceAudio.PlayBuilderBuild(builderButton.builderUpgrader.transform.position.x);
        } else {
            Game.Audio.UnitVoiceAudio.PlayBuilderBuild(builderButton.builderUpgrader.transform.position.x);
        }

        for (int x = 0; x < blockLength; x++) {
            yield return new WaitForSeconds(timeBetweenThrows);

            insideAnims[x].gameObject.SetActive(true);
            var hollow = insideAnims[x].GetComponent<HollowBoxManager>();
            if(hollow) hollow.SetTimer(lifeTime);
            outsideAnims[x].spriteRend.enabled = false;
            // Bridges, and walls unless verticleThrowBuild is set, appear in place; vertical walls
            // go on layer 21 and bridges on layer 0.
            if (buildType != BuildType.AirWall && (buildType == BuildType.Bridge || verticleThrowBuild == false)) {
                blocks[x].enabled = true;
                spriteRends[x].color = Color.white;
                blocks[x].gameObject.layer = buildType == BuildType.VerticleWall ? 21 : 0;
            } else {
                // Measures from the launch point to the block's slot before moving the block, so
                // the velocity points back to the slot.
                var delta = (Vector2)blocks[x].transform.position - averageBuildPos;
                blocks[x].transform.SetXY(averageBuildPos);
                Rigidbody2D rb = blocks[x].gameObject.AddComponent<Rigidbody2D>();
                blocks[x].gameObject.AddComponent<VelocityMaintainOnDisable>();
                blocks[x].enabled = true;
                spriteRends[x].color = Color.white;

                rb.transform.eulerAngles = new Vector3(0, 0, beginningRot);

                // Example: a slot 10 units away at speed 20 flies for 0.5 seconds and is then
                // frozen by FixedUpdate. With gravityScale 0 it travels in a straight line unless
                // it hits something.
                var maintainTime = delta.magnitude / blockSpeed;
                var v = delta.normalized * blockSpeed;

                rb.velocity = v;
                rb.angularVelocity = tRot;
                rb.mass = blockMass;
                rb.gravityScale = 0;
                builderButton.builderUpgrader.transform.SetX(rb.position.x);
                freezeTimes[x] = Time.fixedTime + maintainTime;
            }
        }

        builderButton.builderUpgrader.builderMovement.enabled = true;
    }
}
