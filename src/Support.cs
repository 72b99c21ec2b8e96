/*
 * Support form: the button sends the typed request text through DBManagementForMain.AddSupport,
 * while AddSupport here appends entries to SupportList. Releasing the R key logs every entry in
 * the list, one line per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Support : MonoBehaviour
{
    [Header("Scripts")]
    public DBManagementForMain DB;
    public User UserManager;
    [Header("InputFields")]
    public InputField InputUserID;
    public Text UsernameText;
    public InputField InputSupportDetail;
    [Header("Buttons")]
    public Button SupportButton;
    /// <summary>
    /// Entries are only ever appended here; duplicates are not filtered and the list is never
    /// cleared.
    /// </summary>
    public List<NewSupport> SupportList = new List<NewSupport>();
    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        UsernameText.text = UserManager.UserName;
        SupportButton.onClick.AddListener(SendSupport);
    }

    // Update is called once per frame
    void Update()
    {

        // GetKeyUp is true only on the frame the key is released, so holding R logs the list once.
        if (Input.GetKeyUp("r"))
        {
            GetSupportList();
        }
    }
    void SendSupport()
    {
        Debug.Log(InputSupportDetail.text);
        DB.AddSupport(InputSupportDetail.text);
    }
    public void AddSupport(string NSupportID, string NRequest, string NResponse, bool NIsRead)
    {
        SupportList.Add(new NewSupport(NSupportID, NRequest, NResponse, NIsRead));
    }
    public void GetSupportList()
    {
        foreach (var item in SupportList)
        {
            Debug.Log("SupportID: " + item.SupportID + "-Request: " + item.Request + "-Response: " + item.Response + "-IsRead: " + item.IsRead);
        }
    }
}
