/*
 * Issues and checks machine-bound licences. CreateKeys makes an RSA key pair as XML strings; the
 * private key is passed to Licence to sign a licence tied to a machine key and expiring one year
 * from now. The machine key is an MD5 of the machine name, processor IDs and assembly version, so
 * a new assembly version gives a new key. RenewLicence asks a remote host over HTTPS for a licence
 * string.
 */
using System;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace EA.Gen.Hub.Model.Licencing
{
  public struct LicenceKeys {
    public string PrivateKey;
    public string PublicKey;
  }
  
  public static class Generator {

    public static LicenceKeys CreateKeys() {

      using(var rsaCryptoServiceProvider = new RSACryptoServiceProvider()) {
        return new LicenceKeys{PrivateKey = rsaCryptoServiceProvider.ToXmlString(true), PublicKey = rsaCryptoServiceProvider.ToXmlString(false)};
      }
    }
    
    public static void SaveKeys() {
      SaveKeys(CreateKeys());
    }

    /// <summary>
    /// Writes both keys to fixed file names relative to the current working directory, overwriting
    /// any existing files.
    /// </summary>
    public static void SaveKeys(LicenceKeys keys) {
      System.IO.File.WriteAllText("privateKey.xml", keys.PrivateKey );
      System.IO.File.WriteAllText("publicKey.xml", keys.PublicKey );
    }
    
    
    /// <summary>
    /// MD5 yields 16 bytes, which Md5Hash turns into 32 uppercase hex digits; Guid's string
    /// constructor accepts that 32-digit form. If the assembly version is null, the ?. operator
    /// gives null and the concatenation adds nothing.
    /// </summary>
    public static Guid CreateMachineKey() {
      var input = Environment.MachineName + CPUId() + typeof(Licence).Assembly.GetName().Version?.ToString();

      var hashData = Md5Hash(input);
      return new Guid( hashData);
    }

    /// <summary>
    /// Reads ProcessorId from each Win32_Processor WMI instance and joins the values with no
    /// separator; a null value adds nothing.
    /// </summary>
    public static String CPUId()
    {
      var cpuInfo = new StringBuilder();
      using( var mc = new ManagementClass("Win32_Processor")) {
        using(var moc = mc.GetInstances()) {
          foreach (ManagementObject mo in moc) {
            cpuInfo.Append(mo.Properties["ProcessorId"].Value);
          }
        }
      }
      return cpuInfo.ToString();
    }

    /// <summary>
    /// Encoding.ASCII turns any non-ASCII character into '?', so machine names that differ only in
    /// such characters hash the same.
    /// </summary>
    static string Md5Hash(string input)
    {
      //Create a new instance of the MD5CryptoServiceProvider object.  
      var md5Hasher = MD5.Create();

      //Convert the input string to a byte array.  
      var data = Encoding.ASCII.GetBytes(input);

      //Create a new Stringbuilder to collect the bytes  
      //and create a string.  
      var sBuilder = new StringBuilder();

      // Compute the hash.
      var hash = md5Hasher.ComputeHash(data);

      //Loop through each byte of the hashed data   
      //and format each one as a hexadecimal string.  
      for (var i = 0; i < hash.Length; i++)
      {
        sBuilder.Append(hash[i].ToString("X2"));
      }

      // Return the hexadecimal string.  
      return sBuilder.ToString();
    }
    
   public static string CreateLicence(string privateKey, Guid machineKey, string email) {
      var licence = new Licence(privateKey, machineKey, DateTime.Now.AddYears(1));
      return licence.Save(email);
    }

    /// <summary>
    /// Binds the licence to the machine running this code, not to a machine key supplied by the
    /// caller.
    /// </summary>
    public static string CreateLicence(string privateKey, string email) {
      var machineKey = CreateMachineKey();
      var licence = new Licence(privateKey, machineKey, DateTime.Now.AddYears(1));
      return licence.Save(email);
    }

    /// <summary>
    /// The email is URL-encoded (for example '@' becomes %40); the machine key and version go into
    /// the path unencoded. The response body is returned as it is.
    /// </summary>
    public static string RenewLicence(string address, string email, string machineKey) {
      var version = typeof(Licence).Assembly.GetName().Version.ToString();
      var client = new WebClient();
      client.Encoding = Encoding.UTF8;
      var url = "https://" + address + "/" + HttpUtility.UrlEncode(email) + "/" + machineKey + "/" + version;
      return client.DownloadString(url);
    }
  }
}
