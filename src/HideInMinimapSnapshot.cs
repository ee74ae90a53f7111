/*
 * Hides every object carrying this component while the minimap takes its snapshot. Awake adds the
 * instance to a shared static list, Start registers the static callbacks with MiniMapCamera, and
 * those callbacks deactivate all listed objects before the snapshot and reactivate them after.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideInMinimapSnapshot : MonoBehaviour
{
    public static List<HideInMinimapSnapshot> instances;

    public static void OnPostSnapshot()
    {
        if (instances == null)
        {
            return;
        }
        // Walking backwards lets RemoveAt drop destroyed entries, which compare equal to null in
        // Unity, without skipping the next item.
        for (int i = instances.Count-1; i >=0; i--)
        {
            if (instances[i] == null)
            {
                instances.RemoveAt(i);
            }
            else
            {
                instances[i].gameObject.SetActive(true);
            }
        }
    }

    public static void OnPreSnapshot()
    {
        if (instances == null)
        {
            return;
        }
        for (int i = instances.Count - 1; i >= 0; i--)
        {
            if (instances[i] == null)
            {
                instances.RemoveAt(i);
            }
            else
            {
                instances[i].gameObject.SetActive(false);
            }
        }
    }
    private void Awake()
    {
        if (instances == null)
        {
            instances = new List<HideInMinimapSnapshot>();
        }
        instances.Add(this);
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        MiniMapCamera.AddOnPostSnapshot(OnPostSnapshot);
        MiniMapCamera.AddOnPreSnapshot(OnPreSnapshot);
    }
}
