using System.Collections.Generic;

namespace EA.Gen.Model
{
    /// <summary>
    /// Ids of a context's rows by entity type and GUID; a miss gives null.
    /// </summary>
    public class IDCache
    {
        private readonly Dictionary<KeyValuePair<EntityType, string>, int?> _ids = new Dictionary<KeyValuePair<EntityType, string>, int?>();

        public int? this[EntityType type, string guid]
        {
            get => _ids.TryGetValue(new KeyValuePair<EntityType, string>(type, guid), out var id) ? id : null;
            set => _ids[new KeyValuePair<EntityType, string>(type, guid)] = value;
        }
    }
}
