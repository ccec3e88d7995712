/*
 * A base licence exception and three subclasses; Licence.IsValid returns one of them through its
 * out parameter for a bad signature, an expired licence or a changed machine key.
 */
using System;

namespace EA.Gen.Hub.Model.Licencing
{
  public class LicenceExcpetion : Exception {
    public LicenceExcpetion(string msg) : base(msg) {
    }
  }
    public class InvalidLicenceExcpetion : LicenceExcpetion {
        public InvalidLicenceExcpetion(string msg) : base(msg) {
        }
    }
    public class ExpiredLicenceExcpetion : LicenceExcpetion {
        public ExpiredLicenceExcpetion(string msg) : base(msg) {
        }
    }
    public class MachineLicenceExcpetion : LicenceExcpetion {
        public MachineLicenceExcpetion(string msg) : base(msg) {
        }
    }

}
