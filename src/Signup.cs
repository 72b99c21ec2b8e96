/*
 * Signup screen: Start wires the signup button to ToManagement and the Facebook button to
 * FBSingle. ToManagement hands the three input fields to DBManagementForMain. It then either
 * converts a guest account or does a plain signup.
 */
using UnityEngine;
using UnityEngine.UI;
public class Signup : MonoBehaviour
{
    [Header("Scripts")]
    public DBManagementForMain DB;
    public User UserManager;
    public FacebookSingle FacebookSingleManager;
    [Header("InputFields")]
    public InputField EmailInput;
    public InputField UserNameInput;
    public InputField PasswordInput;
    [Header("Buttons")]
    public Button SignupButton;
    public Button FBSingleButton;
    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;

        SignupButton.onClick.AddListener(ToManagement);
        FBSingleButton.onClick.AddListener(FBSingle);
    }
    public void FBSingle()
    {
        FacebookSingleManager = Singleton<FacebookSingle>.Instance;
    }
    public void ToManagement()
    {
 
        // The InputField components themselves are passed, not their text, so DB is given the
        // fields rather than a copy of what they hold now.
        DB.SignupUserName = UserNameInput;
        DB.SignupPassword = PasswordInput;
        DB.SignupEmail = EmailInput;
        // A logged-in anonymous user takes the guest path, whose calls run in this order before
        // TransferStatus is cleared; everyone else gets DoSignup.
        if(UserManager.UserID != string.Empty && UserManager.UserType == "anonymous")
        {
            DB.TransferGuestInformation();
            DB.DeleteUser();
            DB.EditDeleteUser();
            DB.LogoutProcess(false, false);
            DB.DoSignupAfterGuestProcess(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            DB.TransferStatus = false;
        }
        else
        {
            DB.DoSignup();
        }
        
        
        
    }
}
