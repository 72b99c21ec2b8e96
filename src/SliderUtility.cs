/*
 * Scales lobby boards as the horizontal scrollbar moves, so the current board shrinks from 1
 * toward 0.8 while its neighbour grows. The 0–1 scrollbar range is split into equal steps of
 * scrollbarThreshold, one per gap between boards; highlightedBoard and sliderCounter mark the
 * current step and prevScrollbarValue its start. After a release, once scrolling slows, the
 * scrollbar is tweened to SnapLocationValue, which is saved to PlayerPrefs and restored in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


//For lobby scrollers
public class SliderUtility : MonoBehaviour
{
    public List<GameObject> boards;
    public Scrollbar lobbyScrollbar;
    public int highlightedBoard;
    public float scrollbarThreshold;
    public float prevScrollbarValue;
    public int sliderCounter;
    public  GameObject Shrinking;
    public GameObject Expanding;
    public ScrollRect scrollRect;
    public bool slowingDown;
    /// <summary>
    /// Scrollbar value of the board to settle on; it is set to a step start once the next board's
    /// scale overtakes the current one.
    /// </summary>
    public float SnapLocationValue;

    // Start is called before the first frame update
    void Start()
    {
        lobbyScrollbar = GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>();
        SetScrollbarThreshold();

        // GetFloat returns 0 when nothing was saved, so a first launch starts at the first board.
        SnapLocationValue = PlayerPrefs.GetFloat("SnapValue");
        lobbyScrollbar.value = SnapLocationValue;
       
    }

    void Update()
    {
        //To slow down scroll view
        if (Mathf.Abs(scrollRect.velocity.x) < 150 && slowingDown){
            // Tweens to the snap value over 0.2 s once horizontal velocity falls below 150 after a
            // release; clearing slowingDown keeps it to one tween per release.
            DOTween.To(() => lobbyScrollbar.value, x => lobbyScrollbar.value = x, SnapLocationValue, 0.2f);
            slowingDown = false;
        }

        if(Input.GetMouseButtonUp(0)){
            slowingDown = true;
        }

        if(Input.GetMouseButtonDown(0)){
            // A new press cancels a pending snap, so the tween never fights a drag.
            slowingDown = false;
        }

        //for sizing when scrolling right
        if (prevScrollbarValue < lobbyScrollbar.value && lobbyScrollbar.value >= 0f)
        {
            //Balance Sizing
            if (sliderCounter > 0)
            {
                Shrinking = boards[highlightedBoard];
                Expanding = boards[highlightedBoard + 1];
                // Scale follows progress through the current step. With 5 boards the step is 0.25;
                // at sliderCounter 1, prev 0.25 and value 0.375, the ratio is 0.125 / 0.25 = 0.5,
                // times 0.2 gives 0.1, so the current board becomes 0.9 and the next 0.9.
                boards[highlightedBoard].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f) - new Vector3(1f, 1f, 1f) * ((lobbyScrollbar.value - scrollbarThreshold * sliderCounter) / (prevScrollbarValue + scrollbarThreshold - scrollbarThreshold * sliderCounter) * 0.2f);
                boards[highlightedBoard + 1].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f) + new Vector3(1f, 1f, 1f) * ((lobbyScrollbar.value - scrollbarThreshold * sliderCounter) / (prevScrollbarValue + scrollbarThreshold - scrollbarThreshold * sliderCounter) * 0.2f);

                // Once the next board is larger, the halfway point is passed and the snap target
                // moves to the next step.
                if (boards[highlightedBoard].transform.localScale.x < boards[highlightedBoard + 1].transform.localScale.x)
                {
                    SnapLocationValue = prevScrollbarValue + scrollbarThreshold;
                    PlayerPrefs.SetFloat("SnapValue", SnapLocationValue);
                }
            }
             //For the first slider thingies
            else if (sliderCounter == 0)
            {
                Shrinking = boards[highlightedBoard];
                Expanding = boards[highlightedBoard + 1];
                // On the first step, prev is 0, so the ratio reduces to value over one step.
                boards[highlightedBoard].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f) - new Vector3(1f, 1f, 1f) * (lobbyScrollbar.value / (prevScrollbarValue + scrollbarThreshold) * 0.2f);
                boards[highlightedBoard + 1].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f) + new Vector3(1f, 1f, 1f) * (lobbyScrollbar.value / (prevScrollbarValue + scrollbarThreshold) * 0.2f);

                if (boards[highlightedBoard].transform.localScale.x < boards[highlightedBoard + 1].transform.localScale.x)
                {
                    SnapLocationValue = prevScrollbarValue + scrollbarThreshold;
                    PlayerPrefs.SetFloat("SnapValue", SnapLocationValue);
                }
            }

            //final
            if (lobbyScrollbar.value >= prevScrollbarValue + scrollbarThreshold)
            {
                highlightedBoard++;
                sliderCounter++;
                prevScrollbarValue += scrollbarThreshold;
                boards[highlightedBoard - 1].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }

        //for sizing when scrolling left
        if (prevScrollbarValue > lobbyScrollbar.value && lobbyScrollbar.value <= 1)
        {
            Shrinking = boards[highlightedBoard];
            Expanding = boards[highlightedBoard - 1];
            // Moving left gives a negative ratio: at sliderCounter 1, prev 0.25 and value 0.2 it
            // is -0.05 / 0.25 times 0.2 = -0.04, so the current board becomes 0.96 and the
            // previous 0.84.
            boards[highlightedBoard].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f) + new Vector3(1f, 1f, 1f) * ((lobbyScrollbar.value - scrollbarThreshold * sliderCounter) / (prevScrollbarValue + scrollbarThreshold - scrollbarThreshold * sliderCounter) * 0.2f);
            boards[highlightedBoard - 1].GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f) - new Vector3(1f, 1f, 1f) * ((lobbyScrollbar.value - scrollbarThreshold * sliderCounter) / (prevScrollbarValue + scrollbarThreshold - scrollbarThreshold * sliderCounter) * 0.2f);

            if (boards[highlightedBoard].transform.localScale.x < boards[highlightedBoard - 1].transform.localScale.x)
            {
                SnapLocationValue = prevScrollbarValue - scrollbarThreshold;
                PlayerPrefs.SetFloat("SnapValue", SnapLocationValue);
            }

            // Falling a full step below prev moves both counters and prev back one step.
            if (lobbyScrollbar.value <= prevScrollbarValue - scrollbarThreshold)
            {
                highlightedBoard--;
                sliderCounter--;
                prevScrollbarValue -= scrollbarThreshold;
            }
        }

        // At either end the step state is reset outright, so step counts line up with the first or
        // last board.
        if (lobbyScrollbar.value >= 1)
        {
            highlightedBoard = boards.Count - 1;
            sliderCounter = boards.Count - 1;
            prevScrollbarValue = 1f;

        }

        if (lobbyScrollbar.value <= 0)
        {
            highlightedBoard = 0;
            sliderCounter = 0;
            prevScrollbarValue = 0f;

        }

    }

    /// <summary>
    /// Sets the highlighted board to full size and opacity, and its neighbours, where present, to
    /// 0.8 scale and alpha 175.
    /// </summary>
    public void HiglightBoard(){

        boards[highlightedBoard].transform.localScale = new Vector3(1f, 1f, 1f);
        boards[highlightedBoard].GetComponent<Image>().color =  new Color32(255, 255, 255, 255);

        if (highlightedBoard > 0)
        {
            boards[highlightedBoard - 1].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            boards[highlightedBoard - 1].GetComponent<Image>().color = new Color32(255, 255, 255, 175);
        }

        if (highlightedBoard < boards.Count - 1)
        {
            boards[highlightedBoard + 1].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            boards[highlightedBoard + 1].GetComponent<Image>().color =new Color32(255, 255, 255, 175);
        }
    }

    public void SetScrollbarThreshold()
    {
        highlightedBoard = 0;
        // N boards have N - 1 gaps, e.g. 5 boards give a step of 0.25.
        scrollbarThreshold = 1f / (boards.Count - 1f);
    }
}
