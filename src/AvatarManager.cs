/*
 * Every frame, sets the player's avatar in the UI from the User singleton. Players without a
 * Facebook ID get a sprite loaded from Resources by avatar name. Facebook players get the stored
 * texture in a RawImage sized by a device flag and game state, while the sprite image is shrunk to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarManager : MonoBehaviour
{

	public User UserManager;
	void Start()
	{
        UserManager = Singleton<User>.Instance;
	}
	void Update()
	{
        // An empty FBID takes the sprite path; the "default" avatar leaves whatever sprite the
        // image already has.
        if (UserManager.FBID == string.Empty)
        {
            if (UserManager.Avatar != "default") {
            // Loads by lowercased name, e.g. avatar "Cat" loads "Avatars/cat"; the tag lookup and
            // load repeat every frame.
            GameObject.FindWithTag("Avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatars/" + UserManager.Avatar.ToLower());
            }
        }
        else
        {
            // An isIpad value of 0, which is also what GetInt returns when the key was never
            // saved, gives 175 px; otherwise 350 px while in Play state and 250 px elsewhere.
            if (PlayerPrefs.GetInt("isIpad")==0)
            {
				// Zero size hides the sprite avatar so only the Facebook picture is visible.
				GameObject.FindWithTag("Avatar").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(0, 0);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(175, 175);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().texture = UserManager.FacebookAvatar;
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(175, 175);
			} else if (UserManager.GameState == GameState.Play)
			{
				GameObject.FindWithTag("Avatar").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(0, 0);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(350, 350);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().texture = UserManager.FacebookAvatar;
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(350, 350);
			}
            else
            {
				GameObject.FindWithTag("Avatar").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(0, 0);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(250, 250);
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().texture = UserManager.FacebookAvatar;
				GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(250, 250);

			}
		}
    }
}
