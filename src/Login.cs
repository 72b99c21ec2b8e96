/*
 * On button click, hands the e-mail and password InputField objects to DBManagementForMain and
 * calls DoLogin.
 */
using JetBrains.Annotations;
using Firebase.Auth;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
    public DBManagementForMain DB;
    public FirebaseAuth auth;
    public InputField EmailInput;
    public InputField PasswordInput;
    public Button LoginButton;


    private void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        
        LoginButton.onClick.AddListener(ToManagement);
    }

    public void ToManagement()
    {
        // The fields are assigned before DoLogin, which takes no arguments. The components are
        // passed, not their current text.
        DB.LoginPassword = PasswordInput;
        DB.LoginEmail = EmailInput;
        DB.DoLogin();
        
    }
}
