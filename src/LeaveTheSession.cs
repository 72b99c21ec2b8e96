using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LeaveTheSession : MonoBehaviour, IPointerClickHandler
{
    public DBManagementForMain DB;
    public User user;
    public string P1Status;
    public string P2Status;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        user = Singleton<User>.Instance;
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        EventManager.TriggerResetEvents();
        if (!user.IsBotOn)
        {
            if (user.PlayerID == "PlayerA")
            {
                P1Status = "gl";
                P2Status = "gw";
                user.ResultPlayer1 = "gl";
            }
            else if (user.PlayerID == "PlayerB")
            {
                P1Status = "gw";
                P2Status = "gl";
                user.ResultPlayer2 = "gl";
            }
            DB.SetWinnerLoser(P1Status, P2Status);
            DB.FinishGame();
        }
        else
        {
            user.PlayerID = "PlayerA";
            user.ResultPlayer1 = "gl";
            user.ResultPlayer2 = "gw";
            SceneManager.LoadScene("Result");
        }
    }

    #endregion
}
