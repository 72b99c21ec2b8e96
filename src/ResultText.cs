/*
 * Triggers EventManager's reset events once when the result screen starts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class ResultText : MonoBehaviour
{
    void Start()
    {
        EventManager.TriggerResetEvents();
    }
}
