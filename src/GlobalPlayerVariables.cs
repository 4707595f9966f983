/*
 * Holds the player's username, password and login state in static fields that other code can read,
 * and keeps this object alive across scene loads. Start reads these values from PlayerPrefs and
 * decrypts the stored password. Update then saves them every 30 seconds and, while LoggedIn,
 * checks the server every 300 seconds. A non-success reply loads the Login scene. The AES helpers
 * convert the password to and from the Base64 text kept in PlayerPrefs.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System;
using System.Text;

public class GlobalPlayerVariables : MonoBehaviour
{

    public static string username = string.Empty;
    public static string password = string.Empty;
    public static bool savepassword = false;

    public const string gameVersion = "1.0";

    public static bool HasLoaded = false;
    public static bool LoggedIn = false;

    private float timer;
    private float timerLogin;

    private float timerReset = 30f;
    private float timerLoginReset = 300f;

    private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

    private string authToken;

    /// <summary>
    /// Each character takes 4 random bytes read as a UInt32 modulo 26, so a value of 27 gives index
    /// 1, 'B'.
    /// </summary>
    private string Randomizer(int size)
    {
        char[] chars = new char[size];
        byte[] buffer = new byte[4];
        for (int i = 0; i < size; i++)
        {
            _rng.GetBytes(buffer);
            chars[i] = _chars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)_chars.Length)];
        }
        return new string(chars);
    }
    // Use this for initialization
    void Start()
    {
        authToken = Randomizer(64);
        // A missing key reads as 0, so saving the password is off until 1 is stored.
        savepassword = ((PlayerPrefs.GetInt("savepassword") == 1) ? true : false);
        username = PlayerPrefs.GetString("username");
        // The password is decrypted only when one is stored and saving is enabled; otherwise the
        // flag is reset to 0.
        if (PlayerPrefs.GetString("password") != string.Empty && savepassword)
        {
            password = AES_decrypt(PlayerPrefs.GetString("password"));
        }
        else
        {
            PlayerPrefs.SetInt("savepassword", 0);
        }
        HasLoaded = true;

        // Both timers start full, so the first save comes after 30 seconds and the first online
        // check after 300.
        timer = timerReset;
        timerLogin = timerLoginReset;
        
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        timer -= Time.deltaTime;

        // The timer is reset to the full interval rather than carrying over the overshoot.
        if (timer < 0)
        {
            Debug.Log("Saving Player");
            PlayerPrefs.SetString("username", GlobalPlayerVariables.username);
            // When saving is off an empty string is stored, which Start and AES_decrypt both treat
            // as no password.
            PlayerPrefs.SetString("password", savepassword ? GlobalPlayerVariables.AES_encrypt(GlobalPlayerVariables.password) : string.Empty);
            timer = timerReset;
        }

        if (LoggedIn)
        {
            timerLogin -= Time.deltaTime;

            if (timerLogin < 0)
            {
                Debug.Log("Checking Player");
                //Let's check to make sure we are still logged in and not logged in somewhere else
                string status = DataServer.checkOnlineStatus(username, password, authToken);

                // Any reply other than exactly "Successful" ends the session.
                if (status != "Successful")
                {
                    LoggedIn = false;
                    Application.LoadLevel("Login");
                }

                timerLogin = timerLoginReset;
            }
        }
    }

    private void OnGUI()
    {
        string controlName = gameObject.GetHashCode().ToString();
        GUI.SetNextControlName(controlName);
        // The field has zero size, sits off-screen at (-10,-10) and has a maximum length of 0.
        Rect rect = new Rect(-10, -10, 0, 0);
        GUI.TextField(rect, String.Empty, 0);
    }

    #region encryption
    public static string AES_encrypt(string s)
    {
        RijndaelManaged cryptic = new RijndaelManaged();
        cryptic.KeySize = 256;
        cryptic.BlockSize = 256;
        cryptic.Padding = PaddingMode.PKCS7;
        cryptic.Key = ASCIIEncoding.Default.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000"); // 32 character for AES-256
        cryptic.IV = ASCIIEncoding.Default.GetBytes("REPLACE_WITH_32_CHAR_AES_IV_0000"); // 32 character seems to be the max for both

        // RijndaelManaged defaults to CBC mode, so this matches the explicit CBC setting in
        // AES_decrypt.
        ICryptoTransform encryptor = cryptic.CreateEncryptor(cryptic.Key, cryptic.IV);

        byte[] encrypt;

        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
				byte[] clearBytes = System.Text.Encoding.UTF8.GetBytes(s);
                cs.Write(clearBytes, 0, clearBytes.Length);
            }
            // Read only after the CryptoStream is disposed, because disposal writes the final
            // padded block; a 5-byte password gives 32 bytes, or 44 Base64 characters.
            encrypt = ms.ToArray();
        }

        return System.Convert.ToBase64String(encrypt);
    }
    public static string AES_decrypt(string s)
    {
        // An empty input is returned unchanged, matching the empty value Update stores.
        if (s == string.Empty)
        {
            return s;
        }

        RijndaelManaged cryptic = new RijndaelManaged();
        cryptic.KeySize = 256;
        cryptic.BlockSize = 256;
        cryptic.Mode = CipherMode.CBC;
        cryptic.Padding = PaddingMode.PKCS7;
        cryptic.Key = ASCIIEncoding.Default.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000"); // 32 character for AES-256
        cryptic.IV = ASCIIEncoding.Default.GetBytes("REPLACE_WITH_32_CHAR_AES_IV_0000"); // 32 character seems to be the max for both

        ICryptoTransform decryptor = cryptic.CreateDecryptor();

        byte[] decrypt;

        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
				// Input that is not valid Base64 makes FromBase64String throw a FormatException.
				byte[] clearBytes = Convert.FromBase64String(s);
                cs.Write(clearBytes, 0, clearBytes.Length);
            }
            decrypt = ms.ToArray();
        }

        return System.Text.Encoding.UTF8.GetString(decrypt);
    }
	#endregion	
}
