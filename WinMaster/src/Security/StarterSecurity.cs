/*
 * Controls access to the starter through password-checked dialogs, reading and storing user
 * information only through the get and set delegates handed to the constructor. Unlock, lock and
 * password change each show a dialog given the stored salt, hash and VerifyPassword. On OK, unlock
 * and lock change the access level on the object the getter returns, while a password change
 * passes a fresh salt and hash back through the setter. Each access change raises
 * StarterSecurityEvent with the new level and writes a status log line.
 */
using System;

using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

using WinMaster;
using WinMaster.Database;

namespace WinMaster.Security
{
  public class StarterSecurity
  {
    public event StarterSecurityEventHandler StarterSecurityEvent;
    public delegate void StarterSecurityEventHandler(object sender, StarterSecurityEventArgs e);

    public delegate void SetUserInfoDelegate(UserInformation userInfo);
    public delegate UserInformation GetUserInfoDelegate();

    private GetUserInfoDelegate getUserInfoDelegate;
    private SetUserInfoDelegate setUserInfoDelegate;

    public StarterSecurity(GetUserInfoDelegate pGetUserInfoDelegate, SetUserInfoDelegate pSetUserInfoDelegate)
    {
      getUserInfoDelegate = pGetUserInfoDelegate;
      setUserInfoDelegate = pSetUserInfoDelegate;

      StarterSecurityEventHandler evt;
      // The getter is called here, so it must already return valid user information when the
      // object is built.
      StarterSecurityEventArgs args = new StarterSecurityEventArgs(pGetUserInfoDelegate().UserAccessLevel);
      evt = StarterSecurityEvent;

      if (evt != null)
        evt(this, args);

    }

    public bool UnlockStarter()
    {
      StarterSecurityEventArgs args = null;

      StarterSecurityEventHandler evt;

      UserInformation userInfo;

      bool unlocked = false;

      UnlockDialog dlg;
      DialogResult dr;

      userInfo = getUserInfoDelegate();

      // Hook onto the delegate function as we have to ask for the hash and salt before we can verify the password.      
      UnlockDialog.VerifyPasswordDelegate vpDelegate = new UnlockDialog.VerifyPasswordDelegate(VerifyPassword);

      dlg = new UnlockDialog(userInfo.Salt, userInfo.Hash, vpDelegate);
      dr = dlg.ShowDialog();

      if (dr == DialogResult.OK)
      {
        
        // Fetched again after the dialog closes, so the new level is set on whatever the getter
        // returns at that point.
        userInfo = getUserInfoDelegate();
        
        // The dialog's UnlockUntilRelock choice selects FullControl; otherwise the level is
        // ControlOnce. In both cases the level is set on the fetched object and is not passed to
        // the setter.
        if (dlg.UnlockUntilRelock == true)
        {
          userInfo.UserAccessLevel = StarterAccess.FullControl;
          args = new StarterSecurityEventArgs(StarterAccess.FullControl);
          StatusLog.LogStatus(DatabaseManager.GetString("mb_full_starter_control"));
          WinMasterMessage.ShowInfo(DatabaseManager.GetString("mb_full_starter_control"));
        }
        else
        {
          userInfo.UserAccessLevel = StarterAccess.ControlOnce;
          args = new StarterSecurityEventArgs(StarterAccess.ControlOnce);
          StatusLog.LogStatus(DatabaseManager.GetString("mb_one_cmnd_starter_control"));
          WinMasterMessage.ShowInfo(DatabaseManager.GetString("mb_one_cmnd_starter_control"));
        }

        if (args != null)
        {
          evt = StarterSecurityEvent;
          if (evt != null)
            evt(this, args);
          unlocked = true;
        }

      }

      // True only when the dialog closed with OK; a cancelled dialog leaves the level unchanged
      // and raises no event.
      return unlocked;

    }

    public bool LockStarter()
    {
      StarterSecurityEventHandler evt;
      UserInformation userInfo;

      bool locked = false;

      userInfo = getUserInfoDelegate();

      LockDialog.VerifyPasswordDelegate vpDelegate = new LockDialog.VerifyPasswordDelegate(VerifyPassword);

      LockDialog dialog = new LockDialog(userInfo.Salt, userInfo.Hash, vpDelegate);

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // Unlike UnlockStarter, no flag from the dialog matters here: any OK result drops the
        // level to MonitorOnly.
        UserInformation ui = getUserInfoDelegate();
        ui.UserAccessLevel = StarterAccess.MonitorOnly;
        locked = true;
        StarterSecurityEventArgs args = new StarterSecurityEventArgs(StarterAccess.MonitorOnly);
        evt = StarterSecurityEvent;
        if (evt != null)
          evt(this, args);
        StatusLog.LogStatus(DatabaseManager.GetString("mb_starter_locked"));
        WinMasterMessage.ShowInfo(DatabaseManager.GetString("mb_starter_locked"));
      }

      return locked;

    }

    /// <summary>
    /// The dialog is given the current salt, hash and VerifyPassword; only its OK result leads to a
    /// new salt and hash being stored.
    /// </summary>
    public void SetPassword()
    {

      UserInformation userInfo = getUserInfoDelegate();

      PasswordDialog.VerifyPasswordDelegate vpDelegate = new PasswordDialog.VerifyPasswordDelegate(VerifyPassword);

      PasswordDialog dialog = new PasswordDialog(userInfo.Salt, userInfo.Hash, vpDelegate);

      if (dialog.ShowDialog() == DialogResult.OK)
      {

        // Generate a new salt
        Guid str = Guid.NewGuid();
        // A new GUID string, 36 characters in its default format, salts every password change, so
        // the same password gives a different hash each time.
        string salt = str.ToString();

        string pswd = dialog.NewPassword;

        // Same scheme as GetMD5Hash and VerifyPassword: UTF-8 bytes of the password followed by
        // the salt, an MD5 digest, then Base64 text. The 16-byte digest always encodes to 24
        // characters ending in "==".
        byte[] passwordAndSalt = new UTF8Encoding().GetBytes(pswd + salt);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(passwordAndSalt);
        string hash = Convert.ToBase64String(hashBytes);

        userInfo.Hash = hash;
        userInfo.Salt = salt;

        setUserInfoDelegate(userInfo);

        StatusLog.LogStatus(DatabaseManager.GetString("mb_password_changed"));
        WinMasterMessage.ShowInfo(DatabaseManager.GetString("mb_password_changed"));

      }

    }
    public StarterAccess AccessLevel
    {
      get
      {
        return getUserInfoDelegate().UserAccessLevel;
      }
    }

    /// <summary>
    /// Drops to MonitorOnly without a dialog or password, raising the event and logging like
    /// LockStarter but showing no message box.
    /// </summary>
    public void SetMonitorOnlyAccess()
    {
      UserInformation ui = getUserInfoDelegate();
      ui.UserAccessLevel = StarterAccess.MonitorOnly;
      StarterSecurityEventHandler evt;
      StarterSecurityEventArgs args = new StarterSecurityEventArgs(StarterAccess.MonitorOnly);
      evt = StarterSecurityEvent;
      if (evt != null)
        evt(this, args);

      StatusLog.LogStatus(DatabaseManager.GetString("mb_starter_locked"));

    }

    /// <summary>
    /// Given a clear text password and a salt (as a string i.e. Guid) return a Base64 encoded MD5 Hash
    /// </summary> 
    /// <param name="password"></param>
    /// <param name="saltAsString"></param>
    /// <returns cref="System.String">Base64 encoded MD5 hash for the given password and salt.</returns>
    public static string GetMD5Hash(string password, string saltAsString)
    {
      byte[] passwordAndSalt = new UTF8Encoding().GetBytes(password + saltAsString);

      MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
      byte[] hashBytes = md5.ComputeHash(passwordAndSalt);
      string hash = Convert.ToBase64String(hashBytes);

      return hash;

    }

    /// <summary>
    /// Recomputes the hash from the typed password and the given salt and compares it with the
    /// stored hash; each dialog receives this method as its callback.
    /// </summary>
    private bool VerifyPassword(string password, string salt, string hash)
    {
      bool isPswdOK = false;

      // Encode the password.
      byte[] passwordAndSalt = new UTF8Encoding().GetBytes(password + salt);

      MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
      byte[] hashBytes = md5.ComputeHash(passwordAndSalt);

      string hashStr = Convert.ToBase64String(hashBytes);

      // Exact, case-sensitive comparison of the Base64 texts, so the stored hash must be in the
      // same Base64 form this method produces.
      if (hashStr == hash)
        isPswdOK = true;

      return isPswdOK;

    }

  }

}
