/*
 * Simulates confetti as up to 5000 flat quads packed into one Unity mesh, stepping the physics on
 * a background thread. Shoot can be called from any thread and queues FireSettings under a lock.
 * On each tick the worker swaps that queue for its own list, places the queued shots onto
 * particles in ring order, swaps the two vertex buffers, and has every particle write its four
 * corners into the spare buffer. The main-thread Update only uploads the buffer finished on the
 * previous tick. Awake builds the buffers and starts the thread, and OnDestroy stops the loop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System;
using UnityEngine;

public partial class BashMesh : MonoBehaviour {
    public static BashMesh bunnyShooter;

    /// <summary>
    /// Target rate of the worker loop, so one tick lasts 1000/120 ≈ 8.33 ms.
    /// </summary>
    const float ticksPerSecond = 120;
    /// <summary>
    /// Last fully written vertex frame, which Update uploads; the worker exchanges it with
    /// workingVerts at every tick.
    /// </summary>
    [HideInInspector]
    public Vector3[] verts;
    [HideInInspector]
    public Vector3[] workingVerts;
    [HideInInspector]
    public int[] tris;
    [HideInInspector]
    public Vector2[] uvs;
    /// <summary>
    /// Half the side of each square, so 0.0625 gives pieces 0.125 units wide.
    /// </summary>
    public float extents = .0625f;
    /// <summary>
    /// Radius of the random XY velocity that Shoot adds to each particle.
    /// </summary>
    public float explosionRandomness = 4;
    public Vector3 grav = Vector3.down * 10;
    [HideInInspector]
    public BashPartical[] particals;
    /// <summary>
    /// Each particle owns four vertices and six triangle indices, so the buffers hold 20000
    /// vertices and 30000 indices.
    /// </summary>
    public const int maxParticals = 5000;
    public const int particalsPerShot = 15;
    [HideInInspector]
    public Mesh mesh;
    /// <summary>
    /// Ring cursor: the next launch overwrites this particle, so the oldest pieces are reused
    /// first.
    /// </summary>
    public int nextAvailable;
    /// <summary>
    /// Nonzero while the worker should keep looping; it is a long so the worker can read it with
    /// Interlocked.Read.
    /// </summary>
    public long running;


    public const float drag = .95f;
    public const float velDragMulti = 6;
    public const float angularDragMulti = 3;
    /// <summary>
    /// Speed cap applied to queued launches before they are placed.
    /// </summary>
    public const float maxVel = 18;
    public const float lifeTime = 14;

    MeshFilter meshFilter;
    MeshRenderer meshRenderer;
    Thread thread;
    System.Diagnostics.Stopwatch stopWatch;
    public Texture meshTexture {
        set {
            meshRenderer.material.mainTexture = value;
        }
    }

    /// <summary>
    /// One confetti piece; firstIndex is the offset of its four vertices in the owner's buffers.
    /// </summary>
    public struct BashPartical {
        public int firstIndex;
        public Vector3 pos;
        public Vector3 vel;
        public Quaternion rotation;
        public Quaternion angularVel;
        public float randomRotationTarget;
        /// <summary>
        /// Depth written into every corner; the simulated position itself stays at z 0.
        /// </summary>
        public float zPos;

        public BashMesh mesh;

        public float lastSetTime;
        public BashPartical (int firstIndex, BashMesh mesh) {
            this.firstIndex = firstIndex;
            this.mesh = mesh;
            // Parked far off screen until the first launch reaches this slot.
            pos = new Vector3(-999999, -999999);
            vel = Vector3.zero;
            zPos = UnityEngine.Random.value > .5f ? 0.4f : 5;
            rotation = Quaternion.identity;
            angularVel = Quaternion.identity;
            randomRotationTarget = 0;
            lastSetTime = 0;
        }



        /// <summary>
        /// Starts a launch: depth comes from pos.z with negatives turned into -1, z of position and
        /// velocity is zeroed so motion stays in the XY plane, and spin is reset.
        /// </summary>
        public void SetAtPos (Vector3 pos, Vector3 vel, Quaternion rot) {
            zPos = pos.z;
            if (zPos < 0) {
                zPos = -1;
			}
            pos.z = 0;
            vel.z = 0;
            this.pos = pos;
            this.vel = vel;
            this.rotation = rot;
            this.angularVel = Quaternion.identity;
            this.randomRotationTarget = 0;
           
        }


        public void Update (float deltaTime) {
            // A NaN in rotation or velocity parks the piece at (-5000, 5000) with no motion
            // instead of writing NaN corners.
            if (float.IsNaN( rotation.x) || float.IsNaN(vel.x)) {
                SetAtPos(new Vector3(-5000, 5000), Vector2.zero, Quaternion.identity);
			}

            var vert = rotation * Vector3.forward;

            // The normal is flipped to face against travel, so dirDot ends at most zero: -1 when
            // face-on and 0 when edge-on.
            var dirDot = Vector3.Dot(vert, vel.normalized);
            if (dirDot > 0) {
                vert = -vert;
                dirDot = -dirDot;
            }
            dirDot = Mathf.Min(.1f, dirDot);
            // Per-tick velocity factor 1 - deltaTime, floored at drag: at dt ≈ 0.0083 it is about
            // 0.992, and any dt of 0.05 or more gives 0.95.
            var vertDrag = Mathf.MoveTowards(1, drag, deltaTime);
            // Lift grows with how squarely the face meets the motion. For a piece falling at
            // (0,-10,0) face-on, dirDot is -1 and Reflect gives (0,10,0), so times velDragMulti 6
            // it adds about 57·dt upward against gravity's 10·dt; edge-on pieces get none.
            var dragDirection = drag * Vector3.Reflect(vel, vert) * deltaTime * -dirDot;

            vel *= vertDrag;
            vel += mesh.grav * deltaTime + ((dragDirection * velDragMulti));

            pos += vel * deltaTime;

            // Tumble axis is the in-plane velocity turned 90° about the normal.
            var axis = Quaternion.AngleAxis(-90, vert) * (Vector3.ProjectOnPlane(vel, vert));


            // Angle in degrees. With speed 10, dirDot -0.5 and dt 1/120, it is 10·0.5/120·3 =
            // 0.125° added to the spin per tick.
            var angle = (vel.magnitude * (1 + dirDot ) * deltaTime + randomRotationTarget) * angularDragMulti;

            var angularAdjustment = Quaternion.AngleAxis(angle, axis);

            // angularVel accumulates, so the spin keeps building until SetAtPos resets it.
            angularVel *= angularAdjustment;

            rotation *= angularVel;

            // Corners run top-left, top-right, bottom-left, bottom-right to match the index
            // pattern built in Awake, and they go into the buffer that is not published this tick.
            mesh.workingVerts[firstIndex] = pos + rotation * new Vector3(-mesh.extents, mesh.extents);
            mesh.workingVerts[firstIndex + 1] = pos + rotation * new Vector3(mesh.extents, mesh.extents);
            mesh.workingVerts[firstIndex + 2] = pos + rotation * new Vector3(-mesh.extents, -mesh.extents);
            mesh.workingVerts[firstIndex + 3] = pos + rotation * new Vector3(mesh.extents, -mesh.extents);
            // z is overwritten so the whole quad sits at one depth whatever its tilt.
            mesh.workingVerts[firstIndex].z = zPos;
            mesh.workingVerts[firstIndex + 1].z = zPos;
            mesh.workingVerts[firstIndex + 2].z = zPos;
            mesh.workingVerts[firstIndex + 3].z = zPos;
        }
        

        public void GizmosDraw () {
            var vert = rotation * Vector3.forward;
            var axis = Quaternion.AngleAxis(-90, vert) * (Vector3.ProjectOnPlane(vel, vert));
            Gizmos.DrawLine(pos, pos + axis);
        }

        public void CopySettings(BashMesh bashMesh) {

        }

        
    }

    /// <summary>
    /// Shoot appends to fireQueue while the worker drains workingfireQueue; the two lists are
    /// exchanged under fireQueueLock.
    /// </summary>
    public List<FireSettings> workingfireQueue;
    public List<FireSettings> fireQueue;
    private readonly object fireQueueLock = new object();
    // Use this for initialization

    void Awake() {


        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();


        verts = new Vector3[maxParticals * 4];
        workingVerts = new Vector3[verts.Length];

        tris = new int[maxParticals * 6];
        uvs = new Vector2[verts.Length];

        // For example, i = 12 is quad 2, which uses vertices 8–11 and triangles (8,9,10) and
        // (9,11,10).
        for (int i = 0; i < tris.Length; i += 6) {
            var index = (i / 6) * 4;
            // One random UV is shared by all four corners, so each piece takes a single colour
            // from the texture.
            var uvCoord = new Vector2(UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f));

            uvs[index] = uvCoord;
            uvs[index + 1] = uvCoord;
            uvs[index + 2] = uvCoord;
            uvs[index + 3] = uvCoord;

            tris[i] = index;
            tris[i + 1] = index + 1;
            tris[i + 2] = index + 2;
            tris[i + 3] = index + 1;
            tris[i + 4] = index + 3;
            tris[i + 5] = index + 2;
            
        }


        mesh = new Mesh();
        mesh.vertices = verts;
        mesh.triangles = tris;
        mesh.uv = uvs;

        meshFilter.mesh = mesh;

        // Fixed huge bounds, because vertices change without the bounds being recalculated, and
        // this keeps the mesh from being culled.
        mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 50000);

        particals = new BashPartical[maxParticals];
        for (int i = 0; i < maxParticals; i++) {
            particals[i] = new BashPartical(i * 4, this);
        }
        nextAvailable = 0;
        running = 1;
        stopWatch = new Stopwatch();

        workingfireQueue = new List<FireSettings> { };
        fireQueue = new List<FireSettings> { };

        // Started only after the buffers and particles exist, since the loop touches them at once.
        thread = new Thread(ThreadUpdate);
        thread.Priority = System.Threading.ThreadPriority.Normal;
        thread.Start();


    }

    private void Update() {
        var fixedTime = Time.fixedTime;
        lock (verts) {
            mesh.vertices = verts;
        }
    }

    void ThreadUpdate() {
        while (Interlocked.Read(ref running) != 0) {
            stopWatch.Stop();
            // Covers the whole previous tick including the sleep, at millisecond resolution; the
            // first tick gets 0 because the stopwatch has not run yet.
            float deltaTime = stopWatch.ElapsedMilliseconds / 1000.0f;

            stopWatch.Reset();
            stopWatch.Start();

            lock (fireQueueLock) {
                // After the exchange, Shoot appends to the emptied list while this tick reads what
                // was queued before.
                workingfireQueue = Interlocked.Exchange(ref fireQueue, workingfireQueue);
            }

            

            for (int i = 0; i < workingfireQueue.Count; i++) {
                var set = workingfireQueue[i];
                // For example, (30,40,0) has magnitude 50 and becomes (10.8,14.4,0).
                if (set.vel.magnitude > maxVel) {
                    set.vel = set.vel.normalized * maxVel;
                }


                particals[nextAvailable].SetAtPos(set.pos, set.vel, set.rotation);
                // More than 5000 launches in one tick wrap around and overwrite earlier ones from
                // the same batch.
                nextAvailable++;
                if (nextAvailable >= particals.Length) {
                    nextAvailable = 0;
                }

            }
            // Emptied so the list is clean when it is handed back to Shoot at the next exchange.
            workingfireQueue.Clear();

            // Publishes the buffer written on the previous tick as verts; the particles then write
            // into the other one.
            workingVerts = Interlocked.Exchange(ref verts, workingVerts);

            for (int i = 0; i < particals.Length; i++) {
                particals[i].Update(deltaTime);
            }



            //Math to make the stopwatch run at 120 ticks per second
            var millisecondsToWait = (int)((1000 / ticksPerSecond) - stopWatch.ElapsedMilliseconds);
            // For example, 3 ms of work gives (int)(8.33 - 3) = 5 ms of sleep, and ticks longer
            // than 8.33 ms do not sleep.
            if (millisecondsToWait < 0) {
                millisecondsToWait = 0;
            } else {
                Thread.Sleep((int)millisecondsToWait);

            }

        }
    }

    public void OnDestroy () {
        // The worker finishes its current tick and then leaves the loop.
        running = 0;
    }

    /// <summary>
    /// Finds and caches the shared instance on first use; each call queues particalsPerShot pieces
    /// unless a count is given.
    /// </summary>
    public static void BunnyShoot(Vector3 pos, Vector3 vel, int numberOfParticals = particalsPerShot) {

        if (bunnyShooter == null) {
            bunnyShooter = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetConfettiHandler().GetComponent<BashMesh>();

        }

        bunnyShooter.Shoot(pos, vel, numberOfParticals);
    }

    public struct FireSettings {

        public Vector3 pos;
        public Vector3 vel;
        public Quaternion rotation;

        public FireSettings (Vector3 pos, Vector3 vel, Quaternion rotation) {
            this.pos = pos;
            this.vel = vel;
            this.rotation = rotation;
        }
    }
    public void Shoot (Vector3 pos, Vector3 vel, int numOfParticals =  particalsPerShot) {

        for (int i = 0; i < numOfParticals; i++) {
            var settings = new FireSettings();
            // y is mirrored so launches never go downward. For example, vel (0,-2) plus offset
            // (1,-0.5)·4 gives (4,-4), which is stored as (4,4).
            settings.vel = vel + (Vector3)UnityEngine.Random.insideUnitCircle * explosionRandomness;
            if (settings.vel.y < 0) {
                settings.vel.y = -settings.vel.y;
			}
            // Jitters the start within 0.1 units in XY but keeps pos.z, which picks the depth in
            // SetAtPos.
            settings.pos = pos + (Vector3)UnityEngine.Random.insideUnitCircle * .1f;
            settings.rotation = UnityEngine.Random.rotation;

            lock (fireQueueLock) {
                fireQueue.Add(settings);
            }
        }
    }
}
