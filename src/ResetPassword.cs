/*
 * Connects the button to DBManagementForMain.ResetPassword with the e-mail field's text, and logs
 * a message instead when the field is empty.
 */
using JetBrains.Annotations;
using Firebase.Auth;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetPassword : MonoBehaviour
{
    public DBManagementForMain DB;
    public InputField EmailInput;
    public Button ResetPasswordButton;


    private void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        
        ResetPasswordButton.onClick.AddListener(ToManagement);
    }

    public void ToManagement()
    {


        // Only an empty string is refused. Spaces or a malformed address are passed on as typed.
        if (EmailInput.text!=string.Empty)
        {
            DB.ResetPassword(EmailInput.text);
        }
        else
        {
            Debug.Log("Email alanı boş olamaz!");
        }
        
       
    }
}
