using UnityEngine;
using UnityEngine.UI;

public class ReadSupport : MonoBehaviour {
    public DBManagementForMain DB;
    public User UserManager;
    public string SupportID;
	public Text SupportDetailText;
	public string SupportDetail;

	/// <summary>
	/// Marks User.SupportID as read each time the window opens. The detail text is copied from User every frame.
	/// </summary>
	void OnEnable () {
		DB = Singleton<DBManagementForMain>.Instance;
		UserManager = Singleton<User>.Instance;
		DB.EditSupportRead(UserManager.SupportID, true);
	}
	
	void Update ()
    {
		SupportDetailText.text = UserManager.SupportDetail;
	}
}
