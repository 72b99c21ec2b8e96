/*
 * Writes a user's achievements, support requests and in-app purchases to a Firebase Realtime
 * Database, using references held by the DBManagementForMain singleton. Each public method reads
 * the user ID from the User singleton and does nothing when it is empty. Otherwise it reads a
 * whole top-level node, and only when that read completes without fault does it issue the write
 * under the user's ID. Start must run first, because it fills the DB and UserManager fields that
 * every method uses.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AddDB : Singleton<AddDB>
{
    public DBManagementForMain DB;
    public User UserManager;
    /// <summary>
    /// Holds the message from the last faulted read; successful calls leave it unchanged.
    /// </summary>
    public string LogMessage;

    // Start is called before the first frame update
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
    }
    public void AddAchievement(int AchievementKey)
    {
        var UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            FirebaseDatabase aFirebaseDatabase = FirebaseDatabase.DefaultInstance;
            aFirebaseDatabase.GetReference("Users").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "AddAchievement method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {

                    Dictionary<string, object> userData = new Dictionary<string, object>();
                    // The achievement number is both key and value, so adding the same achievement
                    // twice rewrites one child, and UpdateChildrenAsync leaves the user's other
                    // achievements in place.
                    userData[AchievementKey.ToString()] = AchievementKey;
                    DB.UserReference.Child(UserID).Child("Achievements").UpdateChildrenAsync(userData);
                    Debug.Log("Achievement DB'ye Eklendi!");
                    // The update task is not awaited, so this call runs as soon as the write is
                    // issued, not after it finishes.
                    DB.GetAchievements();
                }
            }
            );
        }
    }
    public void AddSupport(string SDetail)
    {
        var UserID = UserManager.UserID;
        if (UserID != string.Empty && SDetail != string.Empty)
        {
            FirebaseDatabase aFirebaseDatabase = FirebaseDatabase.DefaultInstance;
            aFirebaseDatabase.GetReference("Support").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "AddSupport method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {

                    // The request key is built from local time as two-digit day and month,
                    // four-digit year, two-digit 24-hour hour, minute and second, then three-digit
                    // milliseconds, giving seventeen digits while the year has four.
                    var Day = DateTime.Now.Day.ToString("00");
                    var Month = DateTime.Now.Month.ToString("00");
                    var Year = DateTime.Now.Year.ToString();
                    var Hour = DateTime.Now.Hour.ToString("00");
                    var Minute = DateTime.Now.Minute.ToString("00");
                    var Second = DateTime.Now.Second.ToString("00");
                    var NewSupportID = Day + Month + Year + Hour + Minute + Second + DateTime.Now.Millisecond.ToString("000");
                    Dictionary<string, object> userData = new Dictionary<string, object>();
                    userData["Request"] = SDetail;
                    // A new request is stored with an empty response and marked unread.
                    userData["Response"] = string.Empty;
                    userData["IsRead"] = false;
                    DB.SupportReference.Child(UserID).Child(NewSupportID).UpdateChildrenAsync(userData);
                    Debug.Log("Support DB'ye eklendi!");
                }
            }
            );
        }
    }
    public void AddIAP(string IAPKey)
    {
        var UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            FirebaseDatabase aFirebaseDatabase = FirebaseDatabase.DefaultInstance;
            aFirebaseDatabase.GetReference("Users").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "AddIAP method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {

                    Dictionary<string, object> userData = new Dictionary<string, object>();
                    // The product key doubles as its value, so recording the same key again
                    // rewrites one child instead of adding another.
                    userData[IAPKey] = IAPKey;
                    DB.UserReference.Child(UserID).Child("IAP").UpdateChildrenAsync(userData);
                    DB.EditIsCustomer(true);
                    Debug.Log("IAP Product DB'ye Eklendi!");
                    DB.GetIAPs();
                }
            }
            );
        }
    }
}
