using UnityEngine;
using UnityEngine.UI;

/// <summary>The dynamic window: its content prefabs, the content shown now, its title and the dimmed background.</summary>
public class WindowManager : MonoBehaviour
{
    public GameObject DynamicWindowContent;
    public GameObject[] WindowContentPrefabs;
    public Text WindowTitle;
    public GameObject DisabledBackground;
}
