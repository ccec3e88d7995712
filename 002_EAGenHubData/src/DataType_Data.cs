/*
 * Mirrors data type rows into the db store, matched by Id, which is the one field the field copy
 * never touches. A missing Id gets a new row that is saved at once. After that, every other column
 * from Type through GenericType is copied over where it differs. The collection path runs this per
 * item and removes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class DataType_Data
    {
        /// <summary>
        /// Each column is assigned only when it differs, so a target that already equals the source
        /// gets no property writes. DataTypeCode is among the copied columns, so it is not a match
        /// key here.
        /// </summary>
        internal static void Copy(this DataType obj, DataType to)
        {
            if (obj.Type != to.Type) { to.Type = obj.Type; }
            if (obj.ProductName != to.ProductName) { to.ProductName = obj.ProductName; }
            if (obj.DataTypeCode != to.DataTypeCode) { to.DataTypeCode = obj.DataTypeCode; }
            if (obj.Size != to.Size) { to.Size = obj.Size; }
            if (obj.MaxLen != to.MaxLen) { to.MaxLen = obj.MaxLen; }
            if (obj.MaxPrec != to.MaxPrec) { to.MaxPrec = obj.MaxPrec; }
            if (obj.MaxScale != to.MaxScale) { to.MaxScale = obj.MaxScale; }
            if (obj.DefaultLen != to.DefaultLen) { to.DefaultLen = obj.DefaultLen; }
            if (obj.DefaultPrec != to.DefaultPrec) { to.DefaultPrec = obj.DefaultPrec; }
            if (obj.DefaultScale != to.DefaultScale) { to.DefaultScale = obj.DefaultScale; }
            if (obj.User != to.User) { to.User = obj.User; }
            if (obj.PDATA1 != to.PDATA1) { to.PDATA1 = obj.PDATA1; }
            if (obj.PDATA2 != to.PDATA2) { to.PDATA2 = obj.PDATA2; }
            if (obj.PDATA3 != to.PDATA3) { to.PDATA3 = obj.PDATA3; }
            if (obj.PDATA4 != to.PDATA4) { to.PDATA4 = obj.PDATA4; }
            if (obj.HasLength != to.HasLength) { to.HasLength = obj.HasLength; }
            if (obj.GenericType != to.GenericType) { to.GenericType = obj.GenericType; }
        }
        
        internal static void Copy(this DataType obj, ISparx db)
        {
            // A source Id absent in the target creates a new row with that Id.
            var exists = db.Datatypes.Where(r => r.Id == obj.Id).FirstOrDefault();
            if(exists == null)
            {
                exists = new DataType { Id = obj.Id };
                db.Datatypes.Add(exists);
                db.SaveChanges();
            }
            obj.Copy(exists);
        }
        /// <summary>
        /// Saving happens only when a row is created. Column updates made by the field copy stay
        /// pending until the caller saves.
        /// </summary>
        internal static void Copy(this ICollection<DataType> obj, ISparx db)
        {
            var list = obj.ToArray();

            foreach(var p in list)
            {
                p.Copy(db);
            }
        }
    }
}
