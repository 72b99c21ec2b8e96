/*
 * Runs the profile panel's username editing as two UI states. In display mode the name text and
 * Edit button show. In edit mode the input field, confirm and cancel buttons show. Edit switches
 * to edit mode. Confirm saves a non-empty name through the database manager and returns to display
 * mode. Cancel returns without saving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class ProfileWindow : MonoBehaviour
{
    public DBManagementForMain DB;
    public User UserManager;
    public Button EditButton;
    public Button CancelButton;

    public Text UsernameText;

    public InputField Username;
    public Button EditUsername;

    public bool isOpen;
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        // The edit controls start hidden, so the panel opens in display mode.
        Username.gameObject.SetActive(false);
        EditUsername.gameObject.SetActive(false);
        CancelButton.gameObject.SetActive(false);
        EditButton.onClick.AddListener(FormOrganizer);
        CancelButton.onClick.AddListener(CancelEditProcess);
        EditUsername.onClick.AddListener(EditProfile);
    }

    private void FormOrganizer()
    {
        UsernameText.gameObject.SetActive(false);
        EditButton.gameObject.SetActive(false);
        Username.gameObject.SetActive(true);
        EditUsername.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(true);
    }

    private void EditProfile()
    {
        // An empty name is ignored and the form stays in edit mode.
        if (Username.text != string.Empty)
        {
            // Only the save call is made here; UsernameText is not changed by this class.
            DB.EditUserName(Username.text);
            UsernameText.gameObject.SetActive(true);
            EditButton.gameObject.SetActive(true);
            Username.gameObject.SetActive(false);
            EditUsername.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
        }
    }

    private void CancelEditProcess()
    {
        UsernameText.gameObject.SetActive(true);
        EditButton.gameObject.SetActive(true);
        Username.gameObject.SetActive(false);
        EditUsername.gameObject.SetActive(false);
        CancelButton.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Sets isOpen once, on the first frame the user is not logged in, and it is never cleared
        // in this class.
        if (!Singleton<User>.Instance.IsLogin && !isOpen)
        {
            isOpen = true;
        }
    }
}
