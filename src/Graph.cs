/*
 * Plots points as a line between four notch transforms. The points' bounding rect is mapped onto
 * the rect formed by the notches' local positions, and the axis labels show the bounding maxima.
 */
using UnityEngine;
using UnityEngine.UI;

public class Graph : MonoBehaviour {

	public Transform minYNotch;
	public Transform maxYNotch;
	public Transform minXNotch;
	public Transform maxXNotch;

	public LineRenderer lineRend;

	public Text xAxisMax;
	public Text yAxisMax;

	void Start () {
		
		}

	public void PlotGraph(Vector2[] points) {

		// An empty array leaves the graph untouched.
		if(points.Length == 0) {
			return;
			}

		// Starts from a zero-size rect at the first point and grows it to take each further point.
		Rect maxMin = new Rect(points[0], Vector2.zero);

		for (int i = 1; i < points.Length; i++) {
			maxMin = maxMin.IncludePointInRect(points[i]);
			}

		lineRend.positionCount = points.Length;

		Vector3[] pointPositions = new Vector3[points.Length];

		Rect graphRange = Rect.MinMaxRect(minXNotch.localPosition.x, minYNotch.localPosition.y, maxXNotch.localPosition.x, maxYNotch.localPosition.y);

		for (int i = 0; i < pointPositions.Length; i++) {
			pointPositions[i].x = GameMath.Map(points[i].x, maxMin.xMin, maxMin.xMax, graphRange.xMin, graphRange.xMax);
			pointPositions[i].y = GameMath.Map(points[i].y, maxMin.yMin, maxMin.yMax, graphRange.yMin, graphRange.yMax);
			}

		lineRend.SetPositions(pointPositions);

		xAxisMax.text = maxMin.xMax.ToString();
		yAxisMax.text = maxMin.yMax.ToString();
		}
	}
