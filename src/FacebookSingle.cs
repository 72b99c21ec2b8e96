/*
 * Always starts a Facebook login and turns the returned profile into a new account that is then
 * linked to Facebook. Awake initializes the SDK on every call. Once init completes, login follows
 * with no check of stored ids. After a successful login, a Graph API request for name and e-mail
 * leads to DisplayEmail. DisplayEmail runs the DB transfer and sign-up steps using the current
 * access token. It then starts a coroutine that calls LinkFacebookAccount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Auth;
using Facebook.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class FacebookSingle : Singleton<FacebookSingle> {

	public User UserManager;
    public DBManagementForMain DB;
	public String FirstName;
	public string LastName;
	public String Email;
	public String Name;
	private void Awake()
	{
        UserManager = Singleton<User>.Instance;
        DB = Singleton<DBManagementForMain>.Instance;
        // Called on every Awake, whatever FB.IsInitialized reports.
        FB.Init(SetInit, OnHideUnity, null);
    }

    void SetInit()
    {
	     // Login starts straight after init, whatever Facebook ids the user already holds.
	     FBlogin();
    }
    
    private void OnHideUnity(bool isGameShown) {
        if (!isGameShown) {
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
    
    public void FBlogin()
    {
	    var list = new List<string> { "public_profile", "email" };
        FB.LogInWithReadPermissions(list,AuthCallBack);
    }
    
    private void AuthCallBack(IResult result)
    {
	    if (result.Error != null)
	    {
		    Debug.Log(result.Error);
	    }
	    else
	    {
		    // A result with no error can still leave no logged-in user. In that case nothing
		    // further happens.
		    if (FB.IsLoggedIn)
		    {
			    Debug.Log("logged in");
			    FB.API("/me?fields=name,email",HttpMethod.GET,DisplayEmail);
		    }
	    }
    }

    private void DisplayEmail(IResult result)
    {
	    // A failed profile request, or one without an e-mail, gives nothing to sign up with.
	    if (result.Error != null || result.ResultDictionary == null || !result.ResultDictionary.ContainsKey("email"))
	    {
		    Debug.Log(result.Error);
		    return;
	    }
	    Debug.Log("Email: " + result.ResultDictionary["email"]);
	    Debug.Log("Name: " + result.ResultDictionary["name"]);
	    Email = result.ResultDictionary["email"].ToString();
	    Name = result.ResultDictionary["name"].ToString();
	    // Random password for the e-mail sign-up, 32 lowercase hex characters.
	    string password = CreateRandomPassword();
	    //yeni user kaydı 
	    var token = Facebook.Unity.AccessToken.CurrentAccessToken;
	    DB.TransferGuestInformation();
		DB.DeleteUser();
	    DB.EditDeleteUser();
	    DB.LogoutProcess(false,false);
	    // Unlike a plain guest sign-up, the access token string and the Facebook user id are
	    // passed along with the e-mail, name and password.
	    DB.DoSignupAfterGuestProcess(Email, Name, password, token.TokenString, token.UserId);
	    DB.TransferStatus = false;
	    // E-mail and name are passed by value, so a later change to the fields does not affect the
	    // coroutine.
	    StartCoroutine(FacebookSDK(Email, Name));
    }

    private static string CreateRandomPassword()
    {
	    var bytes = new byte[16];
	    using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
	    {
		    rng.GetBytes(bytes);
	    }
	    return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
    }

    /// <summary>
    /// Linking runs once the sign-up has made the account (its e-mail is the user's).
    /// </summary>
    IEnumerator FacebookSDK(String _Email,String _Name)
    {
	    // WaitUntil checks the condition once per frame using exact string equality. The coroutine
	    // keeps waiting as long as User.Email differs from the Facebook e-mail.
	    yield return new WaitUntil(() => UserManager.Email == _Email);
	    var token = Facebook.Unity.AccessToken.CurrentAccessToken;
	    DB.LinkFacebookAccount(token.TokenString,token.UserId,_Email,_Name);
	    
    }
    
}
