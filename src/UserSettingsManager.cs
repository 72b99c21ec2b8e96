using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class UserSettingsManager : Singleton<UserSettingsManager>, IPointerClickHandler
{
    public DBManagementForMain DB;
    public User UserManager;
    public UserSettings UserSettings;
    public Sprite ActiveSetting;
    public Sprite PassiveSettings;
    public SoundManager soundManager;
    public GameObject mytoggle;
    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ChangeSound();
    }

    public void ChangeSound()
    {
        
        if (UserSettings.ToString() == "Music")
        {
            DB.EditMusic(UserManager.Music ? false : true);
        } 
        else if (UserSettings.ToString() == "Sound")
        {
            DB.EditSound(UserManager.Sound ? false : true);
            soundManager.ChangeSound();
            soundManager.OnOffSound();
        } 
        else if (UserSettings.ToString() == "Chat")
        {
            DB.EditChatPermission(UserManager.Chat ? false : true);
        }
        else if (UserSettings.ToString() == "Autoroll")
        {
            DB.EditAutoRoll(UserManager.AutoRoll ? false : true);
        }
    }

    void Update()
    {
        if (UserSettings.ToString() == "Music")
        {
            if (UserManager.Music)
            {
                gameObject.GetComponent<Image>().sprite = ActiveSetting;
                mytoggle.GetComponent<Animator>().SetBool("On", true);
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = PassiveSettings;
                mytoggle.GetComponent<Animator>().SetBool("On", false);
            }
        }
        else if (UserSettings.ToString() == "Sound")
        {
            if (UserManager.Sound)
            {
                gameObject.GetComponent<Image>().sprite = ActiveSetting;
                mytoggle.GetComponent<Animator>().SetBool("On", true);
                soundManager.isSoundOn = UserManager.Sound;
                soundManager.OnOffSound();
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = PassiveSettings;
                mytoggle.GetComponent<Animator>().SetBool("On", false);
                soundManager.isSoundOn = UserManager.Sound;
                soundManager.OnOffSound();
            }
        }
        else if (UserSettings.ToString() == "Chat")
        {
            if (UserManager.Chat)
            {
                gameObject.GetComponent<Image>().sprite = ActiveSetting;
                mytoggle.GetComponent<Animator>().SetBool("On", true);
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = PassiveSettings;
                mytoggle.GetComponent<Animator>().SetBool("On", false);
            }
        }
        else if (UserSettings.ToString() == "Autoroll")
        {
            if (UserManager.AutoRoll)
            {
                gameObject.GetComponent<Image>().sprite = ActiveSetting;
                mytoggle.GetComponent<Animator>().SetBool("On", true);
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = PassiveSettings;
                mytoggle.GetComponent<Animator>().SetBool("On", false);
            }
        }
    }
}
