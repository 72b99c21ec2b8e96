using UnityEngine;

/// <summary>The find-room window's state: whether its button may be pressed and whether a bot search runs.</summary>
public class Room : MonoBehaviour
{
    public bool CanClick = true;
    public bool isBotSearchActive;

    /// <summary>The find button: one search until MenuManager.CancelFindingRoom lets it be pressed again.</summary>
    public void FindRoom()
    {
        if (!CanClick) return;
        CanClick = false;
        DBManagementForMain.Instance.FindRoom();
    }
}
