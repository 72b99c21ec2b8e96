/*
 * Handles a click on the leave control: it resets game events and records the leaving player as
 * the loser. For an online match it does this through the database; for a bot match it sets the
 * results locally and loads the Result scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LeaveTheSession : MonoBehaviour, IPointerClickHandler
{
    public DBManagementForMain DB;
    public User UserManager;
    public string P1Status;
    public string P2Status;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        EventManager.TriggerResetEvents();
        // Online, the clicking player gets "gl" and the opponent "gw"; if PlayerID matches neither
        // seat, both statuses keep their previous values when written.
        if (!UserManager.IsBotOn)
        {
            if (UserManager.PlayerID == "PlayerA")
            {
                P1Status = "gl";
                P2Status = "gw";
                UserManager.ResultPlayer1 = "gl";
            }
            else if (UserManager.PlayerID == "PlayerB")
            {
                P1Status = "gw";
                P2Status = "gl";
                UserManager.ResultPlayer2 = "gl";
            }
            DB.SetWinnerLoser(P1Status, P2Status);
            DB.FinishGame();
        }
        else
        {
            UserManager.PlayerID = "PlayerA";
            UserManager.ResultPlayer1 = "gl";
            UserManager.ResultPlayer2 = "gw";
            SceneManager.LoadScene("Result");
        }
    }

    #endregion
}
