using UnityEngine;

/// <summary>
/// Match Up uses a plugin to provide relay services.
/// Because Match Up is a paid plugin, no code is included in the default project. With this class
/// you can use the NATTraversal without errors.
/// </summary>
public class ExampleMatchUp : MonoBehaviour
{
    private void Start()
    {
        // Logs on every start; the class only lets the example build without the plugin.
        Debug.LogError("This example requires the Match Up plugin. Get it here: http://u3d.as/10eJ" +
            "\nIf you already have Match Up installed you may just need to re-import this script.");
    }
}
