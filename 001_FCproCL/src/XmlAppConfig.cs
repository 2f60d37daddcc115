/*
 * Typed settings store built on the AppConfig ConfigFile base. InitConfig declares a General and a
 * WebService section with default values, and each property reads or writes one named entry in
 * those sections. The settings file and the default log live in a folder under the common
 * application data directory, named by ApplicationName; both path helpers create that folder when
 * called. The password is stored only in encrypted form: the setter passes it through
 * Crypting.Crypt and the getter through Crypting.Decrypt, so callers get plain text, or an empty
 * string if decryption fails.
 */
using System;
using System.Linq;
using System.Text;

using AppConfig;
using System.IO;

namespace FCpro_CL
{
  class XmlAppConfig : ConfigFile
  {
    /// <summary>
    /// Both sections are null until InitConfig runs. Every property indexes them by key, so each
    /// key string must match the one passed to AddProperty.
    /// </summary>
    public ConfigSection General { get; private set; }
    public ConfigSection WebService { get; private set; }

    /// <summary>
    /// Field initializers run before the base constructor, so crypt is ready even if InitConfig
    /// runs during base construction.
    /// </summary>
    Crypting crypt = new Crypting();

    #region Properties
    /// <summary>
    /// Both coordinates default to -1, so an unset position reads as (-1, -1).
    /// </summary>
    public System.Drawing.Point ZonePos
    {
      get
      {
        return new System.Drawing.Point(General["ZonePosX"].IntValue, General["ZonePosY"].IntValue);
      }
      set
      {
        General["ZonePosX"].IntValue = value.X;
        General["ZonePosY"].IntValue = value.Y;
      }
    }

    public string Url
    {
      get
      {
        return WebService["Url"].StringValue;
      }
      set
      {
        WebService["Url"].StringValue = value;
      }
    }

    public string UserName
    {
      get
      {
        return WebService["UserName"].StringValue;
      }
      set
      {
        WebService["UserName"].StringValue = value;
      }
    }

    public string Password
    {
      get
      {
        return crypt.Decrypt(WebService["Password"].StringValue);
      }
      set
      {
        WebService["Password"].StringValue = crypt.Crypt(value);
      }
    }

    public string Profile
    {
      get
      {
        return WebService["Profile"].StringValue;
      }
      set
      {
        WebService["Profile"].StringValue = value;
      }
    }

    public int MaxPages
    {
      get
      {
        return WebService["MaxPagesToProcess"].IntValue;
      }
      set
      {
        WebService["MaxPagesToProcess"].IntValue = value;
      }
    }

    public int Timeout
    {
      get
      {
        return WebService["TimeoutToProcess"].IntValue;
      }
      set
      {
        WebService["TimeoutToProcess"].IntValue = value;
      }
    }

    public int Threads
    {
      get
      {
        return WebService["Threads"].IntValue;
      }
      set
      {
        WebService["Threads"].IntValue = value;
      }
    }

    /// <summary>
    /// Index into Program.languages: 0 follows the OS, 1 is en-US, and higher values are installed
    /// cultures.
    /// </summary>
    public int Language
    {
      get
      {
        return General["Language"].IntValue;
      }
      set
      {
        General["Language"].IntValue = value;
      }
    }

    public string LOGpath
    {
      get
      {
        return General["LOGpath"].StringValue;
      }
      set
      {
        General["LOGpath"].StringValue = value;
      }
    }   

    public string LOGname
    {
      get
      {
        return General["LOGname"].StringValue;
      }
      set
      {
        General["LOGname"].StringValue = value;
      }
    }
   
    /// <summary>
    /// Only the value 1 makes Main log the command line.
    /// </summary>
    public int WriteCommLine
    {
      get
      {
        return General["WriteCommLine"].IntValue;
      }
      set
      {
        General["WriteCommLine"].IntValue = value;
      }
    }

    /// <summary>
    /// The /err option can replace this in memory for one run.
    /// </summary>
    public string ErrorFolderPath
    {
      get
      {
        return General["ErrorFolderPath"].StringValue;
      }
      set
      {
        General["ErrorFolderPath"].StringValue = value;
      }
    }

    #endregion

    /// <summary>
    /// Names both the settings folder and the default log file name.
    /// </summary>
    protected override string ApplicationName
    {
      get { return "FileConverterPro-CL"; }
    }

    public override void Load(string file)
    {
      base.Load(file);
    }

    /// <summary>
    /// Key names and types here must match the indexers used in the properties. The Password
    /// default is stored already encrypted, so the getter's Decrypt returns it as plain text.
    /// </summary>
    protected override void InitConfig()
    {
      base.InitConfig();

      General = AddSection("General", false, "General configuration settings");
      WebService = AddSection("WebService", false, "Webservice configuration");

      // General
      General.AddProperty("ZonePosX", typeof(int), -1);
      General.AddProperty("ZonePosY", typeof(int), -1);
      General.AddProperty("Language", typeof(int), 0);
      General.AddProperty("LOGpath", typeof(string), "");
      General.AddProperty("LOGname", typeof(string), "");
      General.AddProperty("WriteCommLine", typeof(int), 0);
      General.AddProperty("ErrorFolderPath", typeof(string), "");
      // WebService
      WebService.AddProperty("Url", typeof(string), "https://ocr-server.example:8007/FileConverterProSOAP");
      WebService.AddProperty("UserName", typeof(string), "admin");
      WebService.AddProperty("Password", typeof(string), crypt.Crypt("<default-password>"));
      WebService.AddProperty("Profile", typeof(string), "");
      WebService.AddProperty("MaxPagesToProcess", typeof(int), 1000);
      WebService.AddProperty("TimeoutToProcess", typeof(int), 10);
      WebService.AddProperty("Threads", typeof(int), 5);
    }

    /// <summary>
    /// Creates the folder on every call so that callers can write into it at once; the path is
    /// joined with backslashes.
    /// </summary>
    public string GetAppSettingsPath()
    {
      string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + ApplicationName;
      System.IO.Directory.CreateDirectory(folder);
      return folder;
    }

    public string GetAppSettingsFilePath()
    {
      return GetAppSettingsPath() + "\\FCpro-CLSettings.xml";
    }

    /// <summary>
    /// Blank LOGpath or LOGname values are replaced with defaults and written back into the
    /// settings in memory. With both blank the result is the settings folder plus \LOG, then
    /// ApplicationName, then .txt.
    /// </summary>
    public string GetLOGFilePath()
    {
      if (LOGpath == null)
        LOGpath = "";
      if (LOGpath.Trim().Length == 0)
      {
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + ApplicationName;
        System.IO.Directory.CreateDirectory(folder);
        LOGpath = folder;
      }
      if (LOGname == null)
        LOGname = "";
      if (LOGname.Trim().Length == 0)
      {
        LOGname = "LOG" + ApplicationName;
      }

      return LOGpath + "\\" + LOGname + ".txt";
    }
  }

  /// <summary>
  /// Turns strings into Base64 ciphertext and back with a Rijndael key and IV derived from a
  /// generated string and a fixed salt.
  /// </summary>
  class Crypting
  {
    internal Crypting() { }
    /// <summary>
    /// Builds the same 64-character string on every call from fixed starting values, so Crypt and
    /// Decrypt always derive the same key.
    /// </summary>
    private string Text()
    {
      char[] s = new char[64];
      int i, j = 37, k = 101;

      for (i = 0; i < 64; i++)
      {
        s[i] = (char)(32 + (j * j + j + k + 17) % 32);

        j += 2 * k % 331;
        k += 2 * j % 133;
      }
      return new string(s);
    }

    internal string Crypt(string s)
    {
      return Encrypt(s, Text());
    }

    internal string Decrypt(string s)
    {
      return Decrypt(s, Text());
    }

    /// <summary>
    /// Closing the CryptoStream writes the final padded block into memoryStream, so ToArray must
    /// come after Close or the last block would be missing.
    /// </summary>
    private byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
    {
      // Create a MemoryStream that is going to accept the
      // encrypted bytes

      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
      if (memoryStream == null) return null;

      // Create a symmetric Rijndael encryptor object.

      System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
      rijndael.Key = Key;  //not for stream caching
      rijndael.IV = IV;
      System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, rijndael.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

      // Write the byte array to the crypto stream and flush it.
      cryptoStream.Write(clearData, 0, clearData.Length);

      cryptoStream.Close();
      byte[] result = memoryStream.ToArray();
      return result;
    }

    /// <summary>
    /// A wrong key or corrupted input makes Close throw when the padding is checked; the string
    /// overload catches that.
    /// </summary>
    private byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
    {
      // Create a MemoryStream that is going to accept the
      // decrypted bytes

      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

      // Create a symmetric algorithm.


      System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();

      rijndael.Key = Key;  //not for stream caching
      rijndael.IV = IV;

      System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, rijndael.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);


      // Write the byte array to the crypto stream and flush it.
      cryptoStream.Write(cipherData, 0, cipherData.Length);

      cryptoStream.Close();
      byte[] result = memoryStream.ToArray();

      return result;
    }

    /// <summary>
    /// Text is encoded as UTF-16 (Encoding.Unicode). PasswordDeriveBytes hands out successive bytes
    /// from one stream, so the first 32 bytes become the key and the next 16 the IV; Decrypt must
    /// request them in the same order and sizes.
    /// </summary>
    private string Encrypt(string clearText, string Password)
    {
      byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
      System.Security.Cryptography.PasswordDeriveBytes pwd = new System.Security.Cryptography.PasswordDeriveBytes(Password, new byte[] { 0X01, 0X02, 0X03, 0X04, 0X05, 0X06, 0X07, 0X08, 0X09, 0X0A, 0X0B, 0X0C, 0X0D });

      byte[] encryptedData = Encrypt(clearBytes, pwd.GetBytes(32), pwd.GetBytes(16));
      if (encryptedData == null) return "";
      return Convert.ToBase64String(encryptedData);
    }

    /// <summary>
    /// Any exception, such as text that is not Base64 or a failed padding check, returns an empty
    /// string instead of propagating.
    /// </summary>
    private string Decrypt(string cipherText, string Password)
    {
      try
      {
        byte[] cipherBytes = Convert.FromBase64String(cipherText);
        System.Security.Cryptography.PasswordDeriveBytes pwd = new System.Security.Cryptography.PasswordDeriveBytes(Password, new byte[] { 0X01, 0X02, 0X03, 0X04, 0X05, 0X06, 0X07, 0X08, 0X09, 0X0A, 0X0B, 0X0C, 0X0D });
        byte[] decryptedData = Decrypt(cipherBytes, pwd.GetBytes(32), pwd.GetBytes(16));
        return System.Text.Encoding.Unicode.GetString(decryptedData);
      }
      catch
      {
      }
      return "";
    }
  }
}
