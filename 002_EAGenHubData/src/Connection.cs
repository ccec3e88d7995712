
/*
 * Wraps a named connection and opens an ISparx context from the application connection string of
 * the same name. A provider name containing "Jet" gets the Jet model; any other or empty provider
 * gets the standard Sparx model. Every branch turns off validation on save.
 */
namespace EA.Gen.Hub.Data
{
    public struct Connection
    {
        public readonly string Name;

        public Connection(Model.Connection connection)
        {
            Name = connection.Name;
        }

        public EA.Gen.Model.ISparx Open()
        {
            var db = System.Configuration.ConfigurationManager.ConnectionStrings[Name];
            if (db.ProviderName != null && db.ProviderName != "")
            {
                // The match is a substring check, so any provider name containing "Jet" selects
                // the Jet model.
                if (db.ProviderName.Contains("Jet"))
                {
                    var jet = new EA.Gen.Model.Jet.Sparx(Name, true);
                    jet.Configuration.ValidateOnSaveEnabled = false;
                    return jet;
                }
                var cloud = new EA.Gen.Model.Sparx(Name, true);
                cloud.Configuration.ValidateOnSaveEnabled = false;
                return cloud;
            }
            var sqlsrv = new EA.Gen.Model.Sparx(Name, true);
            sqlsrv.Configuration.ValidateOnSaveEnabled = false;
            return sqlsrv;
        }
    }
}
