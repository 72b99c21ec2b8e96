/*
 * In the Gameplay scene, shows this object if showOnGameplay is set and hides it otherwise, and in
 * any other scene leaves its active state unchanged.
 */
using UnityEngine;

public class GamePlaySettingButtons : MonoBehaviour
{
    public bool showOnGameplay;
    // Start is called before the first frame update
    void Start()
    {
        if (Singleton<User>.Instance.ActiveScene == Scenes.Gameplay.ToString() && showOnGameplay == true)
            gameObject.SetActive(true);
        else if(Singleton<User>.Instance.ActiveScene == Scenes.Gameplay.ToString() && showOnGameplay == false)
            gameObject.SetActive(false);
    
    }

}
