using UnityEngine;
using UnityEngine.Networking;

public class NetworkConnectionManager : MonoBehaviour
{
    // How often will we check for an active internet connection (seconds)?
    public const float timeBetweenInternetConnectionChecks = 1;

    [System.Serializable]
    public class LoginScreenStuff
    {
        public GameObject connectionAvailable;
        public GameObject noConnection;
    }

    public LoginScreenStuff loginScreenStuff;

    private float timeOfNextInternetConnectionCheck;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Handle loading stuff if the internet connection is not working.
        if (timeOfNextInternetConnectionCheck < Time.unscaledTime)
        {
            // Schedule the next connection check.
            timeOfNextInternetConnectionCheck = Time.unscaledTime + timeBetweenInternetConnectionChecks;
            // Check the connection we have.
            CheckConnection();
        }
    }

    /// <summary>
    /// Exactly one of the two indicators is active after each check; both objects must be assigned
    /// or this throws.
    /// </summary>
    private void CheckConnection()
    {
        // Handle the UI stuff.
        bool isConnected = Application.internetReachability != NetworkReachability.NotReachable;

        if (isConnected)
		{
            loginScreenStuff.connectionAvailable.SetActive(true);
            loginScreenStuff.noConnection.SetActive(false);
        }
        else
		{
            loginScreenStuff.connectionAvailable.SetActive(false);
            loginScreenStuff.noConnection.SetActive(true);
        }
    }
}
