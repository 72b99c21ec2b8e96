/*
 * Loads the scene stored on User after the stored delay, and resets those User fields (empty scene
 * name, 0.1 s) so the next transition has to set them again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransactionManager : MonoBehaviour
{
    public User UserManager;
    protected string TransactionScene;
    protected float TransactionTime;

    // Start is called before the first frame update
    void Start()
    {        
        UserManager = Singleton<User>.Instance;
        TransactionScene = UserManager.TransactionScene;
        TransactionTime = UserManager.TransactionTime;

        UserManager.TransactionScene = String.Empty;
        UserManager.TransactionTime = 0.1f;
        StartCoroutine(Redirect());
    }

    IEnumerator Redirect()
    {
        yield return new WaitForSeconds(TransactionTime);
        // Loads in single mode, which replaces every loaded scene, including the additive
        // Transaction scene.
        SceneManager.LoadScene(TransactionScene);
    }
}
