/*
 * Holds editor-assigned references to a static window's image, title, content and background.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticWindowManager : MonoBehaviour
{
    public Image StaticWindowObject;
    public Text StaticWindowTitle;
    public Text StaticWindowContent;
    public Image DisabledBackground;    
}
