/*
 * Caches the Graph on the same object alongside a serialized graph type choice.
 */
using UnityEngine;

public class SetDataToGraph : MonoBehaviour {
	public enum GraphType {
		populationOverTime, goldOverTime,
		}

	private Graph graph;
	public GraphType graphType;

	// Use this for initialization
	void Start () {
		graph = GetComponent<Graph>();
		}
	}
