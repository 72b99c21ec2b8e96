/*
 * At start, an anonymous user gets the guest-login sprite and an enabled button, and any other
 * user type gets the tournament sprite and a disabled button; UserType is compared with the enum's
 * name as a string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuestLogin : MonoBehaviour
{
    public Sprite GuestLoginSprite;
    public Sprite TournamentSprite;
    public Image guestloginimage;
    // Start is called before the first frame update
    void Start()
    {
        if (Singleton<User>.Instance.UserType == LoginType.anonymous.ToString())
        {
            guestloginimage.sprite = GuestLoginSprite;
            this.gameObject.GetComponent<Button>().enabled = true;
        }
        else
        {
            guestloginimage.sprite = TournamentSprite;
            this.gameObject.GetComponent<Button>().enabled = false;
        }
    }
}
