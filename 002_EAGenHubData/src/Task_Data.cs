/*
 * Upserts tasks by Id. Each item of the source collection is looked up in the store, a missing one
 * is added carrying the source Id, and then the task's descriptive, scheduling, progress and
 * assignment fields are written onto the stored row. The store keeps any task the source lacks.
 */
using EA.Gen.Model;

using System.Collections.Generic;
using System.Linq;


namespace EA.Gen.Hub.Data
{
    internal static class Task_Data
    {
        /// <summary>
        /// Compares field by field and assigns only where values differ. Id is not copied because
        /// it is what the lookup matched on.
        /// </summary>
        internal static void Copy(this Task obj, Task to)
        {
            if (obj.Name != to.Name) to.Name = obj.Name;
            if (obj.TaskType != to.TaskType) to.TaskType = obj.TaskType;
            if (obj.NOTES != to.NOTES) to.NOTES = obj.NOTES;
            if (obj.Priority != to.Priority) to.Priority = obj.Priority;
            if (obj.Status != to.Status) to.Status = obj.Status;
            if (obj.Owner != to.Owner) to.Owner = obj.Owner;
            if (obj.StartDate != to.StartDate) to.StartDate = obj.StartDate;
            if (obj.EndDate != to.EndDate) to.EndDate = obj.EndDate;
            if (obj.Phase != to.Phase) to.Phase = obj.Phase;
            if (obj.History != to.History) to.History = obj.History;
            if (obj.Percent != to.Percent) to.Percent = obj.Percent;
            if (obj.TotalTime != to.TotalTime) to.TotalTime = obj.TotalTime;
            if (obj.ActualTime != to.ActualTime) to.ActualTime = obj.ActualTime;
            if (obj.AssignedTo != to.AssignedTo) to.AssignedTo = obj.AssignedTo;
        }

        internal static void Copy(this Task obj, ISparx db)
        {
            var item = db.Tasks.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (item == null)
            {
                item = new Task();
                item.Id = obj.Id;
                db.Tasks.Add(item);
            }
            obj.Copy(item);
        }

        internal static void Copy(this ICollection<Task> obj, ISparx db)
        {
            // Iterates a ToArray copy of the collection rather than enumerating it directly.
            foreach (var item in obj.ToArray())
            {
                item.Copy(db);
            }
        }
    }
}
