using System;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Hub.Script;
using EA.Gen.Model;



namespace EA.Gen.Hub.Script
{
    [Serializable]
    public partial class DataInputValidation : Quartz.IJob, EA.Gen.Hub.Model.ITriggerScript
    {

        public DataInputValidation()
        {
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
            EA.Gen.Model.ObjectProblem objProb = new EA.Gen.Model.ObjectProblem();
            objProb.Problem =
                problemName(e, t);
            objProb.ProblemType = "Issue";
            objProb.DateReported = DateTime.Now;
            objProb.Status = "New";
            objProb.ElementId = t.Id;
            objProb.ProblemNotes = e.ObjectType + " <a href=\"$element://" + e.GUID + "><font color=\"#0000ff\"><u>" +
                             e.Name + "</u></font></a> reads " + t.Name + ", but no prior step has written it";
            EA.Gen.Model.ObjectProblem newObjProb;
            // Add only stages the row in the context. Nothing is stored until the caller saves db.
            newObjProb = db.ObjectProblems.Add(objProb);

        }

        internal void validate(Element e, Sparx db)
        {

            // This keeps Data Consumption actions linked to e that also have another incoming
            // connector with Direct 0 from some element other than e.
            Element[] havingCyclomaticComplexity = e.EndConnectors.Select(c => c.StartElement).Where(xm => (xm != null && xm.ObjectType == "Action" && xm.PropertyValues.Any(p => p.Property.Name == "stereotype" && p.Value == "Data Consumption")
                                                 && xm.EndConnectors.Any(xm2 => xm2.StartElement.Id != e.Id && xm2.Direct==0))).ToArray();


            if(havingCyclomaticComplexity.Length > 0) 
            {
               
                // This repeats the connector test from the query above, so every action found is
                // reported once for each call.
                Array.ForEach(havingCyclomaticComplexity.Where(xe => xe.EndConnectors.Any(xe2 => xe2.Direct == 0 && xe2.StartElement.Id != e.Id)).ToArray(), (xe) =>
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
