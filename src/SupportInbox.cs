/*
 * Builds the support inbox. Start finds the object tagged SupportInbox and calls DB.GetSupport,
 * while entries are appended to SupportList through AddSupport. A coroutine waits until the list
 * is non-empty, then lays out one SupportDetails row per answered entry inside that object.
 * NewSupportForInbox carries the same four fields as NewSupport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewSupportForInbox
{
    public string SupportID;
    public string Request;
    public string Response;
    public bool IsRead;
    public NewSupportForInbox(string NSupportID, string NRequest, string NResponse, bool NIsRead)
    {
        SupportID = NSupportID;
        Request = NRequest;
        Response = NResponse;
        IsRead = NIsRead;
    }
}
public class SupportInbox : MonoBehaviour
{
    [Header("Scripts")]
    public DBManagementForMain DB;
    public User UserManager;
    [Header("GameObject")]
    public GameObject SupportInboxObject;
    [Header("Images")]
    public Image InboxItem;
    public List<NewSupportForInbox> SupportList = new List<NewSupportForInbox>();
    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        SupportInboxObject = GameObject.FindWithTag("SupportInbox");

        DB.GetSupport();
        StartCoroutine(CheckForSupportInbox());
        

        
    }
    IEnumerator CheckForSupportInbox()
    {
        // WaitUntil re-checks each frame and the rows are built only once, so only entries present
        // when the first one appears get rows.
        yield return new WaitUntil(() => SupportList.Count > 0);
        GetSupportList();
    }
    public void AddSupport(string NSupportID, string NRequest, string NResponse, bool NIsRead)
    {
        SupportList.Add(new NewSupportForInbox(NSupportID, NRequest, NResponse, NIsRead));
    }
    public void GetSupportList()
    {
        int counter = 1;
        foreach (var item in SupportList)
        {
            // Entries with an empty response are skipped and do not advance the counter, so
            // answered rows stay evenly spaced.
            if(item.Response != string.Empty)
            {
                // Passing true keeps world position when reparenting, so the scale is reset to 1
                // right after.
                Image inboxItem = Instantiate(InboxItem, SupportInboxObject.transform, true);
                inboxItem.rectTransform.localScale = new Vector3(1, 1, 1);
                // Rows sit 200 units apart starting at -300: counter 1 gives y -300, counter 2
                // gives -500.
                inboxItem.rectTransform.anchoredPosition = new Vector2(0, -100 - 200 * counter);
                inboxItem.GetComponent<SupportDetails>().SupportTitle = item.Request;
                inboxItem.GetComponent<SupportDetails>().SupportDetail = item.Response;
                inboxItem.GetComponent<SupportDetails>().SupportIsRead = item.IsRead;
                inboxItem.GetComponent<SupportDetails>().SupportID = item.SupportID;
                // The container's height grows by 240 units for each row added, keeping its width
                // unchanged.
                SupportInboxObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SupportInboxObject.GetComponent<RectTransform>().sizeDelta.x,
                SupportInboxObject.GetComponent<RectTransform>().sizeDelta.y + 240);
                counter += 1;
                
            }
        }
    }
}
