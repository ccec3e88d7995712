using System.Collections.Generic;

namespace EA.Gen.Hub.Data
{
    /// <summary>
    /// Pairs an id in the source database with the matching id in the target.
    /// </summary>
    struct IdMap
    {
        public readonly int From;
        public readonly int To;
        internal IdMap(int from, int to)
        {
            From = from;
            To = to;
        }
    }

    internal static class Util
    {
        /// <summary>
        /// Shorthand helpers so tuples and pairs can be built inside query expressions without
        /// spelling out the type arguments.
        /// </summary>
        public static System.Tuple<S, T> ToTu<S, T>(S s, T t)
        {
            return new System.Tuple<S, T>(s, t);
        }

        public static System.Tuple<S, T, G> ToTu<S, T, G>(S s, T t, G g)
        {
            return new System.Tuple<S, T, G>(s, t, g);
        }

        public static KeyValuePair<S, T> ToK<S, T>(S s, T t)
        {
            return new KeyValuePair<S, T>(s, t);
        }

        /// <summary>
        /// A raw SQL parameter made by the context's own connection, so its provider accepts it.
        /// </summary>
        public static System.Data.Common.DbParameter Parameter(this EA.Gen.Model.ISparx db, string name, object value)
        {
            var parameter = db.Database.Connection.CreateCommand().CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            return parameter;
        }
    }
}

namespace EA.Gen.Hub.Data
{
    /// <summary>
    /// A source row paired with its id map.
    /// </summary>
    internal struct MappedRow<T1, T2>
    {
        public readonly T1 s;
        public readonly T2 o;

        public MappedRow(T1 s, T2 o)
        {
            this.s = s;
            this.o = o;
        }
    }

    /// <summary>
    /// A three-part key compared by value, for dictionaries and lookups.
    /// </summary>
    internal struct TripleKey<T1, T2, T3>
    {
        public readonly T1 a;
        public readonly T2 b;
        public readonly T3 c;

        public TripleKey(T1 a, T2 b, T3 c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }
    }
}
