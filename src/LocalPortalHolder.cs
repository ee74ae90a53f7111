/*
 * Holds a PortalManager.PortalSettings value on an object, in edit mode as well.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LocalPortalHolder : MonoBehaviour {
    public PortalManager.PortalSettings portalSettings;
}
