/*
 * Mirrors File records into an ISparx store. The collection overload walks the records, the db
 * overload finds or creates the target row by Id, and the object overload writes the field values
 * across.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class File_Data
  {
    internal static void Copy(this File obj, File to)
    {
      // Each field is assigned only when it differs. Id is not copied here, so the caller must
      // already have matched or set it.
      if (obj.AppliesTo != to.AppliesTo) { to.AppliesTo = obj.AppliesTo; }
      if (obj.Category != to.Category) { to.Category = obj.Category; }
      if (obj.Name != to.Name) { to.Name = obj.Name; }
      if (obj.FileName != to.FileName) { to.FileName = obj.FileName; }
      if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
      if (obj.FileDate != to.FileDate) { to.FileDate = obj.FileDate; }
      if (obj.FileSize != to.FileSize) { to.FileSize = obj.FileSize; }
    }
    internal static void Copy(this File obj, ISparx db)
    {
      var to = db.Files.Where(r => r.Id == obj.Id).FirstOrDefault();
      if (to == null)
      {
        to = new File { Id = obj.Id };
        db.Files.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<File> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
