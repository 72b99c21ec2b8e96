using UnityEngine;
using UnityEngine.UI;


public class ChatManager : MonoBehaviour {

    public DBManagementForMain DB;

    public User UserManager;

    public MenuManager menuManager;

    public Emoji Emojis;

    public Sprite[] EmojiIcons;

    public InputField Message;

    public Button SendButton;

    public Text[] Texts;

    private Image sendButtonImage;

    private void Start()
    {
        DB=Singleton<DBManagementForMain>.Instance;  /// Manager of Firebase
        UserManager =Singleton<User>.Instance ;  /// User Information And Calculations
        menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();  /// Menu Manager
    }

    void Update () {
        if (Message.text != string.Empty)
        {
            sendButtonImage.color = new Color32(247, 209, 71, 255);  // Yellow color when you write a text in the message input field
        }
        else
        {
            sendButtonImage.color = new Color32(255, 255, 255, 255); // White color when you do not write a text in the message input field
        }
    }




}
