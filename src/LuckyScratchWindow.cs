/*
 * Makes an object named "HiddenObject" follow the mouse while the left button is held. It appears
 * on press and hides on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyScratchWindow : MonoBehaviour
{
    public GameObject currentHand;
    public Vector2 MousePos2;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only returns active objects, so the target must be active when Start
        // runs.
        currentHand = GameObject.Find("HiddenObject");
    }

    // Update is called once per frame
    void Update()
    {
        // The world point is stored as a Vector2, which drops its z.
        MousePos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            currentHand.SetActive(true);
        }
        if (Input.GetMouseButton(0))
        {
            currentHand.GetComponent<Image>().rectTransform.position = MousePos2;
        }
        if (Input.GetMouseButtonUp(0))
        {
            currentHand.SetActive(false);
        }
    }
}
