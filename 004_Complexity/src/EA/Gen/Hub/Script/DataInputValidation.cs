using System;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Model;



namespace EA.Gen.Hub.Script
{
    [Serializable]
    public partial class DataInputValidation : Quartz.IJob, ITriggerScript
    {

        public DataInputValidation()
        {
        }

        public System.Threading.Tasks.Task Execute(Quartz.IJobExecutionContext context) => ScriptJob.Run(this, context);

        /// <summary>
        /// Validates the element, the elements of the package or those on the diagram, and saves.
        /// </summary>
        public void ExecuteTrigger(ElementClass elementClass, string repo, string guid) => ScriptJob.Check(repo, elementClass, guid, validate);

        public void ExecuteAll(string repo, bool onlyModified) => ScriptJob.Check(repo, ElementClass.Element, null, validate);

        /// <summary>
        /// True when start, or a step before it along the control flow, writes target. The path
        /// holds the ids already walked, so a loop ends the search; fromType is null at the first
        /// step, which is the reader itself.
        /// </summary>
        internal bool findTarget(Element start, Element target, string fromType, Microsoft.FSharp.Collections.FSharpList<int> path)
        {
            if (Complexity.DataInputQueries.ListContains(start.Id, path))
                return false;
            if (fromType != null && start.StartConnectors.Any(c => Complexity.DataInputQueries.DataOutputConnectorFilter.Instance.Invoke(c) && c.EndElementId == target.Id))
                return true;
            var steps = start.EndConnectors.Where(c => Complexity.DataInputQueries.ControlFlowConnectorFilter.Instance.Invoke(c) && c.StartElement != null).Select(c => c.StartElement);
            return Microsoft.FSharp.Collections.SeqModule.Fold(new Complexity.DataInputQueries.TargetSearchFolder { @this = this, start = start, target = target, path = path }, false, steps);
        }

       
        /// <summary>
        /// The title falls back to the GUID when the name is null or empty. t is not used here, so
        /// two reads of different data by the same element get the same title.
        /// </summary>
        internal string problemName(Element e, Element t) 
        {
            if((string.Equals(e.Name, null) || string.Equals(e.Name, "")))
            {
                return "Read before Write (GUID:" + e.GUID + ")";
            }
            else
            {
                return "Read before Write (" + e.Name + ")";
            }
            
        }

        /// <summary>
        /// e is the data element that is read and t is the consuming action. The problem is filed
        /// against t.Id, so it shows on the action and not on the data.
        /// </summary>
        internal void createProblem(Element e, Element t, Sparx db) {
            ObjectProblem objProb = new ObjectProblem();
            objProb.Problem =
                problemName(e, t);
            objProb.ProblemType = "Issue";
            objProb.DateReported = DateTime.Now;
            objProb.Status = "New";
            objProb.ElementId = t.Id;
            objProb.ProblemNotes = t.Name + " reads " + e.ObjectType + " <a href=\"$element://" + e.GUID + "\"><font color=\"#0000ff\"><u>" +
                             e.Name + "</u></font></a>, but no prior step has written it";
            // Add only stages the row in the context. Nothing is stored until the caller saves db.
            db.ObjectProblems.Add(objProb);

        }

        internal void validate(Element e, Sparx db)
        {

            // This keeps Data Consumption actions linked to e that also have another incoming
            // connector with Direct 0 from some element other than e.
            Element[] consumingActions = e.EndConnectors.Select(c => c.StartElement).Where(xm => (xm != null && xm.ObjectType == "Action" && xm.PropertyValues.Any(p => p.Property.Name == "stereotype" && p.Value == "Data Consumption")
                                                 && xm.EndConnectors.Any(xm2 => xm2.StartElement != null && xm2.StartElement.Id != e.Id && xm2.Direct==0))).ToArray();


            if(consumingActions.Length > 0) 
            {
               
                // This repeats the connector test from the query above; an action that already holds
                // the problem is skipped, so each is reported once.
                var unreported = new Complexity.DataInputQueries.UnreportedFilter { @this = this, e = e };
                Array.ForEach(consumingActions.Where(xe => xe.EndConnectors.Any(xe2 => xe2.Direct == 0 && xe2.StartElement != null && xe2.StartElement.Id != e.Id) && unreported.Invoke(xe)).ToArray(), (xe) =>
                { 
                        createProblem(e, xe, db);
                        return;                        
                });
                return;

            }
            return;
        }

    }

}
