/*
 * Captures the camera, the mouse and each tracked unit type several times a second while a level
 * is played, packs them into a compact byte stream, and can parse that stream back into frames. A
 * GameRecording singleton is created by Intialise and kept across scene loads; it starts a
 * Recording on each level start and ends it on level end. The Recording's coroutine adds a Frame
 * every interval and submits the result through StatisticsManager when it stops. Each Frame asks
 * one capture device per type to write a type byte, a 16-bit payload size and the payload, and
 * reading walks those headers back. Positions are stored relative to the static levelRect, which
 * OnLevelStart sets, rather than as raw world coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

using Game.AI;

public class GameRecording : MonoBehaviour
{
    /// <summary>
    /// Set by the first component's Start and used to run coroutines. It stays null until that
    /// Start has run, so OnLevelStart and the Recording constructor need it set first.
    /// </summary>
    public static GameRecording instance = null;
    /// <summary>
    /// Reference area for normalizing positions on capture. It is only updated in OnLevelStart, so
    /// captures use the rect of the current level.
    /// </summary>
    public static Rect levelRect = new Rect();

    /// <summary>
    /// Capture rate passed to each new Recording. 5 frames a second gives a 0.2 s wait between
    /// frames, and the 3000-frame cap then covers 600 s.
    /// </summary>
    public const byte framesPerSecond = 5;

    public Recording recording;

    /// <summary>
    /// Set by Intialise so that repeated calls create only one recorder GameObject.
    /// </summary>
    [HideInInspector]
    public static bool intialised = false;
    /// <summary>
    /// Key byte written before each top-level record in the stream. Recording's parser switches on
    /// it, and Frames is the only key Frame produces.
    /// </summary>
    public enum RecordingManagerKey : byte
    {
        Frames
    }

    #region recording
    /// <summary>
    /// Base for everything a frame records. Subclasses report their type and payload size, and the
    /// base writes the 3-byte section header that PullInfo reads back before the subclass's own
    /// bytes.
    /// </summary>
    public abstract class CaptureDevice
    {
        /// <summary>
        /// Stored as the first header byte of each section, so the numeric order of these members
        /// is part of the stored format. Reordering them would misread existing recordings.
        /// </summary>
        public enum CaptureType : byte
        {
            Camera,
            Bunnys,
            Soldiers,
            Archers,
            Farmers,
            Flags,
            Cow,
            Carrot,
            Queen
        }

        public abstract CaptureType captureType();
        public abstract UInt16 Size();

        public struct CaptureDeviceInfo
        {
            public CaptureDeviceInfo(CaptureType type, UInt16 size)
            {
                captureType = type;
                this.size = size;
            }
            public CaptureType captureType;
            public UInt16 size;
        }

        /// <summary>
        /// Reads and consumes the section header from the front of the list. Byte 0 is the type and
        /// bytes 1 and 2 are the payload size, which leaves the payload at the front for the
        /// subclass constructor to consume.
        /// </summary>
        public static CaptureDeviceInfo PullInfo(List<byte> bytes)
        {
            CaptureDeviceInfo info = new CaptureDeviceInfo();
            info.captureType = (CaptureType)bytes[0];
            info.size = GameMath.FromBytes(bytes[1], bytes[2]);
            bytes.RemoveRange(0, 3);
            return info;
        }

        /// <summary>
        /// Maps a world coordinate into a 16-bit value relative to levelRect, using its x range
        /// when x is true and its y range otherwise.
        /// </summary>
        public static UInt16 UInt16Normalize(float value, bool x)
        {
            Rect rect = GameRecording.levelRect;
            if (x)
                return GameMath.UInt16Normalize(value, rect.xMin, rect.xMax);
            return GameMath.UInt16Normalize(value, rect.yMin, rect.yMax);
        }
        /// <summary>
        /// Same as UInt16Normalize but packs into one byte, trading precision for size; used for
        /// bunny heights.
        /// </summary>
        public static byte ByteNormalize(float value, bool x)
        {
            Rect rect = GameRecording.levelRect;
            if (x)
                return GameMath.ByteNormalize(value, rect.xMin, rect.xMax);
            return GameMath.ByteNormalize(value, rect.yMin, rect.yMax);
        }

        /// <summary>
        /// Writes the header only. Overrides call this first and then append exactly Size() payload
        /// bytes, since the reader trusts that size.
        /// </summary>
        public virtual void AddCaptureBytes(List<byte> bytes)
        {
            bytes.Add((byte)captureType());
            bytes.AddRange(GameMath.GetBytes(Size()));
        }
    }

    /// <summary>
    /// Section holding the camera's x and the mouse's world position, each as a 16-bit value
    /// normalized over levelRect.
    /// </summary>
    public class CameraPosition : CaptureDevice
    {
        public const int size = 6; // x normalised as 2 bytes, x and y of mouse pos as two bytes a piece

        public CameraPosition()
        {
        }
        /// <summary>
        /// Reads the 6-byte payload after PullInfo has removed the header, then consumes it so the
        /// next section starts at index 0.
        /// </summary>
        public CameraPosition(List<byte> bytes)
        {
            normXPos = GameMath.FromBytes(bytes[0], bytes[1]);
            mouseNormXPosition = GameMath.FromBytes(bytes[2], bytes[3]);
            mouseNormYPosition = GameMath.FromBytes(bytes[4], bytes[5]);
            bytes.RemoveRange(0, Size());
        }

        public UInt16 normXPos;

        public UInt16 mouseNormXPosition;    // normXPos and mouseNormYPosition represent normalized position of the mouse over the level image, not the game world.
        public UInt16 mouseNormYPosition;

        public override UInt16 Size()
        {
            return 6;
        }
        /// <summary>
        /// Needs Camera.main. The mouse position is converted from screen to world space first, so
        /// it normalizes over the same levelRect as the units.
        /// </summary>
        public static CameraPosition CaptureCameraPosition()
        {
            CameraPosition camPos = new CameraPosition();
            float camX = Camera.main.transform.position.x;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            camPos.normXPos = UInt16Normalize(camX, true);
            camPos.mouseNormXPosition = UInt16Normalize(mousePos.x, true);
            camPos.mouseNormYPosition = UInt16Normalize(mousePos.y, false);
            return camPos;
        }

        public override CaptureType captureType()
        {
            return CaptureType.Camera;
        }

        /// <summary>
        /// Unlike the arrays, this section has no empty case, so every saved frame carries a camera
        /// entry of 3 header bytes plus 6 payload bytes.
        /// </summary>
        public override void AddCaptureBytes(List<byte> bytes)
        {
            base.AddCaptureBytes(bytes);
            bytes.AddRange(GameMath.GetBytes(normXPos));
            bytes.AddRange(GameMath.GetBytes(mouseNormXPosition));
            bytes.AddRange(GameMath.GetBytes(mouseNormYPosition));
        }

        /// <summary>
        /// Undoes the normalization into whatever rect is passed, so playback can map positions
        /// onto an area other than the one captured.
        /// </summary>
        public Vector2 GetMousePos(Rect rect)
        {
            return new Vector2((GameMath.UInt16UnNormalize(mouseNormXPosition, rect.xMin, rect.xMax)), 
                               (GameMath.UInt16UnNormalize(mouseNormYPosition, rect.yMin, rect.yMax)));
        }

        /// <summary>
        /// Maps the stored camera x back into the x range of the given rect.
        /// </summary>
        public float GetCameraXPosition(Rect rect)
        {
            return GameMath.UInt16UnNormalize(normXPos, rect.xMin, rect.xMax);
        }
    }

    public class BunnyArray: CaptureDevice
    {
        /// <summary>
        /// Packs a bunny into 3 bytes: a 16-bit x over levelRect's width and a single byte for y,
        /// which gives y coarser steps.
        /// </summary>
        public struct BunnyPosition
        {
            public BunnyPosition(Vector3 pos)
            {
                normXPos = UInt16Normalize(pos.x, true);
                normYPos = ByteNormalize(pos.y, false);
            }
            /// <summary>
            /// Consumes exactly 3 bytes, so BunnyArray can read entries back to back from the
            /// shared list.
            /// </summary>
            public BunnyPosition(List<byte> bytes)
            {
                normXPos = GameMath.FromBytes(bytes[0], bytes[1]);
                normYPos = bytes[2];
                bytes.RemoveRange(0, 3);
            }

            public void AddCaptureBytes(List<byte> bytes)
            {
                bytes.AddRange(GameMath.GetBytes(normXPos));
                bytes.Add(normYPos);
            }

            public const UInt16 size = 3; // x normalised as 2 bytes, y as one byte.
            public UInt16 normXPos;        // x is normalised over x values in the level graphic
            public byte normYPos;

            public Vector2 GetBunnyPos(Rect rect)
            {
                return new Vector2((GameMath.UInt16UnNormalize(normXPos, rect.xMin, rect.xMax)), (GameMath.ByteUnNormalize(normYPos, rect.yMin, rect.yMax)));
            }
        }

        public BunnyPosition[] bunnies;

        public BunnyArray()
        {
            bunnies = new BunnyPosition[0];
        }
        /// <summary>
        /// The entry count comes from the header size. For example, a size of 12 gives 12 / 3 = 4
        /// bunnies, with each constructor call consuming its own 3 bytes.
        /// </summary>
        public BunnyArray(List<byte> bytes, UInt16 size)
        {
            bunnies = new BunnyPosition[size / BunnyPosition.size];
            for (int i = 0; i < bunnies.Length; i++)
                bunnies[i] = new BunnyPosition(bytes);
        }

        /// <summary>
        /// Takes the first numberOfBunnies entries of BunnyManager.bunnies, using local positions,
        /// so that count and that array must agree when a frame is captured.
        /// </summary>
        public static BunnyArray CaptureBunnies()
        {
            BunnyArray array = new BunnyArray();
            array.bunnies = new BunnyPosition[BunnyManager.numberOfBunnies];
            for(int i=0; i<array.bunnies.Length; i++)
            {
                array.bunnies[i] = new BunnyPosition(BunnyManager.bunnies[i].transform.localPosition);
            }
            return array;
        }

        public override CaptureType captureType()
        {
            return CaptureType.Bunnys;
        }

        public override UInt16 Size()
        {
            return (UInt16)(bunnies.Length * BunnyPosition.size);
        }

        /// <summary>
        /// An empty array writes nothing, not even a header, and the reading Frame then keeps the
        /// empty array it starts with. Four bunnies write 1 type byte, 2 size bytes and 12 payload
        /// bytes.
        /// </summary>
        public override void AddCaptureBytes(List<byte> bytes)
        {
            if (bunnies.Length == 0)
                return;
            base.AddCaptureBytes(bytes);
            for (int i = 0; i < bunnies.Length; i++)
                bunnies[i].AddCaptureBytes(bytes);
        }
    }

    /// <summary>
    /// Two-byte entry for unit types whose vertical position is not stored; only x is normalized
    /// over levelRect.
    /// </summary>
    public struct UnitPosition
    {
        public const UInt16 size = 2; // x normalised as 2 bytes.

        public UInt16 normXPos;        // x is normalised over x values in the level graphic

        public UnitPosition(Vector3 pos)
        {
            normXPos = CaptureDevice.UInt16Normalize(pos.x, true);
        }
        /// <summary>
        /// Consumes its 2 bytes from the front of the list.
        /// </summary>
        public UnitPosition(List<byte> bytes)
        {
            normXPos = GameMath.FromBytes(bytes[0], bytes[1]);
            bytes.RemoveRange(0, 2);
        }
        public void AddCaptureBytes(List<byte> bytes)
        {
            bytes.AddRange(GameMath.GetBytes(normXPos));
        }

        public float GetUnitXPosition(Rect rect)
        {
            return GameMath.UInt16UnNormalize(normXPos, rect.xMin, rect.xMax);
        }
    }

    /// <summary>
    /// One class serves several unit types, so the type is kept in a field and written as the
    /// header byte instead of being fixed by a subclass.
    /// </summary>
    public class UnitArray : CaptureDevice
    {
        public CaptureType _captureType;
        public UnitPosition[] units;

        public UnitArray(CaptureType _captureType)
        {
            units = new UnitPosition[0];
            this._captureType = _captureType;
        }
        /// <summary>
        /// As with bunnies, the count is size / 2, so a header size of 10 reads 5 units.
        /// </summary>
        public UnitArray(List<byte> bytes, UInt16 size, CaptureType _captureType)
        {
            this._captureType = _captureType;
            units = new UnitPosition[size / UnitPosition.size];
            for (int i = 0; i < units.Length; i++)
                units[i] = new UnitPosition(bytes);
        }

        /// <summary>
        /// Each branch reads the count and instance list of the matching script. A type without a
        /// branch, such as Camera or Bunnys, leaves the array empty, so it writes no section.
        /// </summary>
        public static UnitArray CaptureUnits(CaptureType _captureType)
        {
            UnitArray array = new UnitArray(_captureType);
            if (_captureType == CaptureType.Soldiers)
            {
                array.units = new UnitPosition[SoldierAttackScript.numberOfSoldiers];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(SoldierAttackScript.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Archers)
            {
                array.units = new UnitPosition[ArcherAttackScript.numberOfArchers];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(ArcherAttackScript.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Farmers)
            {
                array.units = new UnitPosition[FarmerAI.numberOfFarmers];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(FarmerAI.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Flags)
            {
                array.units = new UnitPosition[DropScript.numberOfFlags];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(DropScript.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Cow)
            {
                array.units = new UnitPosition[CowControlScript.numberOfCows];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(CowControlScript.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Queen)
            {
                array.units = new UnitPosition[EscortUnit.numberOfEscortPeople];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(EscortUnit.instances[i].transform.localPosition);
                }
            }
            else if (_captureType == CaptureType.Carrot)
            {
                array.units = new UnitPosition[CarrotPersonScript.numberOfCarrotPeople];
                for (int i = 0; i < array.units.Length; i++)
                {
                    array.units[i] = new UnitPosition(CarrotPersonScript.instances[i].transform.localPosition);
                }
            }

            return array;
        }

        public override CaptureType captureType()
        {
            return _captureType;
        }

        public override UInt16 Size()
        {
            return (UInt16)(units.Length * UnitPosition.size);
        }

        /// <summary>
        /// Skips empty arrays entirely, which is why the reading Frame pre-creates an empty array
        /// for every type.
        /// </summary>
        public override void AddCaptureBytes(List<byte> bytes)
        {
            if (units.Length == 0)
                return;
            base.AddCaptureBytes(bytes);
            for (int i = 0; i < units.Length; i++)
                units[i].AddCaptureBytes(bytes);
        }
    }

    /// <summary>
    /// Base for top-level records. The key it returns is written before each record so the
    /// Recording parser can dispatch on it.
    /// </summary>
    public abstract class RecordingManager
    {
        public abstract RecordingManagerKey GetKey();
    }

    /// <summary>
    /// One capture instant. The default constructor fills every section from the live scene, and
    /// the byte constructor rebuilds the same sections from a stored stream.
    /// </summary>
    public class Frame : RecordingManager
    {
        public CameraPosition cameraPosition;
        public BunnyArray bunnies;
        public UnitArray soldierArray;
        public UnitArray archerArray;
        public UnitArray farmerArray;
        public UnitArray flagArray;
        public UnitArray carrotArray;
        public UnitArray queenArray;
        public UnitArray cowArray;

        /// <summary>
        /// Captures in the order AddFrameBytes later writes them, though the reader does not depend
        /// on that order, since each section carries its own type.
        /// </summary>
        public Frame()
        {
            cameraPosition = CameraPosition.CaptureCameraPosition();
            bunnies = BunnyArray.CaptureBunnies();
            soldierArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Soldiers);
            archerArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Archers);
            farmerArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Farmers);
            flagArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Flags);
            carrotArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Carrot);
            queenArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Queen);
            cowArray = UnitArray.CaptureUnits(CaptureDevice.CaptureType.Cow);
        }

        /// <summary>
        /// Expects the key byte to be removed already: bytes starts with the 2-byte frame length,
        /// followed by that many section bytes.
        /// </summary>
        public Frame(List<byte> bytes)
        {
            UInt16 mainSize = GameMath.FromBytes(bytes[0], bytes[1]);
            bytes.RemoveRange(0, 2);

            // Copies only this frame's bytes, so section parsing stops at the frame's end instead
            // of reading into the next frame.
            List<byte> frameBytes = new List<byte>();
            for (int i = 0; i < mainSize; i++)
            {
                frameBytes.Add(bytes[i]);
            }

            //reset
            cameraPosition = new CameraPosition();
            // Types missing from the stream, which had no units when captured, stay as these empty
            // arrays.
            bunnies = new BunnyArray();
            soldierArray = new UnitArray(CaptureDevice.CaptureType.Soldiers);
            archerArray = new UnitArray(CaptureDevice.CaptureType.Archers);
            farmerArray = new UnitArray(CaptureDevice.CaptureType.Farmers);
            flagArray = new UnitArray(CaptureDevice.CaptureType.Flags);
            carrotArray = new UnitArray(CaptureDevice.CaptureType.Carrot);
            queenArray = new UnitArray(CaptureDevice.CaptureType.Queen);
            cowArray = new UnitArray(CaptureDevice.CaptureType.Cow);

            // Reads at most 100 sections. Each pass consumes a header and its payload, and an
            // emptied copy ends the loop early.
            for (int i = 0; i < 100; i++)
            {
                if (frameBytes.Count == 0)
                    break;
                CaptureDevice.CaptureDeviceInfo info = CaptureDevice.PullInfo(frameBytes);
                switch (info.captureType)
                {
                    case CaptureDevice.CaptureType.Camera:
                        cameraPosition = new CameraPosition(frameBytes);
                        break;
                    case CaptureDevice.CaptureType.Bunnys:
                        bunnies = new BunnyArray(frameBytes, info.size);
                        break;
                    case CaptureDevice.CaptureType.Soldiers:
                        soldierArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Soldiers);
                        break;
                    case CaptureDevice.CaptureType.Archers:
                        archerArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Archers);
                        break;
                    case CaptureDevice.CaptureType.Farmers:
                        farmerArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Farmers);
                        break;
                    case CaptureDevice.CaptureType.Flags:
                        flagArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Flags);
                        break;
                    case CaptureDevice.CaptureType.Carrot:
                        carrotArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Carrot);
                        break;
                    case CaptureDevice.CaptureType.Queen:
                        queenArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Queen);
                        break;
                    case CaptureDevice.CaptureType.Cow:
                        cowArray = new UnitArray(frameBytes, info.size, CaptureDevice.CaptureType.Cow);
                        break;
                    default:
                        break;
                }
            }

            // Removes the whole frame from the shared list, so the caller's next read starts at
            // the following key byte.
            bytes.RemoveRange(0, mainSize);
        }

        public override RecordingManagerKey GetKey()
        {
            return RecordingManagerKey.Frames;
        }
        /// <summary>
        /// Writes the key, then the sections, then inserts their total length right after the key.
        /// For example, a camera section (9 bytes) plus 4 bunnies (15 bytes) gives a length of 24,
        /// so the frame takes 1 + 2 + 24 = 27 bytes.
        /// </summary>
        public void AddFrameBytes(List<byte> bytes)
        {
            bytes.Add((byte)GetKey());
            int mainByteStartIndex = bytes.Count;
            cameraPosition.AddCaptureBytes(bytes);
            bunnies.AddCaptureBytes(bytes);
            soldierArray.AddCaptureBytes(bytes);
            archerArray.AddCaptureBytes(bytes);
            farmerArray.AddCaptureBytes(bytes);
            flagArray.AddCaptureBytes(bytes);
            carrotArray.AddCaptureBytes(bytes);
            queenArray.AddCaptureBytes(bytes);
            cowArray.AddCaptureBytes(bytes);

            // The length counts only section bytes, not the key or the length field itself,
            // matching what the byte constructor copies.
            UInt16 mainSize = (UInt16)(bytes.Count - mainByteStartIndex);
            bytes.InsertRange(mainByteStartIndex, GameMath.GetBytes(mainSize));
        }
    }
    /// <summary>
    /// Holds the frames of one play of a level. One constructor starts live capture on the
    /// GameRecording instance; the other parses a stored stream made by GetBytes.
    /// </summary>
    public class Recording
    {
        public byte recordingsPerSecond;
        public List<Frame> frames;
        public bool recording;
        public string levelName;
        public const int minFramesLength = 10;
        public const int maxFramesLength = 3000;
        /// <summary>
        /// Size of the header block at the start of the stream: 15 bytes of level name, 1 byte of
        /// capture rate, and the rest left zero.
        /// </summary>
        public const int recordingInfoReservedData = 64;
        /// <summary>
        /// Starts the capture coroutine immediately, so GameRecording.instance must already exist.
        /// </summary>
        public Recording(byte recordingsPerSecond)
        {
            this.recordingsPerSecond = recordingsPerSecond;
            frames = new List<Frame>();

            GameRecording.instance.StartCoroutine(RecordingLoop());
        }
        public Recording(List<byte> bytesToConstruct)
        {
            // Parses a copy so the caller's list is not consumed.
            List<byte> readBytes = new List<byte>(bytesToConstruct);
            levelName = string.Empty;
            for (int i = 0; i < 15; i++)
                levelName += (char)readBytes[i];
            // Underscores that were padding, and any that replaced spaces, come back as spaces, so
            // a padded name ends in trailing spaces.
            levelName = levelName.Replace('_', ' ');

            recordingsPerSecond = readBytes[15];

            readBytes.RemoveRange(0, recordingInfoReservedData);

            frames = new List<Frame>();
            // Reads up to maxFramesLength records. A key byte other than Frames is skipped, and
            // the next byte is tried as a key.
            for (int i = 0; i < maxFramesLength; i++)
            {
                if (readBytes.Count == 0)
                    break;
                RecordingManagerKey key = (RecordingManagerKey)readBytes[0];
                readBytes.RemoveAt(0);
                switch (key)
                {
                    case RecordingManagerKey.Frames:
                        frames.Add(new Frame(readBytes));
                        break;
                    default:
                        continue;
                }
            }


            frames.RemoveAt(frames.Count - 1);

        }

        /// <summary>
        /// Repeats the cap from RecordingLoop, so direct calls also stop at 3000 frames.
        /// </summary>
        public void Record()
        {
            if(maxFramesLength > frames.Count)
            {
                frames.Add(new Frame());
            }
        }
        public void EndRecording()
        {
            recording = false;
        }
        public IEnumerator RecordingLoop()
        {
            recording = true;
            // The default level has no name here, so levelName is still null after the one-frame
            // wait and is padded from an empty name.
            if (LevelManager.currentLevel != LevelManager.defaultLevel)
            {
                levelName = LevelManager.currentLevel.levelName;
            }
            else
            {
                yield return null;
            }

            // Pads short names with '_' to 15 characters. Longer names are left whole here and cut
            // to 15 when GetBytes writes them.
            levelName = (levelName ?? string.Empty).PadRight(15, '_');
            // EndRecording is only checked at the top of the loop, so a call during a wait still
            // lets one more frame be captured before the loop exits and submits.
            while (recording && frames.Count < maxFramesLength)
            {
                yield return new WaitForSeconds(1f / recordingsPerSecond);
                Record();
            }

            SubmitRecording();

        }
        /// <summary>
        /// Recordings with fewer than 2 frames are not sent. Otherwise the stat object is built
        /// from this recording and sent by a coroutine on the GameRecording instance.
        /// </summary>
        public void SubmitRecording()
        {
            if (frames.Count < 2)
                return;
            StatisticsManager.GameRecordingStat recordingStat = new StatisticsManager.GameRecordingStat(this);

            Debug.Log("Sending Recording");

            Debug.Log("Recording number of frames: " + frames.Count);

            Debug.Log("Recording length: " + (frames.Count * recordingsPerSecond));

            GameRecording.instance.StartCoroutine(StatisticsManager.GetSend(recordingStat));

        }
        /// <summary>
        /// Builds the stream the byte constructor reads: the 64-byte header, then each frame's key,
        /// length and sections in order.
        /// </summary>
        public List<byte> GetBytes()
        {
            List<byte> bytes = new List<byte>();

            byte[] reservedData = new byte[recordingInfoReservedData];
            int i = 0;
            // Spaces and positions past the name's end become '_', so the name always fills
            // exactly 15 bytes; for example, "Hill Top" becomes "Hill_Top_______".
            for (; i < 15; i++)
            {
                if (levelName.Length > i && levelName[i] != ' ')
                    reservedData[i] = (byte)levelName[i];
                else
                    reservedData[i] = (byte)'_';
            }
            // i is 15 after the loop, so the capture rate lands at byte 15, where the parser reads
            // it.
            reservedData[i] = recordingsPerSecond;

            bytes.AddRange(reservedData);

            for (int j = 0; j < frames.Count; j++)
            {
                frames[j].AddFrameBytes(bytes);
            }

            return bytes;
        }
    }
    #endregion

    /// <summary>
    /// The first instance becomes the persistent singleton, and a later duplicate removes this
    /// component. The level hooks then make each level start a fresh Recording and each level end
    /// stop it.
    /// </summary>
    public void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }

        PlayerScript.AddOnLevelEnd(OnLevelEnd);
        PlayerScript.AddOnLevelStart(OnLevelStart);
    }

    /// <summary>
    /// Creates the recorder object. instance is only assigned when that object's Start runs, not
    /// during this call.
    /// </summary>
    public static void Intialise()
    {
        if (intialised)
            return;
        intialised = true;
        GameObject recorderObject = new GameObject("game_recording");
        recorderObject.AddComponent<GameRecording>();
    }
    /// <summary>
    /// Ends the current recording if there is one; its coroutine then submits it after its next
    /// wait.
    /// </summary>
    public static void StopRecording()
    {
        if (instance && instance.recording != null)
        {
            instance.recording.EndRecording();
        }
    }

    /// <summary>
    /// Same effect as StopRecording, registered as the level-end callback.
    /// </summary>
    public static void OnLevelEnd()
    {
        if (instance && instance.recording != null)
        {
            instance.recording.EndRecording();
        }
    }

    /// <summary>
    /// The new Recording's coroutine does not capture until after its first wait, so assigning
    /// levelRect after constructing it still comes before any position is normalized.
    /// </summary>
    public static void OnLevelStart()
    {
        instance.recording = new Recording(framesPerSecond);
        levelRect = getCurrentLevelRect;
    }

    public void Update()
    {
    }

    /// <summary>
    /// Builds the area that positions are normalized over. x spans the background bound's width
    /// around its center, and y is fixed: setting size and center first gives y from -5.5 to 1.5,
    /// which the next two lines replace with -5 to 7.
    /// </summary>
    public static Rect getCurrentLevelRect
    {
        get
        {
            Rect rect = new Rect();
            Bound1D bound = BackgroundManager.overideBound;
            rect.size = new Vector2(bound.width, 7);
            rect.center = new Vector2(bound.center, -2);
            rect.yMax = 7;
            rect.yMin = -5;
            return rect;
        }
    }

    /// <summary>
    /// Logs a size mismatch, or the first differing index with both values, or a match when the
    /// lists are identical.
    /// </summary>
    public void indexOfFirstInequality(List<byte> firstByteArray, List<byte> secondByteArray)
    {       
        if (firstByteArray.Count != secondByteArray.Count)
        {
            Debug.Log("Sizes don't match: " + firstByteArray.Count + ", " + secondByteArray.Count);
            return;
        }
        for (int i = 0; i < firstByteArray.Count; i++)
        {
            if (firstByteArray[i] != secondByteArray[i])
            {
                Debug.Log("Inequality at index " + i + ", values: " + firstByteArray[i] + "," + secondByteArray[i]);
                return;
            }
        }
        Debug.Log("Match!");
    }



}
