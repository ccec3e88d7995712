/*
 * Copies scenario rows into the ISparx database, matching targets by GUID alone. Get finds a
 * scenario by GUID or creates and saves one right away, and Copy then writes only the fields that
 * differ. The collection overload adds or updates rows but never removes any.
 */
namespace EA.Gen.Hub.Data
{
    using System.Collections.Generic;
    using System.Linq;

    using EA.Gen.Model;

    internal static class ObjectScenario_Data
    {
        /// <summary>
        /// GUID and ElementId are left unchanged; the four content fields are written only when
        /// they differ.
        /// </summary>
        internal static void Copy(this IObjectScenario obj, IObjectScenario to)
        {
            if (obj.ScenarioType != to.ScenarioType)
            {
                to.ScenarioType = obj.ScenarioType;
            }

            if (obj.EValue != to.EValue)
            {
                to.EValue = obj.EValue;
            }

            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }

            if (obj.XMLContent != to.XMLContent)
            {
                to.XMLContent = obj.XMLContent;
            }
        }

        internal static void Copy(this IObjectScenario obj, ISparx db, int elementId)
        {
            // Because the match is by GUID only, an existing scenario keeps its own ElementId even
            // when it differs from elementId.
            IObjectScenario to = Get(db, obj.GUID, elementId);
            obj.Copy(to);
        }

        internal static void Copy(this ICollection<IObjectScenario> obj, ISparx db, int elementId)
        {
            foreach (IObjectScenario s in obj.ToArray())
            {
                s.Copy(db, elementId);
            }
        }

        /// <summary>
        /// elementId is used only when a new row is created, and that row is saved before it is
        /// returned.
        /// </summary>
        public static IObjectScenario Get(ISparx db, string guid, int elementId)
        {
            IObjectScenario scenario = db.ObjectScenarios.Where(r => r.GUID == guid).FirstOrDefault();

            if (scenario == null)
            {
                scenario = db.CreateObjectScenario();
                scenario.GUID = guid;
                scenario.ElementId = elementId;
                db.ObjectScenarios.Add(scenario);
                db.SaveChanges();
            }

            return scenario;
        }
    }
}
