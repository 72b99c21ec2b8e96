/*
 * Each frame, sets the Facebook button's label from the User singleton's Facebook ids and disables
 * the button once both ids are set.
 */
using Firebase.Auth;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookLogin : MonoBehaviour {
	public Button FacebookLoginButton;
	public Text FacebookLoginText;
	public User UserManager; 

	private void Awake(){
        UserManager = Singleton<User>.Instance;
	}

	private void Update(){
		// Both ids must be non-empty. The else branch changes only the label and never sets
		// interactable back to true.
		if(UserManager.FBID!= string.Empty && UserManager.FBUserID != string.Empty){
			gameObject.GetComponent<Button>().interactable = false;
			FacebookLoginText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("fbconnected");
		}else{
			FacebookLoginText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("fbconnect");
		}
	}

}
