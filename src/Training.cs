/*
 * Loads the "Training" scene on the frame the E key goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Training : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // Once a press.
        if (Input.GetKeyDown("e"))
        {
            SceneManager.LoadScene("Training");
        }
    }

}
