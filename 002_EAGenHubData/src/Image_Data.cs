/*
 * Mirrors Image records into an ISparx store: each is looked up by Id, a new row is added when
 * none matches, and Name and Type are copied across.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Image_Data
  {
    internal static void Copy(this Image obj, Image to)
    {
      if (obj.Name != to.Name) { to.Name = obj.Name; }
      if (obj.Type != to.Type) { to.Type = obj.Type; }
    }
    internal static void Copy(this Image obj, ISparx db)
    {
      var to = db.Images.Where(r => r.Id == obj.Id).FirstOrDefault();
      if (to == null)
      {
        to = new Image();
        db.Images.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<Image> obj, ISparx db)
    {
      // Looping over a ToArray snapshot keeps the enumeration valid even if the collection changes
      // meanwhile.
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
