// The level's HUD, in the "UI" scene every level loads (host/Scenes/UI.cs): a canvas on the UI camera, the camera the
// population meter's burst is measured against and the hide-UI cheat turns off, with the red hurt flash, the population
// alert arrow and the bottom bar holding the population counter and meter; and the bunnies' marks on the minimap.
// The bottom bar sits there beside the minimap it moves (BottomUI reads MiniMapCamera, which lives only in this scene).
using System.Collections.Generic;
using Builders;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Hud
    {
        public static void Place(Transform uiCamera, Transform miniMap)
        {
            GameObject canvas = MenuUI.Canvas("HUDCanvas");
            canvas.transform.SetParent(uiCamera, false);
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);

            // The red flash over the whole screen (HurtScreenEffect): clear until a population alert, then its alpha
            // follows the curve over 2 s.
            GameObject flash = MenuUI.Rect("HurtScreenEffect", canvas.transform, 0, 0);
            flash.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
            flash.AddComponent<Image>().color = new Color(1, 0, 0, 0.5f);
            Build.Add<HurtScreenEffect>(flash, "alphaCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 1), new Keyframe(1, 0)));

            // The alert arrow (PopupPopulationAlert) waits above the top edge; a popup puts it at y 190 (x at random), and
            // its MoveCurveAnimation drops it in there from 150 higher, holds it and lifts it out again over 3 s.
            GameObject alert = MenuUI.Rect("PopupPopulationAlert", canvas.transform, 0, 340);
            alert.AddComponent<Image>();
            Build.Add<MoveCurveAnimation>(alert, "moveBy", new Vector3(0, 150, 0), "length", 3f,
                "curve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.2f, 0), new Keyframe(0.8f, 0), new Keyframe(1, 1)));
            alert.AddComponent<PopupPopulationAlert>();

            // The bottom bar (BottomUI) on the screen's bottom edge: it slides 100 down while a cinematic's cut-off or
            // the end screen hides it, and the minimap window follows it.
            GameObject bar = MenuUI.Rect("BottomUI", canvas.transform, 0, 0);
            RectTransform barRect = bar.GetComponent<RectTransform>();
            barRect.anchorMin = barRect.anchorMax = barRect.pivot = new Vector2(0.5f, 0);
            barRect.anchoredPosition = Vector2.zero;
            barRect.sizeDelta = new Vector2(800, 60);
            bar.AddComponent<BottomUI>();

            // The population counter on the bar (RabitCounterIndicator): "Rabbit Population" and the count, its group
            // faded out but while an alarm runs: near half and near four fifths of the level's cap each alarm once calls
            // out, pops the alert and flashes the text red for 8 s.
            GameObject counter = MenuUI.Rect("RabbitCounter", bar.transform, -300, 0);
            counter.AddComponent<CanvasGroup>();
            GameObject count = MenuUI.Rect("RabbitPopulation", counter.transform, 0, 0);
            count.AddComponent<Text>();
            Build.Add<RabitCounterIndicator>(count, "alarms", new List<RabitCounterIndicator.Alarm> {
                new RabitCounterIndicator.Alarm { bunniesForAlarm = 0.5f, alarmMargin = 0.1f },
                new RabitCounterIndicator.Alarm { bunniesForAlarm = 0.8f, alarmMargin = 0.05f } });

            // The population meter on the bar (RabitIndicatorSlider): its marker slides from min to max, tinted red, as the
            // bunnies near the cap, the trail stretching behind it from min; on a too-many-bunnies loss the marker flies
            // off and bursts (PopulationMeterBlowupAnimation, off until then).
            RectTransform min = MenuUI.Rect("PopulationMin", bar.transform, -150, 0).GetComponent<RectTransform>();
            RectTransform max = MenuUI.Rect("PopulationMax", bar.transform, 150, 0).GetComponent<RectTransform>();
            GameObject trail = MenuUI.Rect("PopulationTrail", bar.transform, -150, 0);
            trail.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 10);
            trail.AddComponent<Image>();
            GameObject meter = MenuUI.Rect("PopulationMeter", bar.transform, -150, 0);
            meter.AddComponent<Image>();
            Build.Add<RabitIndicatorSlider>(meter, "min", min, "max", max, "trail", trail.GetComponent<RectTransform>(),
                "tintOverPopulation", AnimationCurve.Linear(0, 0, 1, 1), "scaleSpeedOverPopulation", AnimationCurve.Linear(0, 0, 1, 1),
                "scaleMagnitudeOverPopulation", AnimationCurve.Linear(0, 1, 1, 1));
            meter.AddComponent<PopulationMeterBlowupAnimation>().enabled = false;

            // The bunnies' marks on the minimap (MiniMapBunnyMarker, on its layer): one on each bunny while there are no
            // more than the level's bunniesToMarkOnMap.
            Build.Obj("MiniMapBunnyMarker", miniMap).AddComponent<MiniMapBunnyMarker>();
        }
    }
}
