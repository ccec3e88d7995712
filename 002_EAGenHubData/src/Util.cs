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
    }
}
