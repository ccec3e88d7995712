/*
 * Upserts Rule records by Id. The collection method passes each item to the single-item method,
 * which finds the stored row with the same Id or adds a new one carrying it, then copies the
 * remaining fields across. Stored rules missing from the source are left in place.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Rule_Data
    {
        /// <summary>
        /// Writes only fields that differ. Id is never copied, since it is the match key.
        /// </summary>
        internal static void Copy(this Rule obj, Rule to)
        {
            if (obj.RuleName != to.RuleName) to.RuleName = obj.RuleName;
            if (obj.RuleType != to.RuleType) to.RuleType = obj.RuleType;
            if (obj.RuleActive != to.RuleActive) to.RuleActive = obj.RuleActive;
            if (obj.ErrorMsg != to.ErrorMsg) to.ErrorMsg = obj.ErrorMsg;
            if (obj.Flags != to.Flags) to.Flags = obj.Flags;
            if (obj.RuleOCL != to.RuleOCL) to.RuleOCL = obj.RuleOCL;
            if (obj.RuleXML != to.RuleXML) to.RuleXML = obj.RuleXML;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
        }

        internal static void Copy(this Rule obj, ISparx db)
        {
            var item = db.Rules.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new Rule();
                item.Id = obj.Id;
                db.Rules.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Rule> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
