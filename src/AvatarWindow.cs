/*
 * Turns a click on an avatar tile into an avatar change, sending this tile's Avatars value by name
 * to the shared database manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class AvatarWindow : MonoBehaviour, IPointerClickHandler
{
    public DBManagementForMain DB;
    public Avatars Avatar;
    void Start()
    {
        // The singleton lookup replaces any inspector-assigned DB, so clicks before Start would
        // find DB unset.
        DB = Singleton<DBManagementForMain>.Instance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DB.EditAvatar(Avatar.ToString());
    }
}
