using System.Data.Entity;

namespace EA.Gen.Model.Jet
{
    /// <summary>
    /// The repository context chosen for connections whose provider name contains "Jet".
    /// </summary>
    public class Sparx : EA.Gen.Model.Sparx
    {
        static Sparx()
        {
            Database.SetInitializer<Sparx>(null);
        }

        public Sparx(string name, bool lazyLoading) : base(name, lazyLoading)
        {
        }

        public override ISparx Clone(bool lazyLoading)
        {
            var clone = new Sparx(Repository, lazyLoading);
            clone.Configuration.ValidateOnSaveEnabled = Configuration.ValidateOnSaveEnabled;
            return clone;
        }
    }
}
