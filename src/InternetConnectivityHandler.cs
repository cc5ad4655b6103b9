/*
 * Tracks connectivity two ways: a property reading the platform's reachability flag, and a
 * coroutine that keeps requesting a web page and records whether it succeeded.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;


public class InternetConnectivityHandler : MonoBehaviour
{
    public static InternetConnectivityHandler Instance;

    [SerializeField]
    private bool hasInternetConnection;
    /// <summary>
    /// Reflects only the platform's reachability flag, not the result of the web request.
    /// </summary>
    public bool IsInternetAvailable { get { return (Application.internetReachability != NetworkReachability.NotReachable); } }

    void Start()
    {
        Instance = this;
        StartCoroutine(CheckInternet());
    }

    /// <summary>
    /// Any request error counts as no connection. The coroutine waits 0.1 s and starts itself
    /// again, so it polls for as long as the object lives.
    /// </summary>
    IEnumerator CheckInternet()
    {
        bool hasConnection = true;
        WWW request = new WWW("https://www.google.com");
        yield return request;
        if (!string.IsNullOrEmpty(request.error))
        {
            hasConnection = false;
        }
        request.Dispose();
        if (hasConnection)
        {
            hasInternetConnection = true;
        }
        else
        {
            hasInternetConnection = false;
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(CheckInternet());
    }
}
