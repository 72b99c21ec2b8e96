/*
 * Signs the player in through the Facebook SDK and, for a guest account, moves that guest onto a
 * new account made from the Facebook profile. Awake caches the User and DBManagementForMain
 * singletons and starts the SDK. On init, login is requested only when the user has no Facebook
 * ids. A successful login triggers a Graph API request for name and e-mail, and DisplayEmail
 * stores them. If the user is an anonymous one without Facebook ids, DisplayEmail runs the DB
 * transfer and sign-up sequence with a random password. While this object is active, pressing Q
 * unlinks Facebook, logs out and loads the Lobby scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Auth;
using Facebook.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FacebookAuth : Singleton<FacebookAuth> {
	public User UserManager;
    public DBManagementForMain DB;
	public String FirstName;
	public string LastName;
	public String Email;
	public String Name;
    private void Awake()
    {
        
        // Awake fills these before the SDK is initialized, so SetInit and the later callbacks can
        // rely on them.
        UserManager = Singleton<User>.Instance;
        DB = Singleton<DBManagementForMain>.Instance;
        
        // FB.Init runs only when the SDK is not yet initialized, so SetInit is not called again
        // and no automatic login follows a second Awake.
        if (FB.IsInitialized==false) {
            FB.Init(SetInit, OnHideUnity, null);
        }
    }

    void SetInit()
    {
        // Both Facebook ids must be empty for login to start; if either is set, the player is
        // treated as already linked.
        if (UserManager.FBID == string.Empty && UserManager.FBUserID == string.Empty)
        {
            FBlogin();
        }
    }
    
    /// <summary>
    /// Hide callback for the SDK: time scale 0 freezes time-based game updates while the SDK UI
    /// covers the game, and 1 restores normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown) {
        if (!isGameShown) {
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
    
    public void FBlogin()
    {
        // Read permissions requested: the basic profile plus e-mail, which the /me query below
        // needs.
        var list = new List<string> { "public_profile", "email" };
        FB.LogInWithReadPermissions(list,AuthCallBack);
    }

    public void FBLogout()
    {
        FB.LogOut();
        Debug.Log("zaten facebook'ta login! çıkış yapılıyor");
        
        
    }
    
    private void AuthCallBack(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
        }
        else
        {
            Debug.Log("logged in");
            // Graph API call for the name and e-mail fields; DisplayEmail receives the result.
            FB.API("/me?fields=name,email",HttpMethod.GET,DisplayEmail);
            
        }
    }

    private void DisplayEmail(IResult result)
    {
        Debug.Log("Email: " + result.ResultDictionary["email"]);
        Debug.Log("Name: " + result.ResultDictionary["name"]);
        Email = result.ResultDictionary["email"].ToString();
        Name = result.ResultDictionary["name"].ToString();

        // Conversion needs all four conditions: a non-empty UserID, UserType exactly "anonymous",
        // and empty FBID and FBUserID.
        if (UserManager.UserID != string.Empty && UserManager.UserType =="anonymous" && UserManager.FBID == string.Empty && UserManager.FBUserID == string.Empty)
        {
            Debug.Log("facebook'a guest ile olan süreç başlatılıyor");
            String password = CreateRandomPassword();
            //transfer bilgiler
            DB.TransferGuestInformation();
           // The DB steps run in this order: transfer guest data, delete and edit the deleted
           // user, log out with both flags false, then sign up with the Facebook e-mail, name and
           // generated password, passing empty strings for the last two arguments.
           DB.DeleteUser();
           DB.EditDeleteUser();
           DB.LogoutProcess(false,false);
           DB.DoSignupAfterGuestProcess(Email, Name, password, "", "");
           DB.TransferStatus = false;
           StartCoroutine(FacebookSDK());
        }
        else
        {
            var token = Facebook.Unity.AccessToken.CurrentAccessToken;
        }

    }

    /// <summary>
    /// Builds the password from 16 bytes of the system cryptographic random generator.
    /// </summary>
    private static string CreateRandomPassword()
    {
        var bytes = new byte[16];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(bytes);
        }
        // Hex form with the dashes removed, in lowercase: bytes 0A FF give "0A-FF", then "0aff".
        // Sixteen bytes give 32 characters.
        return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
    }

    IEnumerator FacebookSDK()
    {
        
        yield return new WaitForSeconds(1.5f);
        var token = Facebook.Unity.AccessToken.CurrentAccessToken;
    }

    
    private void Update()
    {
        // GetKeyUp is true only in the frame the Q key is released, so the sequence runs once per
        // press.
        if (Input.GetKeyUp("q"))
        {
            DB.UnlinkFacebookLogin();
            Facebook.Unity.FB.LogOut();
            Debug.Log("facebook'tan çıkış yapılıyor");
           SceneManager.LoadScene("Lobby");
        }
    }
}
