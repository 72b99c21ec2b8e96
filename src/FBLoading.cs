using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FBLoading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitImage());
    }
    /// <summary>
    /// Hides this loading object once the user's FacebookAvatar is set. It keeps waiting for as
    /// long as that never happens.
    /// </summary>
    public IEnumerator WaitImage()
    {
       yield return new WaitUntil(() => Singleton<User>.Instance.FacebookAvatar != null);
        gameObject.SetActive(false);
    }
}
