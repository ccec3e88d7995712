/*
 * Upserts scripts by Id into the store. Each source script is matched to the stored row with the
 * same Id, or a new row is added, and its category, name, author, notes and code are then written
 * onto that row. Nothing is deleted.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Script_Data
    {
        /// <summary>
        /// Each field is assigned only when it differs from the stored value, so equal values are
        /// left untouched.
        /// </summary>
        internal static void Copy(this Script obj, Script to)
        {
            if (obj.ScriptCategory != to.ScriptCategory) to.ScriptCategory = obj.ScriptCategory;
            if (obj.ScriptName != to.ScriptName) to.ScriptName = obj.ScriptName;
            if (obj.ScriptAuthor != to.ScriptAuthor) to.ScriptAuthor = obj.ScriptAuthor;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
            if (obj.ScriptCode != to.ScriptCode) to.ScriptCode = obj.ScriptCode;
        }

        internal static void Copy(this Script obj, ISparx db)
        {
            // A created script takes the Id of the source record.
            var item = db.Scripts.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new Script { Id = obj.Id };
                db.Scripts.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Script> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
