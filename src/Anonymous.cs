/*
 * Unity component that only exposes a Button field for assignment in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Anonymous : MonoBehaviour {
    public Button AnonymousButton;

    private void Start()
    {
    }

    public void ToManagement()
    {
    }
}
