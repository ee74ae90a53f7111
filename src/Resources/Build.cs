// Builds objects in code the way the editor's inspector would set them up: used by the prefab builders in this folder
// (the prefabs that Resources.Load serves) and by the host's scene builders. Art and sound stay blank placeholders.
using UnityEngine;
using UnityEngine.Events;

namespace Builders
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            if (parent)
                go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        // Adds a component and sets its inspector values: pairs of field name and value.
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            Set(component, fields);
            return component;
        }

        public static void Set(object target, params object[] fields)
        {
            for (int i = 0; i + 1 < fields.Length; i += 2)
                Engine.SetField(target, (string)fields[i], fields[i + 1]);
        }

        // An inspector-wired listener: it is copied with the object, pointing at the copy.
        public static void On(UnityEventBase unityEvent, Object target, string method, object argument = null)
        {
            Engine.AddPersistentListener(unityEvent, target, method, argument);
        }

        public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return box;
        }

        public static SpriteRenderer Sprite(GameObject go, string spritePath = null)
        {
            SpriteRenderer rend = go.AddComponent<SpriteRenderer>();
            rend.sprite = Resources.Load<Sprite>(spritePath ?? "Blank");
            return rend;
        }

        // `count` frames of `length` s each, the sprites loaded from `prefix` + 0, 1, ...
        public static System.Collections.Generic.List<Game.Animation.SpriteFrame> Frames(string prefix, int count, float length)
        {
            System.Collections.Generic.List<Game.Animation.SpriteFrame> frames = new System.Collections.Generic.List<Game.Animation.SpriteFrame>();
            for (int i = 0; i < count; i++)
                frames.Add(new Game.Animation.SpriteFrame(length, Resources.Load<Sprite>(prefix + i)));
            return frames;
        }

        // A ship's two crabs (ShipModule) on its boat, each with its sleeping and (inactive) moving animation.
        public static ShipModule.CrabSettings[] Crabs(Transform boat)
        {
            ShipModule.CrabSettings[] crabs = new ShipModule.CrabSettings[2];
            for (int i = 0; i < crabs.Length; i++)
            {
                GameObject crab = Obj(i == 0 ? "LeftCrab" : "RightCrab", boat);
                GameObject sleeping = Obj("Sleeping", crab.transform);
                Sprite(sleeping);
                GameObject moving = Obj("Moving", crab.transform);
                Sprite(moving);
                moving.SetActive(false);
                crabs[i] = new ShipModule.CrabSettings { crabSleepingAnim = sleeping.AddComponent<LoopedAnimation>(), crabMovingAnimation = moving.AddComponent<LoopedAnimation>() };
            }
            return crabs;
        }
    }
}
