// Prefabs loaded by the menus and the scene flow (start screen, pause menu, restart, settings, sound): the circle
// transition every level change goes through, the pieces each in-world button and UnitControl instantiate, and the
// level objective's caption, and the event system the menu canvases ask for.
// Art and sound stay blank placeholders.
using UnityEngine;
using UnityEngine.UI;

namespace Builders
{
    public static class MenuPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // CircleTransitionScript.LoadLevel instantiates it: the wipe (a quad whose material's _Along closes and
            // opens the circle), its own camera, the source for the win/lose stings.
            Engine.RegisterPrefab("Prefabs/GUI/Transitions/LevelSwitchTransition", root =>
            {
                root.AddComponent<MeshFilter>();
                root.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/CircleTransition");
                root.AddComponent<AudioSource>().playOnAwake = false;
                Camera camera = Build.Obj("TransitionCamera", root.transform, 0, 0, -10).AddComponent<Camera>();
                camera.orthographicSize = 5;
                Build.Add<CircleTransitionScript>(root,
                    "gameWin", Resources.Load<AudioClip>("Audio/Menus/GameWin"),
                    "gameLose", Resources.Load<AudioClip>("Audio/Menus/GameLose"),
                    "closeCurve", AnimationCurve.EaseInOut(0, 0, 1, 1),
                    "transitionTime", 0.6f);
            });

            // UnitControl.Awake: the marker under the selected unit.
            Engine.RegisterPrefab("Prefabs/GUI/SelectionIndicator", root =>
            {
                Build.Sprite(root, "Sprites/GUI/SelectionIndicator");
            });

            // Button.Awake: the label every in-world button puts above itself.
            Engine.RegisterPrefab("Prefabs/TextHolderWithOutline", root =>
            {
                GameObject label = Build.Obj("Text", root.transform);
                Text text = label.AddComponent<Text>();
                text.alignment = TextAnchor.MiddleCenter;
            });

            // PlayerScript.LateStart: the level's objective shown over the level for a few seconds.
            Engine.RegisterPrefab("Prefabs/GUI/UI/LevelDescription", root =>
            {
                root.AddComponent<Canvas>();
                Build.Obj("Text", root.transform).AddComponent<Text>().alignment = TextAnchor.MiddleCenter;
            });

            // EventSystemManager.AddEventSystem (a menu canvas wakes with no event system current): kept across loads.
            Engine.RegisterPrefab("Prefabs/GUI/EventSystem", root => root.AddComponent<UnityEngine.EventSystems.EventSystem>());
        }
    }
}
