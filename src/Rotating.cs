/*
 * Spins a UI Image's RectTransform, or the object's own Transform when IsSprite is set, about its
 * Z axis each frame in the negative direction at 200 degrees per second times Speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotating : MonoBehaviour
{
    private RectTransform rectTransform;
    private Transform SpriteTransform; 
    public bool IsSprite = false; 
    public float Speed = 1; 
    // Start is called before the first frame update
    void Start()
    {
        if (IsSprite == false)
        {
            rectTransform = this.gameObject.GetComponent<Image>().rectTransform;
        }
        else {
            SpriteTransform = transform;
        }

            
    }

    // Update is called once per frame
    void Update()
    {
        if (IsSprite == false)
        {
            // Scaling by Time.deltaTime ties speed to time, not frame count: at Speed 1 and 60 fps
            // each frame turns about 3.3 degrees.
            rectTransform.Rotate(Vector3.forward * -200 * Time.deltaTime * Speed);
        }
        else {
            SpriteTransform.Rotate(Vector3.forward * -200 * Time.deltaTime * Speed);
        }
       
    }

    
}
