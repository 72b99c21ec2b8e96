/*
 * Shows a chat emoji on one of two UI images. The Me flag picks either the local player's image or
 * the opponent's, that image is resized to 100 by 100, and its sprite is taken from the EmojiList
 * of the GameplayText component on the scene object named Params. Each of twelve emoji codes maps
 * to one fixed list index, so EmojiList must hold at least twelve sprites in that order. The
 * component keeps no state between calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class EmojiManagement : Singleton<EmojiManagement>
{
    /// <summary>
    /// Only the image chosen by Me is read or written, so the other Image argument is left alone in
    /// that call. An EmojiName that matches no code leaves that image's sprite as it was, but the
    /// image has still been resized.
    /// </summary>
    public void EmojiController(bool Me, string EmojiName, Image MyTempEmoji, Image OtherTempEmoji)
    {
        if (Me)
        {
            MyTempEmoji.rectTransform.sizeDelta = new Vector2(100f, 100f);

            // Codes are matched exactly, colons and case included. ::bless:: maps to index 0 and
            // ::angry:: to index 11, and each code in between takes the next index in the order
            // written.
            if (EmojiName == "::bless::" )
            {
                // GameObject.Find returns only an active object, so if Params is inactive or
                // absent the GetComponent call throws before any sprite is set.
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[0];
            }
            else if (EmojiName == "::cool::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[1];
            }
            else if (EmojiName == "::evil::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[2];
            }
            else if (EmojiName == "::happy::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[3];
            }
            else if (EmojiName == "::laugh::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[4];
            }
            else if (EmojiName == "::love::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[5];
            }
            else if (EmojiName == "::rich::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[6];
            }
            else if (EmojiName == "::sad::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[7];
            }
            else if (EmojiName == "::silly::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[8];
            }
            else if (EmojiName == "::sleepy::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[9];
            }
            else if (EmojiName == "::wow::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[10];
            }
            else if (EmojiName == "::angry::")
            {
                MyTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[11];
            }
            
        }
        else
        {
            // Mirrors the branch above index for index, so any change to the emoji order or any
            // new code has to be made in both branches for both players to see the same sprite.
            OtherTempEmoji.rectTransform.sizeDelta = new Vector2(100f, 100f);

            if (EmojiName == "::bless::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[0];
            }
            else if (EmojiName == "::cool::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[1];
            }
            else if (EmojiName == "::evil::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[2];
            }
            else if (EmojiName == "::happy::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[3];
            }
            else if (EmojiName == "::laugh::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[4];
            }
            else if (EmojiName == "::love::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[5];
            }
            else if (EmojiName == "::rich::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[6];
            }
            else if (EmojiName == "::sad::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[7];
            }
            else if (EmojiName == "::silly::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[8];
            }
            else if (EmojiName == "::sleepy::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[9];
            }
            else if (EmojiName == "::wow::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[10];
            }
            else if (EmojiName == "::angry::")
            {
                OtherTempEmoji.sprite = GameObject.Find("Params").GetComponent<GameplayText>().EmojiList[11];
            }
            
        }
        
    }

}
