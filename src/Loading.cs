/*
 * Logs a console message whenever the device reports no network, checking once at start and then
 * every RefreshTime seconds for as long as the coroutine runs.
 */
using System.Collections;

using UnityEngine;

public class Loading : MonoBehaviour
{
    protected float RefreshTime = 15f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckInternet());
    }

    public IEnumerator CheckInternet()
    {
        while (true)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                UnityEngine.Debug.Log("Error. Check internet connection!");
            }
            yield return new WaitForSeconds(RefreshTime);
        }
    }
}
