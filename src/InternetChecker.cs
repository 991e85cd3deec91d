/*
 * Polls a fixed URL in an endless coroutine and publishes the result as the static internetState
 * flag and the static intReach event. Each cycle waits up to maxLoadTime for the request and
 * treats a timeout or an empty body as offline. It then raises intReach with the outcome and
 * pauses for updateStatusCooldown seconds before the next request. The event fires every cycle,
 * not only when the state changes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Internet checker.
/// Check internet connection (to master server)
/// with callback on event
/// </summary>
public class InternetChecker : MonoBehaviour
{

    static public InternetChecker instance = null;
    //check internet connection status
    public static bool internetState;
    private bool isConnection;

    //url to check internet 
    public string Server = "https://connectivity.example/admin/files/check_connection.html";

    //max time to load info from link
    [System.NonSerialized]
    public float maxLoadTime = 10.0f;

    [Range(0.0f, 10.0f)]
    public float updateStatusCooldown = 5.0f;

    void Awake()
    {
        // The latest instance replaces the static reference, and the object persists across scene
        // loads so polling continues.
        instance = this;

        DontDestroyOnLoad(gameObject);

        // Started by name, so it can be stopped with StopCoroutine using the same string.
        StartCoroutine("CheckConnectionToMasterServer");
    }

    //check connection 
    IEnumerator CheckConnectionToMasterServer()
    {   

        while (true)
        {

            float timer = 0.0f;
            bool failed = false;

            WWW www = new WWW(Server);

            // The timeout adds scaled Time.deltaTime, so at timeScale 0 it never advances and the
            // loop waits only for the request; at timeScale 1 it gives up after about 10 seconds.
            while (!www.isDone)
            {
                if (timer > maxLoadTime)
                {
                    failed = true;
                    break;
                }

                timer += Time.deltaTime;

                yield return null;
            }

            // A timeout counts as offline.
            if (failed)
            {
                internetState = false;
                www.Dispose();
            }
            else
            {
                // A response with no text counts as offline, so the check page must return a
                // non-empty body.
                if (string.IsNullOrEmpty(www.text))
                {
                    internetState = false;
                }
                
                else
                {
                    internetState = true;
                }
                www.Dispose();
            }

            if (internetState)
            {
                InternetAvailable();
            }
            else
            {
                InternetIsNotAvailable();
            }

            float timeCooldown = 0.0f;

            // The pause uses unscaled time, so polling keeps its pace while the game is paused;
            // with the default 5, each check starts about 5 seconds after the previous one ends.
            while (timeCooldown < updateStatusCooldown)
            {
                timeCooldown += Time.unscaledDeltaTime;

                yield return null;
            }

        }
    }

    void InternetIsNotAvailable()
    {
        if (intReach != null)
            intReach(false);
    }

    void InternetAvailable()
    {
        if (intReach != null)
            intReach(true);
    }

    IEnumerator WaitForRealSeconds(float delay)
    {

        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }

    }

    public delegate void InternetReachability(bool internet);

    /// <summary>
    /// Static, so handlers added once receive results from whichever instance is running.
    /// </summary>
    public static event InternetReachability intReach;


}
