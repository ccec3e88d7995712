/*
 * Builds predicates that let each project entity through only once per GUID within its kind,
 * optionally also requiring a status match, a type match and staleness against the given ISparx.
 * Closure creates one Filter whose sets are captured by the returned delegate, so every call
 * through that delegate remembers what it already accepted. Status and type tests run before
 * Proceed, so entities they reject are not recorded.
 */
using System;
using System.Collections.Generic;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    class Filter
    {
        /// <summary>
        /// Separate GUID sets per kind, so the same GUID on a diagram and an element is tracked
        /// independently.
        /// </summary>
        HashSet<string> _elementRefs;
        HashSet<string> _diagramRefs;
        HashSet<string> _packageRefs;
        HashSet<string> _conectorRefs;

        public Filter()
        {
            Reset();
        }

        /// <summary>
        /// Replaces all four sets, so every entity passes Proceed again afterwards.
        /// </summary>
        public void Reset()
        {
            _elementRefs = new HashSet<string>();
            _diagramRefs = new HashSet<string>();
            _packageRefs = new HashSet<string>();
            _conectorRefs = new HashSet<string>();
        }

        /// <summary>
        /// True the first time a GUID is seen for a diagram, element, package or connector and
        /// false on repeats; any other entity type always passes and is never recorded.
        /// </summary>
        public bool Proceed(IProjectEntity entity)
        {
            switch (entity.EntityType)
            {
                case EntityType.Diagram:
                    if (_diagramRefs.Contains(entity.GUID)) return false;
                    _diagramRefs.Add(entity.GUID);
                    return true;
                case EntityType.Element:
                    if (_elementRefs.Contains(entity.GUID)) return false;
                    _elementRefs.Add(entity.GUID);
                    return true;
                case EntityType.Package:
                    if (_packageRefs.Contains(entity.GUID)) return false;
                    _packageRefs.Add(entity.GUID);
                    return true;
                case EntityType.Connector:
                    if (_conectorRefs.Contains(entity.GUID)) return false;
                    _conectorRefs.Add(entity.GUID);
                    return true;
                default: return true;
            }
        }

        ~Filter()
        {
            _elementRefs = null;
            _diagramRefs = null;
            _packageRefs = null;
            _conectorRefs = null;
        }

        /// <summary>
        /// A null pathStatus or types skips that test; OnlyModified adds the IsStale check.
        /// </summary>
        public static Func<IProjectEntity, ISparx, bool> Closure(HashSet<string> pathStatus, HashSet<string> types, bool OnlyModified)
        {
            Filter fltr = new Filter();
            if (pathStatus == null)
            {
                if (types == null)
                {
                    // IsStale runs after Proceed, so a non-stale entity is still recorded and its
                    // later duplicates are rejected without calling IsStale.
                    if (OnlyModified)
                        return delegate (IProjectEntity e, ISparx s) { return fltr.Proceed(e) && e.IsStale(s); };
                    else
                        return delegate (IProjectEntity e, ISparx s) { return fltr.Proceed(e); };
                }
                else
                {
                    if (OnlyModified)
                        return delegate (IProjectEntity e, ISparx s) { return e.InType(types) && fltr.Proceed(e) && e.IsStale(s); };
                    else
                        return delegate (IProjectEntity e, ISparx s) { return e.InType(types) && fltr.Proceed(e); };
                }
            }
            else
            {
                if (types == null)
                {
                    if (OnlyModified)
                        return delegate (IProjectEntity e, ISparx s) { return e.InStatus(pathStatus) && fltr.Proceed(e) && e.IsStale(s); };
                    else
                        return delegate (IProjectEntity e, ISparx s) { return e.InStatus(pathStatus) && fltr.Proceed(e); };
                }
                else
                {
                    if (OnlyModified)
                        return delegate (IProjectEntity e, ISparx s) { return e.InStatus(pathStatus) && e.InType(types) && fltr.Proceed(e) && e.IsStale(s); };
                    else
                        return delegate (IProjectEntity e, ISparx s) { return e.InStatus(pathStatus) && e.InType(types) && fltr.Proceed(e); };
                }
            }
        }
    }
}
