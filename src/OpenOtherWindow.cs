/*
 * Clicking hides the object named DeleteWindow plus "(Clone)" and has RemoteWindow open prefab
 * OpenWindowID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenOtherWindow : MonoBehaviour,IPointerClickHandler
{
    public int OpenWindowID;
    public string DeleteWindow;

    public void OnPointerClick(PointerEventData eventData)
    {
        Singleton<RemoteWindow>.Instance.Run(GameObject.Find(DeleteWindow + "(Clone)"), string.Empty, OpenWindowID);
    }
}
