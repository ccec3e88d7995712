/*
 * Represents a signed licence XML document. The three-argument constructor builds a licence to be
 * issued, and Save signs it; _key must then hold an RSA private key in XML form. The two-argument
 * constructor calls Load, which checks the enveloped signature against _key (a public key is
 * enough) and reads the machine key and expiry back. IsValid then checks those values in a fixed
 * order. The dates use a fixed invariant format with no time zone, so the write and the read must
 * use the same DateFormat.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace EA.Gen.Hub.Model.Licencing
{
  public class Licence {
    private const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";
    private Guid _machineKey;
    private DateTime _expire;
    private string _key;
    private bool _valid;
    private string _version;

    public Licence(string key, Guid machineKkey, DateTime expire) {
      _machineKey = machineKkey;
      _expire = expire;
      _key = key;
      _version = typeof(Licence).Assembly.GetName().Version.ToString();
    }

    public Licence(string key, string content) {
      _key = key;
      Load(content);
    }

    /// <summary>
    /// The checks run in order: signature, then expiry against local time, then machine key. The
    /// first that fails sets reason and returns false. _valid is only set by Load, so a licence
    /// built with the three-argument constructor always fails here with InvalidLicenceExcpetion.
    /// </summary>
    public bool IsValid(Guid machineKey, out Exception reason) {
      if( !_valid) {
        reason = new InvalidLicenceExcpetion("Invalid or corrupt licence");
        return false;
      }
      
      var now = DateTime.Now;
      if( now > _expire) {
        reason = new ExpiredLicenceExcpetion( "Licences expired at " + _expire.ToString(DateFormat, CultureInfo.InvariantCulture) );
        return false;
      }

      if( machineKey != _machineKey) {
        reason = new MachineLicenceExcpetion( "Machine " + machineKey + " has changed from licenced machine  " + _machineKey);
        return false;
      }
      reason = null;
      return true;

    }

    public void Save(string fileName, string email) {
      System.IO.File.WriteAllText( fileName, Save(email));
    }

    /// <summary>
    /// Builds &lt;license id expiration&gt; with email and version child elements, signs the whole
    /// document with an enveloped signature and appends the Signature element inside the root.
    /// </summary>
    public string Save(string email) {
      using(var rsaCryptoServiceProvider = new RSACryptoServiceProvider()) {
        rsaCryptoServiceProvider.FromXmlString(_key);
      

        var signedDocument = new XmlDocument();

        var root  = signedDocument.CreateElement("license");
        signedDocument.AppendChild(root);

        var attrId = signedDocument.CreateAttribute("id"); 
        root.Attributes.Append(attrId);
        attrId.Value = _machineKey.ToString();
      
        var attrExpire = signedDocument.CreateAttribute("expiration"); 
        root.Attributes.Append(attrExpire);
        attrExpire.Value = _expire.ToString(DateFormat, CultureInfo.InvariantCulture);

        var elEmail = signedDocument.CreateElement("email"); 
        root.AppendChild(elEmail);
        elEmail.InnerText = email;
      
        var elVersion = signedDocument.CreateElement("version"); 
        root.AppendChild(elVersion);
        elVersion.InnerText = _version;
      
        var signedXml = new SignedXml(signedDocument)
        {
          SigningKey = rsaCryptoServiceProvider
        };

        // An empty Uri refers to the whole document; the enveloped transform removes the Signature
        // element from the digest so that the signature can sit inside the element it signs.
        var reference = new Reference
        {
          Uri = ""
        };

        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

        signedXml.AddReference(reference);

        signedXml.ComputeSignature();

        var xe = signedXml.GetXml();
        signedDocument.FirstChild.AppendChild(signedDocument.ImportNode(xe, true));

        // Writes the document with an XML declaration and UTF-8 to memory and then rewinds before
        // reading. StreamReader removes the byte-order mark, so the string starts with "<?xml",
        // the prefix that Load looks for.
        using(var stringWriter = new MemoryStream()) {
          var xmlTextWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings {Indent = true, Encoding = Encoding.UTF8} );
          signedDocument.Save(xmlTextWriter);
          stringWriter.Position = 0;
          return new StreamReader(stringWriter).ReadToEnd();
        }
      }

    }

    /// <summary>
    /// Text that starts with "&lt;?xml" is parsed as content; any other text is read as a file
    /// path. Only the id and expiration are read back; email and version are not.
    /// </summary>
    public void Load(string content) {
      
      using(var rsaCryptoServiceProvider = new RSACryptoServiceProvider()) {
        rsaCryptoServiceProvider.FromXmlString(_key);

        var signedDocument = new XmlDocument();

        if( content.StartsWith( "<?xml")) {
          signedDocument.LoadXml(content);
        }
        else {
          var fileContent = System.IO.File.ReadAllText( content);
          signedDocument.LoadXml(fileContent);
        }

        //Gets signed XML from XML Document. Need to add namespace because the XML contains tag with xmlns property.
        //Without it signedXml.CheckSignature() method will not find correct Signature tag in the XML document
        var xmlns = new XmlNamespaceManager(signedDocument.NameTable);
        xmlns.AddNamespace("sig", "http://www.w3.org/2000/09/xmldsig#");
        var signedXml = new SignedXml(signedDocument);
        // The namespace-qualified XPath finds the Signature element wherever it is. If it is
        // missing the node is null, and SignedXml.LoadXml throws.
        var xmlSignature = (XmlElement) signedDocument.SelectSingleNode("//sig:Signature", xmlns );      

        signedXml.LoadXml(xmlSignature);
  
        _valid = signedXml.CheckSignature(rsaCryptoServiceProvider);

        // The id and expiry are read even when the signature fails, but IsValid rejects such a
        // licence before it looks at them. A missing attribute causes an exception here.
        _machineKey = new Guid( signedDocument.SelectSingleNode("/license/@id").Value);

        var elExpire = signedDocument.SelectSingleNode("/license/@expiration");

        _expire = DateTime.ParseExact(elExpire.Value, DateFormat, CultureInfo.InvariantCulture);
      }
      
    }

    public DateTime Expire {
      get { return _expire; }
    }
  }
}
