/*
 * A component with a public PopIAP method that a UI event can call; its body and Start's are both
 * empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InAppSceneButton : MonoBehaviour
{
    void Start()
    {
        
    }
    public void PopIAP()
    {
    }

}
