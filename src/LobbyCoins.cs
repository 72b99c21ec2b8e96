using UnityEngine;

public class LobbyCoins : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
   
}
