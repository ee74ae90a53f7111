/*
 * Picks a random line group that has a speaker nearby, spawns a text bubble over a random speaker
 * and types a random line from that group. A group's speakers are units of its allowed types found
 * in the scan area around a reference transform, plus its fixed objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LineChooser {

    [System.Serializable]
    public class Line{
        [Header("Types of units that can say line")]
        public List<MiniMapIcon.MiniMapIconType> allowedTypes;
        [Header("or objects that can say line")]
        public List<GameObject> allowedStaticObjects;
        [Header("List of possible lines")]
        public List<string> lines;

        public float appearFor = 6;

        /// <summary>
        /// Counts allowed types and objects, not units actually present.
        /// </summary>
        public int numberOfOptions {
            get {
                return allowedTypes.Count + allowedStaticObjects.Count;
            }
        }
    }
    [Header("A random line is chosen from this list when triggerd")]
    public List<Line> lines;
    /// <summary>
    /// Given in the reference transform's local space: a 10 by 10 square centred on it.
    /// </summary>
    public Rect lineScanArea = new Rect(-5, -5, 10, 10);

    /// <summary>
    /// Groups are drawn at random without repeats. A group with no speaker is removed from the pool
    /// and the draw is retried. The loop stops after one bubble is shown or when the pool is empty,
    /// and the method returns false either way.
    /// </summary>
    public bool TriggerRandom(Transform refrenceTrans) {
        List<int> lineChanceRemoved = new List<int>();
        for (int i = 0; i < lines.Count; i++) {
            lineChanceRemoved.Add(i);
        }

        while (lineChanceRemoved.Count != 0) {
            int remIndex = UnityEngine.Random.Range(0, lineChanceRemoved.Count);
            Line randLine = lines[lineChanceRemoved[remIndex]];
            List<MiniMapIcon> units = AiHelper.GetUnitTypesInArea(lineScanArea.TransformToWorld(refrenceTrans), randLine.allowedTypes.ToArray());
            int numberOfOptionsOfLineSayer = units.Count + randLine.allowedStaticObjects.Count;
            if (units.Count == 0 && randLine.allowedStaticObjects.Count == 0) {
                lineChanceRemoved.RemoveAt(remIndex);
                continue;
            }
            int objectChosen = UnityEngine.Random.Range(0, numberOfOptionsOfLineSayer);
            BubbleCall newBubble = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetTextBubble().GetComponent<BubbleCall>();
            newBubble.onlyTriggerOnceVisibleByCamera = false;
            newBubble.timeBeforePullBack = randLine.appearFor;

            // Indices past the last unit map to the fixed objects. With 2 units and 3 objects,
            // index 3 picks allowedStaticObjects[1].
            if (objectChosen > units.Count -1) {
                GameObject chosenStatic = randLine.allowedStaticObjects[objectChosen - units.Count];

                newBubble.transform.position = chosenStatic.transform.position + new Vector3(0, 0, 0.001f); //prevents clipping
                newBubble.followTarget = chosenStatic;

            } else {
                MiniMapIcon chosenUnit = units[objectChosen];

                newBubble.transform.position = chosenUnit.transform.position + chosenUnit.bubbleLocalOffset;
                newBubble.followTarget = chosenUnit.gameObject;
            }

            newBubble.textTyper.SetNewText(randLine.lines[UnityEngine.Random.Range(0, randLine.lines.Count)]);
            break;
        
        }
        
        return false;
    }

    public void OnDrawGizmosSelected(Transform refrenceTrans) {
        Gizmos.color = Color.green;
        lineScanArea.TransformToWorld(refrenceTrans).DrawGizmos();
    }
}
