using UnityEngine;

public class FontController : MonoBehaviour
{
    public Font FontType;

    // Start is called before the first frame update
    void Start()
    {
        // FindObjectsOfTypeAll also returns inactive Text objects, so hidden panels get the font
        // too. Text created after Start keeps its own font.
        foreach (UnityEngine.UI.Text text in Resources.FindObjectsOfTypeAll(typeof(UnityEngine.UI.Text)))
        {
            text.font = FontType;
        }

    }

}
