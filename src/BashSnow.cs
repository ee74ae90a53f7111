/*
 * Simulates snow flakes the way BashMesh runs confetti: 5000 quads in one mesh, stepped on a
 * background thread at about 120 ticks per second, with double-buffered vertices and a locked
 * launch queue. It also spawns its own snow. Each frame Update emits flakes along a strip above
 * the camera view at a rate that grows with the strip's width. It then copies the published vertex
 * frame, shifts each quad sideways by a parallax offset for its depth, and uploads the copy. Each
 * flake's size depends on the depth it was launched at.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System;
using UnityEngine;

public partial class BashSnow : MonoBehaviour {
    public static BashSnow bunnyShooter;

    const float ticksPerSecond = 120;
    [HideInInspector]
    public Vector3[] verts;
    [HideInInspector]
    public Vector3[] workingVerts;
    [HideInInspector]
    public int[] tris;
    [HideInInspector]
    public Vector2[] uvs;
    /// <summary>
    /// Half the side of an unscaled flake, so 0.1875 gives 0.375-unit quads before depth scaling.
    /// </summary>
    public float extents = .1875f;
    public float explosionRandomness = 4;
    public Vector3 grav = Vector3.down * 10;
    [HideInInspector]
    public BashSnow.Snow[] particals;
    public const int maxParticals = 5000;
    /// <summary>
    /// Burst size for the S key and the default count for Shoot.
    /// </summary>
    public const int particalsPerShot = 300;
    [HideInInspector]
    public Mesh mesh;
    public int nextAvailable;
    public long running;

	/// <summary>
	/// Spawn events per meter of widened view width per second; each event launches snowPerShoot
	/// flakes.
	/// </summary>
	public float snowPerMeterPerSecond = .8f;
	private const int snowPerShoot = 5;

    public const float drag = .99f;
    public const float velDragMulti = 1;
    public const float angularDragMulti = 2;
    public const float maxVel = 18;
    public const float lifeTime = 14;
	private float timeSinceLastSnow = 0;
    MeshFilter meshFilter;
    MeshRenderer meshRenderer;
    Thread thread;
	/// <summary>
	/// Reference to the latest published frame, picked up by Update.
	/// </summary>
	Vector3[] newVerts;

	System.Diagnostics.Stopwatch stopWatch;
    public Texture meshTexture {
        set {
            meshRenderer.material.mainTexture = value;
        }
    }

    public struct Snow {
        public int firstIndex;
        public Vector3 pos;
        public Vector3 vel;
        public Quaternion rotation;
        public Quaternion angularVel;
        public float randomRotationTarget;
        public float zPos;
		/// <summary>
		/// Size factor applied to corner offsets, derived from zPos.
		/// </summary>
		private float scale;

        public BashSnow mesh;

        public float lastSetTime;
        public Snow (int firstIndex, BashSnow mesh) {
            this.firstIndex = firstIndex;
            this.mesh = mesh;
			scale = 0;
            pos = new Vector3(-999999, -999999);
            vel = Vector3.zero;
			// Random initial depth, 0.4 or 0.6.
			zPos = (UnityEngine.Random.value > .5f) ? 0.4f : 0.6f;
			rotation = Quaternion.identity;
            angularVel = Quaternion.identity;
            randomRotationTarget = 0;
            lastSetTime = 0;
			UpdateScale();
        }

		void UpdateScale() {
			// Passes the depth and the ranges 2–32 and 1–0.5 to GameMath.Map; it is recomputed
			// whenever zPos changes.
			scale = GameMath.Map(zPos, 2f, 32f, 1, .5f);
		}

        public void SetAtPos (Vector3 pos, Vector3 vel, Quaternion rot) {
            // Negative depths are kept here and only the velocity's z is zeroed; corners take
            // their z from zPos anyway.
            zPos = pos.z;
            vel.z = 0;
			UpdateScale();
            this.pos = pos;
            this.vel = vel;
            this.rotation = rot;
            this.angularVel = Quaternion.identity;
            this.randomRotationTarget = 0;
           
        }


        public void Update (float deltaTime) {
            // A NaN in rotation or velocity parks the flake far away with no motion.
            if (float.IsNaN( rotation.x) || float.IsNaN(vel.x)) {
                SetAtPos(new Vector3(-5000, 5000), Vector2.zero, Quaternion.identity);
			}

            var vert = rotation * Vector3.forward;

            // The normal is flipped to oppose travel, so dirDot is -1 face-on and 0 edge-on.
            var dirDot = Vector3.Dot(vert, vel.normalized);
            if (dirDot > 0) {
                vert = -vert;
                dirDot = -dirDot;
            }
            dirDot = Mathf.Min(.1f, dirDot);
            // Velocity factor per tick is 1 - deltaTime, floored at BashMesh.drag (0.95).
            var vertDrag = Mathf.MoveTowards(1, BashMesh.drag, deltaTime);
            // Lift uses velDragMulti 1. A flake falling at (0,-10,0) face-on gets 0.95·10·dt
            // upward against gravity's 10·dt, so it nearly hovers, while edge-on flakes get no
            // lift.
            var dragDirection = BashMesh.drag * Vector3.Reflect(vel, vert) * deltaTime * -dirDot;

            vel *= vertDrag;
            vel += mesh.grav * deltaTime + ((dragDirection * velDragMulti)   );

            pos += vel * deltaTime;

            var axis = Quaternion.AngleAxis(-90, vert) * (Vector3.ProjectOnPlane(vel, vert));


            // Angle in degrees with angularDragMulti 2. For example, speed 10, dirDot -0.5 and dt
            // 1/120 add 10·0.5/120·2 ≈ 0.083° of spin per tick.
            var angle = (vel.magnitude * (1 + dirDot ) * deltaTime + randomRotationTarget) * angularDragMulti;

            var angularAdjustment = Quaternion.AngleAxis(angle, axis);

            // Spin accumulates until SetAtPos resets it.
            angularVel *= angularAdjustment;

            rotation *= angularVel;

			// Offsets are scaled before rotating. Scale 0.5 gives a 0.1875-wide flake. The corner
			// order matches the triangle pattern built in Awake.
			mesh.workingVerts[firstIndex] = pos + rotation * (new Vector3(-mesh.extents, mesh.extents) * scale);
            mesh.workingVerts[firstIndex + 1] = pos + rotation * (new Vector3(mesh.extents, mesh.extents) * scale);
            mesh.workingVerts[firstIndex + 2] = pos + rotation * (new Vector3(-mesh.extents, -mesh.extents) * scale);
            mesh.workingVerts[firstIndex + 3] = pos + rotation * (new Vector3(mesh.extents, -mesh.extents) * scale);
            // Every corner shares zPos, which Update later uses to pick the parallax shift.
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

    public List<FireSettings> workingfireQueue;
    public List<FireSettings> fireQueue;
    private readonly object fireQueueLock = new object();
    // Use this for initialization

    void Awake() {
		timeSinceLastSnow = 0;

        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();


        // Four vertices and six indices per flake, built the same way as the confetti mesh.
        verts = new Vector3[maxParticals * 4];
        workingVerts = new Vector3[verts.Length];

        tris = new int[maxParticals * 6];
        uvs = new Vector2[verts.Length];

        for (int i = 0; i < tris.Length; i += 6) {
            var index = (i / 6) * 4;
            // One UV per quad, so each flake samples a single point of the texture.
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

        // Huge fixed bounds keep the mesh from being culled as vertices move.
        mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 50000);

        particals = new BashSnow.Snow[maxParticals];
        for (int i = 0; i < maxParticals; i++) {
            particals[i] = new BashSnow.Snow(i * 4, this);
        }
        nextAvailable = 0;
        running = 1;
        stopWatch = new Stopwatch();

        workingfireQueue = new List<FireSettings> { };
        fireQueue = new List<FireSettings> { };

        thread = new Thread(ThreadUpdate);
        // The worker runs above normal priority and starts once the buffers exist.
        thread.Priority = System.Threading.ThreadPriority.AboveNormal;
        thread.Start();


    }

    private void Update() {
		// The S key launches a 300-flake burst at the mouse with a random velocity of magnitude
		// 10.
		if (Input.GetKeyDown(KeyCode.S)) {
			var pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Shoot (pos, UnityEngine.Random.onUnitSphere * 10, BashSnow.particalsPerShot);
		}

		timeSinceLastSnow += Time.deltaTime;
		var rect = CameraScript.instance.thisCamera.WorldRect();
		// The strip is widened by 10 units on each side so flakes can drift in from beyond the
		// view.
		rect.xMin -= 10;
		rect.xMax += 10;

		// For a 40-unit view, widened to 60: 1/(0.8·60) ≈ 0.0208 s per event, about 48 events or
		// 240 flakes per second.
		var secondsPerSnow = 1/(snowPerMeterPerSecond * rect.width);
		// Emits until the time debt is repaid, so the remainder carries over as a small negative
		// value. After a long hitch the cap of 200 events (1000 flakes) per frame leaves the rest
		// positive for later frames.
		int safety = 200;
		while (timeSinceLastSnow > 0 && safety > 0) {
			safety--;
			timeSinceLastSnow -= secondsPerSnow;
			// Starts 5 units above the top of the view with a random depth from -10 to 30, which
			// sets both parallax and size.
			var pos = new Vector3 (UnityEngine.Random.Range (rect.xMin, rect.xMax), rect.yMax + 5, UnityEngine.Random.Range(-10f, 30f));
			// Upward base velocity; with Shoot's mirrored y, flakes start rising before gravity
			// takes over.
			Shoot (pos, Vector3.up, BashSnow.snowPerShoot);
        }
		var fixedTime = Time.fixedTime;
        lock (verts) {
			// Only the reference is taken; the copy is made outside the lock.
			newVerts = verts;
        }

		if (newVerts != null) {
			// The copy is shifted, so the parallax offset never touches a buffer the worker will
			// later write into.
			var workingVerts = (Vector3[])newVerts.Clone ();
			var paralax = CameraScript.instance.CameraParalaxPosition ();
			for(int i = 0; i < workingVerts.Length; i+= 4) {
				var pos = workingVerts [i];
				// The first corner's z stands for the whole quad, since all four share one depth.
				var adjust = paralax.x * Paralax.MutliAtZPos (pos.z);
				workingVerts [i].x += adjust;
				workingVerts [i + 1].x += adjust;
				workingVerts [i + 2].x += adjust;
				workingVerts [i + 3].x += adjust;

			}
			mesh.vertices = workingVerts;
		}
	}

    void ThreadUpdate() {
        while (Interlocked.Read(ref running) != 0) {
            stopWatch.Stop();
            // Previous tick's length including the sleep; 0 on the first tick.
            float deltaTime = stopWatch.ElapsedMilliseconds / 1000.0f;

            stopWatch.Reset();
            stopWatch.Start();

            lock (fireQueueLock) {
                // After the exchange, Shoot fills the emptied list while this tick places what was
                // queued.
                workingfireQueue = Interlocked.Exchange(ref fireQueue, workingfireQueue);
            }

            

            for (int i = 0; i < workingfireQueue.Count; i++) {
                var set = workingfireQueue[i];
                // Launch speed is capped at 18, so (30,40,0) becomes (10.8,14.4,0).
                if (set.vel.magnitude > maxVel) {
                    set.vel = set.vel.normalized * maxVel;
                }


                particals[nextAvailable].SetAtPos(set.pos, set.vel, set.rotation);
                nextAvailable++;
                // Ring allocation: the oldest flakes are overwritten first.
                if (nextAvailable >= particals.Length) {
                    nextAvailable = 0;
                }

            }
            workingfireQueue.Clear();

            // Publishes the previous tick's finished buffer; the flakes write into the other.
            workingVerts = Interlocked.Exchange(ref verts, workingVerts);

            for (int i = 0; i < particals.Length; i++) {
                particals[i].Update(deltaTime);
            }



            //Math to make the stopwatch run at 120 ticks per second
            var millisecondsToWait = (int)((1000 / ticksPerSecond) - stopWatch.ElapsedMilliseconds);
            // For example, 3 ms of work gives a 5 ms sleep, and longer ticks skip sleeping.
            if (millisecondsToWait < 0) {
                millisecondsToWait = 0;
            } else {
                Thread.Sleep((int)millisecondsToWait);

            }

        }
    }

    public void OnDestroy () {
        // The worker exits after its current tick.
        running = 0;
    }

    public static void BunnyShoot(Vector3 pos, Vector3 vel, int numberOfParticals = particalsPerShot) {

        if (bunnyShooter == null) {
            // Caches the BashSnow component of the object returned by GetConfettiHandler on first
            // use.
            bunnyShooter = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetConfettiHandler().GetComponent<BashSnow>();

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
            // Adds random XY velocity within explosionRandomness and mirrors negative y so no
            // flake starts moving down.
            settings.vel = vel + (Vector3)UnityEngine.Random.insideUnitCircle * explosionRandomness;
            if (settings.vel.y < 0) {
                settings.vel.y = -settings.vel.y;
			}
            // Jitters the start within 0.1 units in XY; pos.z becomes the flake's depth.
            settings.pos = pos + (Vector3)UnityEngine.Random.insideUnitCircle * .1f;
            settings.rotation = UnityEngine.Random.rotation;

            lock (fireQueueLock) {
                fireQueue.Add(settings);
            }
        }
    }
}
