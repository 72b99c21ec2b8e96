/*
 * One inbox row: Start shortens the title for display and wires the row image's button to
 * GoDetails. GoDetails copies this row's ID, title and detail into the User singleton and opens
 * the read view through the first MenuManager found. Update sets the read or unread sprite from
 * SupportIsRead every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportDetails : MonoBehaviour
{
    [Header("Scripts")]
    public DBManagementForMain DB;
    public User UserManager;
    [Header("Text")]
    public string SupportID;
    public Text SupportTitleText;
    public string SupportTitle;
    public Text SupportDetailText;
    public string SupportDetail;
    [Header("Image")]
    public Image SupportIsReadImage;

    public bool SupportIsRead;
    public Sprite Read;
    public Sprite Unread;
    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        SupportIsReadImage.GetComponent<Button>().onClick.AddListener(GoDetails);

        // Titles of 32 or more characters keep their first 32 plus an ellipsis, so a 40-character
        // title shows as 35 characters; shorter titles get the ellipsis appended too.
        if(SupportTitle.Length >= 32)
        SupportTitleText.text = SupportTitle.Substring(0, 32) + "...";
        else
        SupportTitleText.text = SupportTitle + "...";
    }
    public void GoDetails()
    {
        UserManager.SupportID = SupportID;
        UserManager.SupportTitle = SupportTitle;
        UserManager.SupportDetail = SupportDetail;

        GameObject.FindObjectOfType<MenuManager>().OpenReadSupportMessage();
    }

    // Update is called once per frame
    void Update()
    {
        if (SupportIsRead == false)
        {
            SupportIsReadImage.sprite = Unread;

        }
        else
        {
            SupportIsReadImage.sprite = Read;
        }
    }
}
