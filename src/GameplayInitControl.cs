/*
 * Caches the sibling GameController component when the object wakes.
 */
using UnityEngine;

public class GameplayInitControl : MonoBehaviour
{
    GameController gameController;
    void Awake()
    {
        gameController = GetComponent<GameController>();
    }

    void Start()
    {

    }
}
