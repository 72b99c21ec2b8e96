/*
 * Drives the game's account flows end to end through scripted UI commands, then checks the
 * database, the shown screen and the host output. Each test calls Play.Fresh and waits five
 * seconds before acting, after which a guest user already exists. The SignUp and LogIn helpers
 * fill the menu inputs, submit, and wait three seconds for the account change. Play.Uid is read
 * again after every sign-up, log-in or log-out, because each of these can switch the current user
 * id.
 */
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Opens the sign-up menu, types e-mail, user name and password into their inputs, clicks
    /// sign-up, and waits three seconds. It returns Play.Do's result, which no caller here uses.
    /// </summary>
    static string SignUp(string email, string name, string password)
    {
        return Play.Do("click OpenSignUp",
            "type Canvas/SignUpMenu/EmailInput " + email,
            "type Canvas/SignUpMenu/UserNameInput " + name,
            "type Canvas/SignUpMenu/PasswordInput " + password,
            "click Canvas/SignUpMenu/SignupButton", "wait 3");
    }

    /// <summary>
    /// Does the same as SignUp on the log-in menu, which has no user-name field.
    /// </summary>
    static void LogIn(string email, string password)
    {
        Play.Do("click OpenLoginMenu",
            "type Canvas/LoginMenu/EmailInput " + email,
            "type Canvas/LoginMenu/PasswordInput " + password,
            "click Canvas/LoginMenu/LoginButton", "wait 3");
    }

    [Fact]
    public void SignUpMakesARegisteredUser()
    {
        Play.Fresh();
        // The wait lets startup finish so a guest account exists before any menu is used.
        Play.Do("wait 5");
        SignUp("ada@example.com", "Ada", "secret1");
        string uid = Play.Uid;
        Assert.Equal("registered", (string)Play.Db($"Users/{uid}/UserType"));
        Assert.Equal("ada@example.com", (string)Play.Db($"Users/{uid}/Email"));
        // A brand-new registered account starts with 2000 coins; the guest test builds its 3500 on
        // this amount.
        Assert.Equal(2000, (int)Play.Db($"Users/{uid}/Progression/Coins"));
        Assert.Contains("UserName: Ada", Play.Show());

        // Reusing an e-mail that is already registered must fail and show the LoginFail window.
        SignUp("ada@example.com", "Other", "secret2");
        Assert.Contains("window LoginFail", Play.Show());
        // The failure window has to be closed before the menus take the next sign-up.
        Play.Do("click CloseCurrentWindow", "wait 1");
        // An empty password fails the same way as a duplicate e-mail.
        SignUp("bob@example.com", "Bob", "");
        Assert.Contains("window LoginFail", Play.Show());
    }

    [Fact]
    public void GuestKeepsCoinsAndSettingsWhenSigningUp()
    {
        Play.Fresh();
        Play.Do("wait 5");
        string guest = Play.Uid;
        // Host.Run executes these calls on the game's side. The two-second wait lets the coin and
        // avatar writes land before the guest is converted.
        Host.Run(() => { EconomyManager.Instance.SetCoin(1500); DBManagementForMain.Instance.EditAvatar("avatar3"); });
        Play.Do("wait 2");
        SignUp("ada@example.com", "Ada", "secret1");
        string uid = Play.Uid;
        Assert.NotEqual(guest, uid);
        // Converting a guest deletes the guest's record instead of keeping it beside the new one.
        Assert.Null(Play.Db($"Users/{guest}"));
        // Coins carry over and add up: the guest's 1500 plus the sign-up's 2000 gives 3500.
        Assert.Equal(3500, (int)Play.Db($"Users/{uid}/Progression/Coins"));
        Assert.Equal("avatar3", (string)Play.Db($"Users/{uid}/UserSettings/Avatar"));
        Assert.Contains("Coins: 3500", Play.Show());
    }

    [Fact]
    public void LogInNeedsTheRightPassword()
    {
        Play.Fresh();
        Play.Do("wait 5");
        SignUp("ada@example.com", "Ada", "secret1");
        string ada = Play.Uid;
        // Logging out switches to a different user id.
        Play.Do("click LogoutButton/LogoutButton", "wait 3");
        Assert.NotEqual(ada, Play.Uid);

        // A wrong password and an empty password both fail with LoginFail; only the correct one
        // restores the original uid.
        LogIn("ada@example.com", "wrong");
        Assert.Contains("window LoginFail", Play.Show());
        Play.Do("click CloseCurrentWindow", "wait 1");
        LogIn("ada@example.com", "");
        Assert.Contains("window LoginFail", Play.Show());
        Play.Do("click CloseCurrentWindow", "wait 1");
        LogIn("ada@example.com", "secret1");
        Assert.Equal(ada, Play.Uid);
        Assert.Contains("UserName: Ada", Play.Show());
    }

    [Fact]
    public void LogOutMakesANewGuest()
    {
        Play.Fresh();
        // As a guest, the logout button opens the log-in menu instead of logging out.
        Play.Do("wait 5", "click LogoutButton/LogoutButton");
        Assert.Contains("window LoginMenu", Play.Show());
        Play.Do("click CloseCurrentWindow", "wait 1");
        SignUp("ada@example.com", "Ada", "secret1");
        Play.Do("click LogoutButton/LogoutButton", "wait 3");
        // After a registered user logs out, a fresh anonymous guest appears with default name and
        // prices and no purchases or achievements.
        Assert.Equal("anonymous", User.Instance.UserType);
        Assert.Equal("anonymous", (string)Play.Db($"Users/{Play.Uid}/UserType"));
        string show = Play.Show();
        Assert.Contains("UserName: Guest", show);
        Assert.Contains("BoardRange: $6.99", show);
        Assert.Empty(User.Instance.IAPIDs);
        Assert.Empty(User.Instance.achievementIDs);
    }

    [Fact]
    public void PasswordChangeAndResetMail()
    {
        Play.Fresh();
        Play.Do("wait 5");
        SignUp("ada@example.com", "Ada", "secret1");
        // Submitting a password change with an empty field shows no PasswordChanged window.
        Play.Do("click OpenForgotPasswordContent", "click Canvas/ForgotPassword/ForgotPasswordButton", "wait 1");
        Assert.DoesNotContain("window PasswordChanged", Play.Show());
        Play.Do("type Canvas/ForgotPassword/PasswordInput newsecret", "click Canvas/ForgotPassword/ForgotPasswordButton", "wait 1");
        Assert.Contains("window PasswordChanged", Play.Show());
        Play.Do("click CloseCurrentWindow", "click LogoutButton/LogoutButton", "wait 3");
        LogIn("ada@example.com", "newsecret");
        Assert.Contains("UserName: Ada", Play.Show());

        Play.Do("click OpenResetPasswordContent", "type Canvas/ResetPassword/EmailInput ada@example.com", "click Canvas/ResetPassword/ResetPasswordButton", "wait 1");
        Assert.Contains("window EmailSent", Play.Show());
        // The reset mail is only reported on the host output, which is where the test looks for
        // it.
        Assert.Contains("password reset e-mail sent to ada@example.com", Host.Output);
        Play.Do("click CloseCurrentWindow", "click OpenResetPasswordContent", "type Canvas/ResetPassword/EmailInput nobody@example.com", "click Canvas/ResetPassword/ResetPasswordButton", "wait 1");
        // An address with no account leads to the CouldntConnect window, not EmailSent.
        Assert.Contains("window CouldntConnect", Play.Show());
    }
}
