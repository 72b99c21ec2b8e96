/*
 * Reveals a random fifth digit on this image when the hidden object's trigger touches it, then
 * hands the digit to the lucky scratch manager and asks it for the golden reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class FifthDigitScratch : MonoBehaviour
{
    public bool isScratchComplete;
    public int TheFifthDigit;

    public LuckyScratchManager luckyScratchManager;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    

    /// <summary>
    /// Each qualifying touch advances the scratch animation; the digit is drawn only once its
    /// Counter reads 8, and isScratchComplete then ignores further touches.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "HiddenObject" && !isScratchComplete){
            Destroy(GameObject.FindWithTag("LuckyScratchMousePointer"));
            gameObject.GetComponent<DynamicAnimation>().StartCoroutine("StepByStep");

            if(gameObject.GetComponent<DynamicAnimation>().Counter==8){
                isScratchComplete = true;
                // The int Random.Range excludes its top, so the digit is 1 to 9 and, for example,
                // a 7 shows Numbers[6].
                TheFifthDigit = Random.Range(1,10);
                gameObject.GetComponent<Image>().sprite = luckyScratchManager.Numbers[TheFifthDigit-1];
                luckyScratchManager.FifthDigit = TheFifthDigit;

                luckyScratchManager.GetGoldenReward();
            }

        }

    }
}
