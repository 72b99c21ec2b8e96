/*
 * Hides the given object, instantiates WindowContentPrefabs[OpenObject] (default index 5) into the
 * tagged content area, and turns on the disabled background.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoteWindow : Singleton<RemoteWindow>
{
    public void Run(GameObject HideObject, string LogMessage, int OpenObject = 5)
    {
        WindowManager windowManager = GameObject.FindWithTag("DynamicWindow").GetComponent<WindowManager>();
        HideObject.SetActive(false);
        windowManager.DynamicWindowContent = Instantiate(windowManager.WindowContentPrefabs[OpenObject],
                                                    GameObject.FindWithTag("DynamicWindowContentArea").transform);


        // A non-empty LogMessage also needs a MessageContent-tagged Text in the scene to receive
        // it.
        if (LogMessage != string.Empty)
        {
            windowManager.WindowTitle.text = "WindowNotification";
            GameObject.FindWithTag("MessageContent").GetComponent<Text>().text = LogMessage;
        }

        windowManager.DisabledBackground.SetActive(true);
    }
}
