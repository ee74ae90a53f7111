// Prefabs of the level's HUD as Resources.Load serves them: the health bars AddHealthDisplayer puts over units,
// buildings and bosses, the range indicators RangeHighlight puts on the catapult's and the carrot's flags, and the
// cinematic cut-off bars ActionCutoff makes on demand. Built with just the components, children and values their code
// looks up; art stays blank.
using UnityEngine;
using UnityEngine.UI;

namespace Builders
{
    public static class HudPrefabs
    {
        const string health = "Units/UnitStuff/HealthStuff/";
        const string ranges = "Units/UnitStuff/FlagStuff/RangeIndicators/";

        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // The health bars (UnitHealthDisplayer): a frame with a row of segments, copies of its template, that empty
            // as the unit's health drops; the height the prefab stands at over the ground is the height it keeps over
            // its unit. A character's follows its unit; a building's and a boss's show the name AddHealthDisplayer
            // gives them; a boss's is left unparented and stays where it stands, high over the level's middle.
            HealthBar("CharchterHealth", 1.5f, 7, 0.2f, false, true);
            HealthBar("BuildingHealth", 3.5f, 10, 0.3f, true, true);
            HealthBar("bossHealth", 11f, 20, 0.4f, true, false);

            // RangeHighlight (circleIndicator) on the catapult's flag: a circle of the bomb's reach that pulses with its
            // ping-ponging curve while the flag is carried and fades out over 0.5 s after.
            Engine.RegisterPrefab(ranges + "BombRangeIndicator", root =>
            {
                root.AddComponent<MeshFilter>();
                root.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/BombRange");
                AnimationCurve pulse = new AnimationCurve(new Keyframe(0, 0.9f), new Keyframe(0.5f, 1.1f));
                pulse.postWrapMode = WrapMode.PingPong;
                Build.Add<BombRangeIndicator>(root, "growCurve", pulse);
            });

            // RangeHighlight (attractorRangeIndicator) on the carrot's flag: two arrows spanning the range around the
            // carrot person, laid out for its range as SetRange lays them, clear until the flag is carried and faded
            // over 2 s after.
            Engine.RegisterPrefab(ranges + "CarrotRangeHighlight", root =>
            {
                const float range = 4.5f;
                MeshRenderer left = Arrow("LeftPointingArrow", root.transform, -range);
                MeshRenderer right = Arrow("RightPointingArrow", root.transform, range);
                Build.Add<CarrotRangeIndicator>(root, "leftPointingArrow", left, "rightPointingArrow", right, "range", range);
            });

            // ActionCutoff.CutoffFor: the letterbox bars at the top and bottom edge of the screen, their height scaled
            // from 0 while a cinematic cuts off.
            Engine.RegisterPrefab("Prefabs/GUI/Cinematics/ActionCutoff", root =>
            {
                root.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
                root.AddComponent<Canvas>();
                foreach (float y in new[] { 300f, -300f })
                {
                    GameObject cut = Build.Obj(y > 0 ? "TopCut" : "BottomCut", root.transform, 0, y, 0);
                    cut.AddComponent<RectTransform>().sizeDelta = new Vector2(1, 40);
                    cut.AddComponent<Image>().color = Color.black;
                    cut.transform.localScale = new Vector3(1250, 0, 1);
                }
                root.AddComponent<ActionCutoff>();
            });
        }

        static void HealthBar(string name, float height, int segments, float spacing, bool named, bool follows)
        {
            Engine.RegisterPrefab(health + name, root =>
            {
                root.transform.position = new Vector3(0, GroundSpriteCreator.groundYPosition + height, 0);
                Build.Sprite(root, "Sprites/Health/Frame");
                GameObject segment = Build.Obj("HealthSegment", root.transform, -(segments - 1) * spacing / 2, 0, -0.0001f);
                Build.Sprite(segment, "Sprites/Health/Segment");
                Text label = null;
                if (named)
                {
                    GameObject text = Build.Obj("Name", root.transform, 0, 0.4f, 0);
                    text.AddComponent<RectTransform>();
                    label = text.AddComponent<Text>();
                }
                Build.Add<Game.AI.UnitHealthDisplayer>(root, "healthBar", segment, "healthBars", segments, "healthBarOffset", spacing,
                    "activeSprite", Resources.Load<Sprite>("Sprites/Health/Segment"), "damageSprite", Resources.Load<Sprite>("Sprites/Health/SegmentDamage"),
                    "damageDisplayerBarSprite", Resources.Load<Sprite>("Sprites/Health/FrameDamage"), "unitName", label, "updatePos", follows);
            });
        }

        // One arrow of the carrot's range: a quad as wide as the range, centred half of it to its side (a negative x
        // scale mirrors it), its material clear.
        static MeshRenderer Arrow(string name, Transform parent, float scale)
        {
            GameObject arrow = Build.Obj(name, parent, -scale / 2, 0, 0);
            arrow.transform.localScale = new Vector3(scale, 1, 1);
            arrow.AddComponent<MeshFilter>();
            MeshRenderer rend = arrow.AddComponent<MeshRenderer>();
            rend.sharedMaterial = new Material(Shader.Find("Sprites/Default")) { color = new Color(1, 1, 1, 0) };
            return rend;
        }

        // The smell marks over a carrot person's or a princess's attraction range (CarrotSmellVisual or
        // PrincessSmellVisual, with the given values): the component on a holder under the unit, with its two drifting
        // marks, looped sprite animations, left and right below it.
        public static T SmellVisual<T>(Transform unit, params object[] fields) where T : Component
        {
            GameObject holder = Build.Obj("SmellVisual", unit);
            LoopedAnimation[] marks = new LoopedAnimation[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject mark = Build.Obj(i == 0 ? "LeftSmell" : "RightSmell", holder.transform);
                Build.Sprite(mark);
                marks[i] = Build.Add<LoopedAnimation>(mark, "animationParts", Build.Frames("Sprites/Units/Smell", 3, 0.1f));
            }
            T smell = Build.Add<T>(holder, "leftVisual", marks[0], "rightVisual", marks[1]);
            Build.Set(smell, fields);
            return smell;
        }
    }
}
