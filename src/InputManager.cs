using DG.Tweening;
using UnityEngine;

public class InputManager : MonoBehaviour {

    private Camera camera;
    public GameController gameController;
    private GameObject dragChecker;
    CheckerController dragCheckerController;
    public bool isDrag;
    Vector2 touchStart;
    // flags
    const int onlyCheckersLayerMask = 1 << 9;
    const int onlyPointsLayerMask = 1 << 8;
    const int onlyCollectBarMask = 1 << 10;
    int generalMask = onlyPointsLayerMask | onlyCollectBarMask;   //1280  //bit 8 tahtadaki bölümlere karsilik geliyor kirmizi olanlarin hepsi id si 8 olcak sekilde ayarlanmis, 10 da collect bölümüne karşılık geliyor 
    /// <summary>
    /// The drag threshold scales with screen width: 1000 px gives 4 px. Integer division makes it 0
    /// below 250 px.
    /// </summary>
    int minDrag = Screen.width / 250;

    void Start()
    {
        camera = Camera.main;               // Ana kamerayı alıyor
        gameController = GetComponent<GameController>();    // GameController con.
        gameController.inputManager = this;   //input managerların içindeki inputManager variable's'u = bu class bilgisi
    }

    void Update () {
        // Touches are read only on this player's turn.
        if (TurnManager.Turn != gameController.Player)
            return;
        TouchControl();
    }

    void MouseControl()
    {
        if (Input.GetKey(KeyCode.Mouse0) && gameController.playableDices.Count > 0)
        {
            RayCastToChecker(Input.mousePosition);
        }


        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (dragChecker != null)
            {
                ConcludeDrag();
            }
            else if (gameController.playableDices.Count > 0)
            {
                RayCastToPoint(Input.mousePosition);
            }
        }
    }

    void TouchControl()
    {
        foreach (var touch in Input.touches)
        {

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchStart = touch.position;
                    break;
                // Stationary and Moved touches both go to RayCastToChecker, so a held finger keeps
                // the drag going.
                case TouchPhase.Stationary:
                    if (gameController.playableDices.Count > 0)
                        RayCastToChecker(touch.position);
                    break;
                case TouchPhase.Ended:
                    if (dragChecker != null)                                                // tasi suruklüyorsa ve drag checker da bir tur varsa
                    {
                        ConcludeDrag();
                    }
                    else if (gameController.playableDices.Count > 0)
                    {   
                        RayCastToPoint(touch.position);
                    }
                    break;
                case TouchPhase.Moved:
                    if (gameController.playableDices.Count > 0)
                    {
                        RayCastToChecker(touch.position);
                    }
                    break;
                // A cancelled touch ends the drag like a release, so the checker is not left held.
                case TouchPhase.Canceled:
                    if (dragChecker != null)
                    {
                        ConcludeDrag();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Starts a drag once the finger has moved more than minDrag on either axis over a checker.
    /// While a drag is held, it eases that checker toward the finger.
    /// </summary>
    void RayCastToChecker(Vector2 myInput)
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myInput), Vector2.zero, Mathf.Infinity, onlyCheckersLayerMask);  // Main kamera servgiyi cikarırken 2d casting yapıyor hangi tasa denk geliyorsa bilgilerini hit değişkenine kaydediyor
       
        if (hit.collider == null && dragChecker == null)   //Checcker uzerinden tiklanmadiysa ve suruklenen Checker ürünü yoksa goruntu daimi olarak kalıyor ve bu fonksiyon return yvpıyor
        {
            Debug.LogWarning("ret 1");
            return;
        }
        else if ((hit.collider == null && dragChecker != null) || (hit.collider != null && dragChecker != null))  // suruklenen bir checker var ve boste tiklandi ise, suruklenen bir checker varsa ve  bir checker ürüne tıklandıysa bu fonk. çalışıyor
        {
            Vector2 oldPos = dragChecker.transform.position;
            // Moves a share of the remaining distance each frame: at 60 fps, Time.deltaTime × 10
            // is about 1/6.
            oldPos = Vector2.Lerp(oldPos, Camera.main.ScreenToWorldPoint(myInput), Time.deltaTime * 10);  // x=screenMouse.x y=screenMouse.y lineerdirecek şekilde calisiyor
            dragChecker.transform.position = oldPos;
            
            
        }
        else if (hit.collider.tag == "Checkers") // ilk if suruklenen checkerde degilse  
        {
            if (dragChecker != null)  // dragcheckera ıstedigimiz kadar checker attiktan sonraki donguyu gerceklestiren kisim
            {
                Vector2 pos = Camera.main.ScreenToWorldPoint(myInput);
                dragChecker.transform.position = pos;
            }
            else if ((touchStart - myInput).x < -minDrag
                || (touchStart - myInput).x > minDrag
                || (touchStart - myInput).y < -minDrag
                || (touchStart - myInput).y > minDrag)
            {
                dragCheckerController = hit.collider.gameObject.GetComponent<CheckerController>();                            //CheckkContorl.cs ossile girildi CheckkContorl. 
                if (!gameController.IsHitChecker)
                {
                    // Only the top checker of its point, and only one owned by this player, can be
                    // picked up; otherwise the active checker is cleared.
                    if (dragCheckerController.owner.checkerStack.Peek().checkerController != dragCheckerController || dragCheckerController.playerOwner != gameController.Player)
                    { //dragCheckerController ownerin checkerstack.peek().checkercontrollerı, dragcheckerController oldugunu kontrol ediyo
                        dragChecker = null;
                        gameController.ChangeActiveChecker(null);  //sonra gameobjecti (tahtadaki taslar) null atiyor yani tasi sürüklemeyi bırakıyor
                        return;
                    }
                }
                else if (dragCheckerController.owner != null)
                {
                    return;
                }
                


                if (!gameController.IsHitChecker)
                {
                    dragChecker = hit.collider.gameObject;                                   //suruklenen olursa dragCheckeri 
                    isDrag = true;                                                              //dragi trye ceviriyo
                    gameController.ChangeActiveChecker(dragCheckerController.owner.checkerStack.Peek());
                    // The collect glow shows only when collecting is allowed and this checker can
                    // be collected.
                    if (gameController.CanCollect && gameController.IsCheckerAvailableToCollect())
                    {
                        gameController.gameUIController.BeforeCollectGlow();
                    }
                    gameController.ClearMovableMarks();
                    dragCheckerController.Activate();
                    dragCheckerController.owner.ActivatePoint(isDrag);  // pointcontroller owner ve checkerstack
                }
                else
                {
                    dragChecker = hit.collider.gameObject;                                   //suruklenen olursa dragCheckeri 
                    isDrag = true;                                                             //dragi trye ceviriyo
                    Debug.LogWarning("smth smth");
                }
            }
        }
    }

    void RayCastToPoint(Vector2 myInput)
    {
        
        RaycastHit2D hit = Physics2D.Raycast(camera.ScreenToWorldPoint(myInput), Vector2.zero, Mathf.Infinity, generalMask);

        // A tap on empty board clears the selection and shows the movable points again.
        if (hit.collider == null)
        {
            gameController.ChangeActiveChecker(null);
            gameController.ClearTargetMarks();
            gameController.AlertMovablePoints();
            return;
        }

        if (hit.collider.tag == "CollectBar")                  ///  if we click on collect bar call the collect checker for transition to CollectLine
        {
            gameController.CollectChecker();
        }
        else                                                    
        {
            // Any hit other than the collect bar is expected to carry a PointsController.
            hit.collider.gameObject.GetComponent<PointsController>().ActivatePoint(isDrag);
        }

        
    }

    void ConcludeDrag()
    {
        // Drag state is reset first, so input is released even when no checker controller was
        // picked.
        dragChecker = null;
        isDrag = false;
        if (dragCheckerController == null)
            return;
        gameController.gameUIController.EndCollectGlow();
        dragCheckerController.MoveDestination();
    }
}
