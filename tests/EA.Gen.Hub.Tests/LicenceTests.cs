/*
 * Checks Licence against licences that Generator signs with a fresh key pair. A licence is
 * accepted both as text and as a file path. A licence for another machine, with a past expiry date
 * or with altered text is rejected, and the reason comes back as an exception of a matching type.
 */
using System;
using System.IO;
using EA.Gen.Hub.Model.Licencing;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class LicenceTests
  {
    [Fact]
    public void SignedLicenceIsCheckedForSignatureExpiryAndMachine()
    {
      var keys = Generator.CreateKeys();
      var machine = Generator.CreateMachineKey();
      var text = Generator.CreateLicence(keys.PrivateKey, machine, "user@example.org");
      var file = Path.GetTempFileName();
      File.WriteAllText(file, text);
      Exception reason;
      Assert.True(new Licence(keys.PublicKey, text).IsValid(machine, out reason));
      // The same constructor takes either the licence text or the path of a file that holds it.
      Assert.True(new Licence(keys.PublicKey, file).IsValid(machine, out reason));
      Assert.False(new Licence(keys.PublicKey, text).IsValid(Guid.NewGuid(), out reason));
      Assert.IsType<MachineLicenceExcpetion>(reason);
      // A licence built with an expiry date one day back and saved with the private key is
      // expected to fail as expired.
      var expired = new Licence(keys.PrivateKey, machine, DateTime.Now.AddDays(-1)).Save("user@example.org");
      Assert.False(new Licence(keys.PublicKey, expired).IsValid(machine, out reason));
      Assert.IsType<ExpiredLicenceExcpetion>(reason);
      // Changing the user after signing breaks the signature, and the test expects this to be
      // reported as InvalidLicenceExcpetion.
      Assert.False(new Licence(keys.PublicKey, text.Replace("user@example.org", "other@example.org")).IsValid(machine, out reason));
      Assert.IsType<InvalidLicenceExcpetion>(reason);
      File.Delete(file);
    }
  }
}
