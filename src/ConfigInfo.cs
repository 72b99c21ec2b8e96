/*
 * Holds shared configuration as one instance: database URL, name, board text, chat, emoji, filter
 * and language lists, bot names, and the avatar numbers offered to male and female players.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigInfo : Singleton<ConfigInfo>
{
    #region Public Variables
    public string FirebaseDBURL = Constants.FirebaseDBURL;
    public string Name;
    public string Boards;
    public List<string> BadWords;
    public List<string> ChatTexts;
    public List<string> EmojiTexts;
    public List<string> BotNamesMale;
    public List<string> BotNamesFemale;
    public List<string> LanguageStrings;
    /// <summary>
    /// The two avatar lists share no number, and 22 and 23 appear in neither list.
    /// </summary>
    public List<int> AvatarMale = new List<int> {
        1, 2, 6, 7, 8, 9, 10, 11, 12,
        14, 15, 17, 18, 19, 25
    };
    public List<int> AvatarFemale = new List<int> {
        3, 4, 5, 13,
        16, 20, 21, 24
    };

    #endregion

    #region Player info

    public int BoardCount;

    #endregion

    #region Important List in Game Mechanics
    public List<string> D1;
    public List<string> D2;

    #endregion
}
