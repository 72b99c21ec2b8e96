/*
 * Connects the button to DBManagementForMain.ForgotPassword, passing the PasswordInput text, and
 * logs a message instead when that field is empty.
 */
using JetBrains.Annotations;
using Firebase.Auth;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ForgotPassword : MonoBehaviour
{
    public DBManagementForMain DB;
    public InputField PasswordInput;
    public Button ForgotPasswordButton;


    private void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        
        ForgotPasswordButton.onClick.AddListener(ToManagement);
    }

    public void ToManagement()
    {


        // Only the empty string is rejected. Whitespace-only text is passed on unchanged.
        if (PasswordInput.text!=string.Empty)
        {
            DB.ForgotPassword(PasswordInput.text);
        }
        else
        {
            Debug.Log("Şifre alanı boş olamaz!");
        }
       
        
    }
}
