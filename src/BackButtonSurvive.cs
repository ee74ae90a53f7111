using UnityEngine;

public class BackButtonSurvive : MonoBehaviour
{
    GameObject Menu;

    // Use this for initialization
    void Start()
    {
        // Hides the parent menu at start; clicking this object hides it again.
        Menu = transform.parent.gameObject;
        Menu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnMouseDown()
    {
        Menu.SetActive(false);
    }

}
