/*
 * Sets up the logout button according to account type. For an anonymous user it shows the login
 * sprite and localized "Login" label; for any other user, the logout sprite and "Logout" label.
 * DoLogout follows the same split: other users run LogoutProcess(true, true), and anonymous users
 * get the login menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logout : MonoBehaviour {
    public Button LogoutButton;
    public Sprite logoutimage;
    public Sprite loginImage;
    public Text MyText;
    public DBManagementForMain DB;
    public MenuManager menuManager;

    public void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        LogoutButton.onClick.AddListener(DoLogout);
        
        // Exact comparison with "anonymous". A null or different UserType gets the logout look.
        if (User.Instance.UserType == "anonymous")
        {
            MyText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("Login");
            LogoutButton.GetComponent<Image>().sprite = loginImage;
        }
        else
        {
            LogoutButton.GetComponent<Image>().sprite = logoutimage;
            MyText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("Logout");
        }
	    
        
    }

    public void DoLogout()
    {
        // Any exception from the logout or the menu call is caught and only logged, so it does not
        // escape the click handler.
        try
        {
            if (User.Instance.UserType!="anonymous")
            {
                DB.LogoutProcess(true,true);
            }
            else
            {
                menuManager.OpenLoginMenu();
            }
        }
        catch
        {
            Debug.Log("logout olunamadı!!!");
        }
    }

    /// <summary>
    /// Unlike DoLogout, always runs the logout whatever the UserType.
    /// </summary>
    public void GuestLogout()
    {
        DB.LogoutProcess(true,true);
    }
}
