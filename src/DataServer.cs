/*
 * Sends login, logout and online-status requests to a remote player API as form posts and turns
 * the replies into status strings. Each public method encrypts every field with AES_encrypt,
 * URL-escapes it, posts it through HttpPost and decrypts the reply with AES_decrypt, so both ends
 * must share the same key, IV, block size and padding. The public methods are static and catch
 * every exception themselves. Awake only keeps the hosting object alive across scene loads.
 */
using UnityEngine;

using System.Security.Cryptography;
using System.Net;
using System.IO;
using System.Text;


public class DataServer : MonoBehaviour{

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	public static string getLogin(string username, string password) {
		
		try {
			
		string user = WWW.EscapeURL(AES_encrypt(username));
		string pass = WWW.EscapeURL(AES_encrypt(password));
		string checkLogin = WWW.EscapeURL(AES_encrypt("Yes"));
		
		string result = AES_decrypt(DataServer.HttpPost("http://game-server.example/GameAPI/player.php", "1=" + user + "&2=" + pass + "&3=" + checkLogin + ""));
			
		// 1st is username is correct
		string[] resultParts = result.Split (';');
		
		// The reply is split on ';'. A first part equal to the username, compared
		// case-insensitively, means success; otherwise the second part is returned as the server's
		// message. A null reply, or a non-matching one without ';', throws, and the catch turns
		// that into the connection error text.
		if (resultParts[0].ToLower() == username.ToLower()) {
				return "Successful";
		}
		
		// function response part if any
		 return resultParts[1];
			
		} catch {
		return "Could not connect to server";	
		}
		
		
		}
		
		
		public static void Logout(string username, string password) {
			
			try {
				
			// Posts the same three fields as getLogin and only logs the decrypted reply; failures
			// are logged, not returned.
			string user = WWW.EscapeURL(AES_encrypt(username));
			string pass = WWW.EscapeURL(AES_encrypt(password));
			string checkLogin = WWW.EscapeURL(AES_encrypt("Yes"));
			
			string result = AES_decrypt(DataServer.HttpPost("http://game-server.example/GameAPI/player.php", "1=" + user + "&2=" + pass + "&3=" + checkLogin + ""));
			
			Debug.Log(result);
			
		} catch {
		
		Debug.Log ("Could not connect to server");	
		}
			
		}
		
		
		public static string checkOnlineStatus(string username, string password, string token) {
			
			
			try {
			
			string user = WWW.EscapeURL(AES_encrypt(username));
			string pass = WWW.EscapeURL(AES_encrypt(password));
			string checkLogin = WWW.EscapeURL(AES_encrypt("Yes"));
			// Works like getLogin with the token added as field 4, and the reply is read the same
			// way.
			string onlineToken = WWW.EscapeURL(AES_encrypt(token));
			
			string result = AES_decrypt(DataServer.HttpPost("http://game-server.example/GameAPI/player.php", "1=" + user + "&2=" + pass + "&3=" + checkLogin + "&4=" + onlineToken + ""));
		
		// 1st is username is correct
		string[] resultParts = result.Split (';');
		
		if (resultParts[0].ToLower() == username.ToLower()) {
				return "Successful";
		}
		
		// function response part if any
		 return resultParts[1];
			
		} catch {
		return "Could not connect to server";	
		}
			
		}
		
		
		/// AES ENCRYPTION FUNCTION ///
		// Encryption ////////////
		private static string AES_encrypt(string s) {
	        // The key and IV strings must each encode to 32 bytes under Encoding.Default to match
	        // the 256-bit key and block size. The mode is left at the default CBC, and zero
	        // padding fills the plaintext with 0 bytes up to a multiple of 32 bytes.
	        var csp = new RijndaelManaged();
	        csp.KeySize = (256);
	        csp.BlockSize = 256;
	        csp.Padding = PaddingMode.Zeros;
	        csp.Key = Encoding.Default.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_XXX"); //32key
	        csp.IV = Encoding.Default.GetBytes("AES_IV_PLACEHOLDER_32_BYTES_XXXX"); //32 IV
	
	        var transform = csp.CreateEncryptor(csp.Key, csp.IV);
	
	        byte[] encrypted;
	        using (var ms = new MemoryStream()) {
	            using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write)) {
	                var data = Encoding.UTF8.GetBytes(s);
	                cs.Write(data, 0, data.Length);
	            }
	            encrypted = ms.ToArray();
	        }
	        return System.Convert.ToBase64String(encrypted);
	    }
	/// AES DENCRYPTION FUNCTION ///
	    private static string AES_decrypt(string s)
	    {
	       var csp = new RijndaelManaged();
	       csp.KeySize = (256);
	       csp.BlockSize = (256);
	       csp.Mode = CipherMode.CBC;
	       csp.Padding = PaddingMode.Zeros;
	       csp.Key = Encoding.Default.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_XXX"); //32key
	       csp.IV = Encoding.Default.GetBytes("AES_IV_PLACEHOLDER_32_BYTES_XXXX"); //32 IV
	
	       ICryptoTransform Decryptor = csp.CreateDecryptor();
	       byte[] decrypted;
	       using (var ms = new MemoryStream())
	       {
	           using (var cs = new CryptoStream(ms, Decryptor, CryptoStreamMode.Write))
	           {
	               byte[] data = System.Convert.FromBase64String(s);
	               cs.Write(data, 0, data.Length);
	           }
	           decrypted = ms.ToArray();
	       }
	       // Zero padding is not stripped on decryption, so the string can end with NUL
	       // characters; these land in the last ';' part, not in the username part that callers
	       // compare.
	       return Encoding.UTF8.GetString(decrypted);
	   }
	   
	   
	   /// HTML POST METHOD
		private static string HttpPost(string uri, string parameters)
	    {
	    // parameters: name1=value1&name2=value2	
	    WebRequest webRequest = WebRequest.Create(uri);
	    webRequest.ContentType = "application/x-www-form-urlencoded";
	    webRequest.Method = "POST";
	    // The parameters are already URL-escaped, so ASCII encoding covers every character.
	    byte[] bytes = Encoding.ASCII.GetBytes(parameters);
	    Stream os = null;
	    try
	    { // send the Post
	        webRequest.ContentLength = bytes.Length;   //Count bytes to send
	        os = webRequest.GetRequestStream();
	        os.Write(bytes, 0, bytes.Length);         //Send it
	    }
	    catch (WebException ex)
	    {
	       	// A failed send is only logged; execution still goes on to GetResponse.
	       	Debug.Log(ex.Message + "HttpPost: Request error");
	    }
	    finally
	    {
	        if (os != null)
	        {
	            os.Close();
	        }
	    }
		
	    try
	    { // get the response
	        WebResponse webResponse = webRequest.GetResponse();
	        if (webResponse == null)
	        { return null; }
	        using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
	        {
	            // Returns the trimmed body. A WebException while getting the response is logged
	            // and null is returned, which callers see as an exception thrown from AES_decrypt.
	            return sr.ReadToEnd().Trim();
	        }
	    }
	    catch (WebException ex)
	    {
	        Debug.Log(ex.Message + "HttpPost: Request error");
	    }
	    return null;
	}
	   
}
