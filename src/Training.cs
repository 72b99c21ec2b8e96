using UnityEngine;
using UnityEngine.SceneManagement;

public class Training : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, not only on press.
        if (Input.GetKey("e"))
        {
            SceneManager.LoadScene("Training");
        }
    }

}
