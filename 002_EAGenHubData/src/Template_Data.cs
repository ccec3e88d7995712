/*
 * Upserts templates by Id. A stored row with the source's Id is updated in place; otherwise a new
 * one carrying that Id is added first. Type, name, notes, style and code are then copied onto it.
 * The collection method runs this per item and removes nothing.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Template_Data
    {
        /// <summary>
        /// Assigns a field only when its value differs.
        /// </summary>
        internal static void Copy(this Template obj, Template to)
        {
            if (obj.TemplateType != to.TemplateType) to.TemplateType = obj.TemplateType;
            if (obj.TemplateName != to.TemplateName) to.TemplateName = obj.TemplateName;
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
            if (obj.Style != to.Style) to.Style = obj.Style;
            if (obj.TemplateCode != to.TemplateCode) to.TemplateCode = obj.TemplateCode;
        }

        internal static void Copy(this Template obj, ISparx db)
        {
            var item = db.Templates.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new Template();
                item.Id = obj.Id;
                db.Templates.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Template> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
