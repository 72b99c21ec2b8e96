using System.Collections;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Wires the chat input to Firebase and shows both players' messages as text clouds or emojis.
/// </summary>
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
        sendButtonImage = SendButton.GetComponent<Image>();
        SendButton.onClick.AddListener(() => Send(Message.text));
        // The opponent listener is attached only when a room ID is set, so no opponent messages
        // arrive outside a room.
        if (UserManager.ActiveRoomID != string.Empty)
        {
            // Listens to the other player's slot: PlayerA reads "p2", any other player ID reads
            // "p1".
            string other = UserManager.PlayerID == "PlayerA" ? "p2" : "p1";
            DB.RoomReference.Child(UserManager.ActiveRoomID).Child("Chat").Child(other).ValueChanged += ShowOpponentMessage;
        }
    }

    /// <summary>
    /// Sends a typed text, a quick message's language key or an emoji's text, and shows it in this
    /// player's cloud (Texts[0]) or emoji.
    /// </summary>
    public void Send(string message)
    {
        // Empty input is neither sent nor shown.
        if (message == string.Empty)
            return;
        DB.SendChatMessage(message);
        Show(true, message);
        Message.text = string.Empty;
    }

    void ShowOpponentMessage(object sender, ValueChangedEventArgs args)
    {
        // A null snapshot value becomes empty and is ignored, so a cleared chat slot shows
        // nothing.
        string message = args.Snapshot.Value == null ? string.Empty : args.Snapshot.Value.ToString();
        if (message != string.Empty && UserManager.Chat)
            Show(false, message);
    }

    /// <summary>
    /// An emoji text shows as that player's emoji; a quick message in this player's language; any
    /// other text as it is, in that player's cloud (Texts[1] for the opponent) for chatCloudPopup seconds.
    /// </summary>
    void Show(bool me, string message)
    {
        GameplayText board = GameObject.Find("Params").GetComponent<GameplayText>();
        if (UserManager.EmojiTexts.Contains(message))
        {
            Singleton<EmojiManagement>.Instance.EmojiController(me, message, board.MyEmoji, board.OtherEmoji);
            return;
        }
        Text cloud = Texts[me ? 0 : 1];
        cloud.text = Extentions.ControlChatTextIsExist(message) ? message.GetLangValue() : message;
        StartCoroutine(HideCloud(cloud, cloud.text));
    }

    IEnumerator HideCloud(Text cloud, string shown)
    {
        yield return new WaitForSeconds(Constants.chatCloudPopup);
        // Clears the cloud only if it still shows this message, so an older timer never wipes a
        // newer message.
        if (cloud.text == shown)
            cloud.text = string.Empty;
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
