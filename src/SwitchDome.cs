/*
 * Shows the side that matches MultiLevelController.lvl1Active and tells the child orbs and display
 * to switch. It does this once at Start and again on every onSwitch event through the static
 * OnSwitch forwarder.
 */
using UnityEngine;
using Game.Audio;
public class SwitchDome : MonoBehaviour 
{
	public static SwitchDome instance;

	public GameObject side1;
	public GameObject side2;
	SwitchDomeOrbs orbs;
	SwitchDomeDisplay display;

    public static void OnSwitch()
    {
        if (instance)
        {
            instance.Switched();
        }
    }

    void Awake()
	{
		instance = this;
		orbs = GetComponentInChildren<SwitchDomeOrbs>();
		display = GetComponentInChildren<SwitchDomeDisplay>();
        transform.SetZ(1.89f);
    }

	void Start () 
	{
        // Removing first stops a second Start from adding the same static listener twice.
        MultiLevelController.onSwitch.RemoveListener(OnSwitch);
        MultiLevelController.onSwitch.AddListener(OnSwitch);
		Switched();
	}

	public void Switched()
	{
		bool state = MultiLevelController.instance.lvl1Active;
		side1.gameObject.SetActive(state);
		side2.gameObject.SetActive(!state);
		orbs.Switch();
		display.OnSwitch();
	}
}
