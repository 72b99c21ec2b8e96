/*
 * Static helpers used across the game: board point index arithmetic, player side swaps, number and
 * time formatting, MD5 hashing, Facebook picture addresses and lookups in the language
 * dictionaries. Several methods read shared singletons (User, OtherUser, LanguageInitManager), so
 * their results depend on the current user and language as well as on their arguments. The two
 * language methods share one mapping from code to dictionary, in which any unrecognised code falls
 * back to English.
 */
using System;
using System.Dynamic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;


public static class Extentions
{
    /// <summary>
    /// Mirrors a point index across the range 0 to 23, so point 0 becomes 23 and point 5 becomes
    /// 18, and applying it twice returns the original index.
    /// </summary>
    public static PointId GetReverseId(this PointId id)
    {
        return (PointId)(23 - (int)id);
    }



    /// <summary>
    /// One more than the mirrored index, giving 1 to 24 for points 0 to 23: point 5 yields 19 and
    /// point 23 yields 1.
    /// </summary>
    public static int GetCollectId(this PointId id)
    {
        return 24 - (int)id;
    }



    /// <summary>
    /// Position is set in world space while rotation and scale are set locally, so under a parent
    /// the object sits at the world origin and still takes on the parent's rotation and scale.
    /// </summary>
    public static void ResetTransformation(this Transform trans)
    {
        trans.position = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = new Vector3(1, 1, 1);
    }

    public static long GetLongTimeStamp(this DateTime now)
    {
        return (long)(DateTime.Now - DateTime.MinValue).TotalSeconds;
    }

    public static PlayerID PlayerIdConvert(this string playerID)
    {
        return Singleton<User>.Instance.PlayerID == "PlayerA" ? PlayerID.PlayerA : PlayerID.PlayerB;
    }

    public static PlayerID GetReverse(this PlayerID iD)
    {
        return iD == PlayerID.PlayerA ? PlayerID.PlayerB : PlayerID.PlayerA;
    }

    /// <summary>
    /// Uses integer division, which truncates, so 1500 gives 1K, 999999 gives 999K and 1999999
    /// gives 1M. An int tops out near 2.1 billion, so the B branch yields at most 2B, and negative
    /// values fall into the first branch and print in full.
    /// </summary>
    public static string LargeToShort(this int LargeNumber)
    {

        string ShortNumber;
        if (LargeNumber < 1000)
        {
            ShortNumber = LargeNumber.ToString();
        }
        else if (LargeNumber < 1000000)
        {
            ShortNumber = (LargeNumber / 1000).ToString() + "K";
        }
        else if (LargeNumber < 1000000000)
        {
            ShortNumber = (LargeNumber / 1000000).ToString() + "M";
        }
        else
        {
            ShortNumber = (LargeNumber / 1000000000).ToString() + "B";
        }

        return ShortNumber;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the input with MD5 and writes each of the 16 hash bytes as two
    /// lowercase hex digits, for example a byte of 10 becomes 0a. The result is 32 characters, so
    /// the final padding to 32 leaves it unchanged.
    /// </summary>
    public static string ToMd5(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes  
        using MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)  
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    /// <summary>
    /// Values above 15 drop by 15, so 20 becomes 5 and 16 becomes 1, and values below 15 pass
    /// through unchanged. Exactly 15 becomes 0 for PlayerB and stays 15 for any other PlayerID.
    /// </summary>
    public static int CollectNoFixer(this int collectNo)
    {
        if (collectNo > 15)
        {
            return collectNo - 15;
        }
        else if(collectNo == 15)
        {
            return Singleton<User>.Instance.PlayerID == "PlayerB" ? collectNo - 15 : collectNo;
        }
        else
        {
            return collectNo;
        }
        
    }

    /// <summary>
    /// Returns 2 raised to one less than the input: 1 gives 1, 3 gives 4 and 4 gives 8. An input of
    /// 0 gives 0.5, which the cast truncates to 0.
    /// </summary>
    public static int GetBetMultiply(this int powOfTwo)
    {
        return (int)Mathf.Pow(2, powOfTwo - 1);
    }

    /// <summary>
    /// Joins day, month, year, hour, minute and second with no zero padding and no separators, so
    /// the length of the result varies.
    /// </summary>
    public static string SetNowTimestamp()
    {
        string dateDay = System.DateTime.Now.Day.ToString();
        string dateMonth = System.DateTime.Now.Month.ToString();
        string dateYear = System.DateTime.Now.Year.ToString();
        string dateHour = System.DateTime.Now.Hour.ToString();
        string dateMinute = System.DateTime.Now.Minute.ToString();
        string dateSecond = System.DateTime.Now.Second.ToString();

        return dateDay + dateMonth + dateYear + dateHour + dateMinute + dateSecond;
    }

    /// <summary>
    /// Built like the timestamp above but from day, hour, minute and second only, after the Guest
    /// prefix, so two calls within the same second give the same name.
    /// </summary>
    public static string SetGuestUsername()
    {
        string dateDay = System.DateTime.Now.Day.ToString();
        string dateHour = System.DateTime.Now.Hour.ToString();
        string dateMinute = System.DateTime.Now.Minute.ToString();
        string dateSecond = System.DateTime.Now.Second.ToString();

        return "Guest" + dateDay + dateHour + dateMinute + dateSecond;
    }
    /// <summary>
    /// Builds a Graph API profile-picture address for the user's Facebook ID that asks for a 175 by
    /// 175 image. The other-user version differs only in reading OtherUser.
    /// </summary>
    public static string GetFacebookPhotoURL()
    {
        return "https://graph.facebook.com/" + Singleton<User>.Instance.FBUserID + "/picture?height=175&width=175";
    }

    public static string GetOtherUserFacebookPhotoURL()
    {
        return "https://graph.facebook.com/" + Singleton<OtherUser>.Instance.FBUserID + "/picture?height=175&width=175";
    }


    public static bool ControlChatTextIsExist(string LangKey)
    {
        System.Collections.Generic.Dictionary<string, string> Wiki;
        if (Singleton<LanguageInitManager>.Instance.Language == "tr")
        {
            Wiki = LanguageDictionary.TR;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "en")
        {
            Wiki = LanguageDictionary.EN;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "de")
        {
            Wiki = LanguageDictionary.DE;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "es")
        {
            Wiki = LanguageDictionary.ES;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "nl")
        {
            Wiki = LanguageDictionary.NL;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "fr")
        {
            Wiki = LanguageDictionary.FR;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "it")
        {
            Wiki = LanguageDictionary.IT;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "ru")
        {
            Wiki = LanguageDictionary.RU;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "po")
        {
            Wiki = LanguageDictionary.PO;
        }
        else
        {
            Wiki = LanguageDictionary.EN;
        }

        // Lets a caller check a key before calling GetLangValue, whose indexer throws
        // KeyNotFoundException for a key that is absent from the chosen dictionary.
        if (Wiki.ContainsKey(LangKey))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string GetLangValue(this string LangKey)
    {
        System.Collections.Generic.Dictionary<string, string> Wiki;
        if (Singleton<LanguageInitManager>.Instance.Language == "tr")
        {
            Wiki = LanguageDictionary.TR;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "en")
        {
            Wiki = LanguageDictionary.EN;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "de")
        {
            Wiki = LanguageDictionary.DE;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "es")
        {
            Wiki = LanguageDictionary.ES;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "nl")
        {
            Wiki = LanguageDictionary.NL;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "fr")
        {
            Wiki = LanguageDictionary.FR;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "it")
        {
            Wiki = LanguageDictionary.IT;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "ru")
        {
            Wiki = LanguageDictionary.RU;
        }
        else if (Singleton<LanguageInitManager>.Instance.Language == "po")
        {
            Wiki = LanguageDictionary.PO;
        }
        else
        {
            Wiki = LanguageDictionary.EN;
        }
        return Wiki[LangKey];
    }
        
}
