/*
 * Drives one settings toggle. UserSettings chooses which of four User flags it controls: Music,
 * Sound, Chat or Autoroll. A click asks the database to store the opposite of the current User
 * value. Every frame, Update copies the current User flag into the button sprite and the toggle
 * Animator's "On" bool, so the display follows the User flags, not the click itself. If
 * UserSettings matches none of the four values, clicks and Update do nothing.
 */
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
        
        // The new value is the negation of the User flag at the moment of the click, so two quick
        // clicks before User changes both request the same value.
        if (UserSettings == UserSettings.Music)
        {
            DB.EditMusic(!UserManager.Music);
        } 
        else if (UserSettings == UserSettings.Sound)
        {
            DB.EditSound(!UserManager.Sound);
            // Sound also updates the SoundManager right away, instead of waiting for the next
            // Update.
            soundManager.ChangeSound();
            soundManager.OnOffSound();
        } 
        else if (UserSettings == UserSettings.Chat)
        {
            DB.EditChatPermission(!UserManager.Chat);
        }
        else if (UserSettings == UserSettings.Autoroll)
        {
            DB.EditAutoRoll(!UserManager.AutoRoll);
        }
    }

    /// <summary>
    /// Runs every frame and sets the sprite and animator whether or not the flag changed.
    /// </summary>
    void Update()
    {
        if (UserSettings == UserSettings.Music)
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
        else if (UserSettings == UserSettings.Sound)
        {
            if (UserManager.Sound)
            {
                gameObject.GetComponent<Image>().sprite = ActiveSetting;
                mytoggle.GetComponent<Animator>().SetBool("On", true);
                // For Sound, the flag is also pushed into SoundManager.isSoundOn and OnOffSound is
                // called on every frame, in both states.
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
        else if (UserSettings == UserSettings.Chat)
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
        else if (UserSettings == UserSettings.Autoroll)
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
