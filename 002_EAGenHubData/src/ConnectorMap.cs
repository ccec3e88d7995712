
/*
 * Value type pairing a connector GUID string with two integer ends, From and To.
 */
namespace EA.Gen.Hub.Data
{
    internal struct ConnectorMap
    {
        public string Guid;
        public int From;
        public int To;

        public ConnectorMap(string guid, int from, int to)
        {
            Guid = guid;
            From = from;
            To = to;
        }
    }
}
