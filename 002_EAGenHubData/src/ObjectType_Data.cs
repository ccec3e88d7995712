/*
 * Copies ObjectType lookup records into an ISparx store, matching on ObjectTypeCode. Each item is
 * found or created by code, then Description, DesignObject and ImageID are assigned only where
 * they differ. No existing records are deleted.
 */
using System.Collections.Generic;
using System.Linq;

using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    static class ObjectType_Data
    {
        internal static void Copy(this EA.Gen.Model.ObjectType obj, EA.Gen.Model.ObjectType to)
        {
            
            
            
            if (obj.Description != to.Description) to.Description = obj.Description;
            
            if (obj.DesignObject != to.DesignObject) to.DesignObject = obj.DesignObject;
            
            if (obj.ImageID != to.ImageID) to.ImageID = obj.ImageID;
            
        }

        internal static void Copy(this EA.Gen.Model.ObjectType obj, ISparx db)
        {
            var to = db.ObjectTypes.Where(r => r.ObjectTypeCode == obj.ObjectTypeCode)
                .FirstOrDefault();

            if (to == null)
            {
                // A new row is built with only its code set and added to the store; the field copy
                // below fills in the rest.
                to = new EA.Gen.Model.ObjectType { ObjectTypeCode = obj.ObjectTypeCode };
                db.ObjectTypes.Add(to);
            }

            Copy(obj, to);
        }

        internal static void Copy(this ICollection<EA.Gen.Model.ObjectType> obj, ISparx db)
        {
            foreach (var o in obj.ToArray())
            {
                o.Copy(db);
            }
        }
    }
}
