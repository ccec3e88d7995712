using System.Threading;

namespace EA.Gen.Model
{
    /// <summary>
    /// Gives each new entity of a table with a generated key a distinct negative id until the
    /// database assigns its own. Without it every new row holds key 0, which Entity Framework takes
    /// as the parent that a root's 0 parent id points at.
    /// </summary>
    internal static class TemporaryId
    {
        private static int _last;

        public static int Next() => Interlocked.Decrement(ref _last);
    }
}
