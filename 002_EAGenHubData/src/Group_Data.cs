/*
 * Mirrors Group records into an ISparx store by Id, copying name and description. Unless deep is
 * false, it also copies the group's UserGroups and Permissions collections through their own Copy
 * extensions.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Group_Data
  {
    internal static void Copy(this Group obj, Group to)
    {
      if (obj.GroupName != to.GroupName) { to.GroupName = obj.GroupName; }
      if (obj.Description != to.Description) { to.Description = obj.Description; }
    }
    internal static void Copy(this Group obj, ISparx db, bool deep = true)
    {
      var to = db.Groups.Where(r => r.Id == obj.Id).FirstOrDefault();
      if (to == null)
      {
        to = new Group { Id = obj.Id };
        db.Groups.Add(to);
      }
      obj.Copy(to);
      if (deep)
      {
        obj.UserGroups.Copy(db);
        obj.Permissions.Copy(db);
      }
    }
    /// <summary>
    /// Each item takes the default deep copy, so its user groups and permissions are copied too.
    /// </summary>
    internal static void Copy(this ICollection<Group> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
