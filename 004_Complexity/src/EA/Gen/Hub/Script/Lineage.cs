/*
 * A Quartz job and trigger script that checks model elements through ScriptJob. For each element
 * it gives every attribute and operation a Lineage tag, files an issue for each attribute whose
 * tag is empty, and gathers the filled tag values into a Lineage constraint. Execute hands a
 * scheduled run to ScriptJob.Run. ExecuteTrigger and ExecuteAll pass the repository, element class
 * and guid to ScriptJob.Check, with apply as the per-element callback.
 */
using System;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Model;
using Quartz;


namespace EA.Gen.Hub.Script
{
    [Serializable()]
    public partial class Lineage : IJob, ITriggerScript
    {
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context) => ScriptJob.Run(this, context);

        /// <summary>
        /// Checks the element, the elements of the package or those on the diagram, and saves.
        /// </summary>
        public void ExecuteTrigger(ElementClass elementClass, string repo, string guid) => ScriptJob.Check(repo, elementClass, guid, apply);

        public void ExecuteAll(string repo, bool onlyModified) => ScriptJob.Check(repo, ElementClass.Element, null, apply);

        /// <summary>
        /// Gives each attribute and operation a Lineage tag, files an issue for each attribute whose
        /// tag holds no value, and keeps the element's Lineage constraint listing the attributes'
        /// lineage.
        /// </summary>
        internal void apply(Element e, Sparx db)
        {
            var lineage = new System.Text.StringBuilder();
            // Each attribute with a non-empty tag value adds one line "Name: value". For example,
            // attribute Id with value Source.Id gives "Id: Source.Id".
            foreach (Gen.Model.Attribute attr in e.Attributes.ToArray())
            {
                // A tag created here has no Value yet, so an attribute that lacked the tag gets
                // the tag and is reported as an issue in the same pass.
                AttributeTag tag = attr.Tags.FirstOrDefault(t => t.Property == "Lineage") ?? newLineageAttribute(attr, db);
                if (string.IsNullOrEmpty(tag.Value))
                    applyIssues(e, attr.Name, db);
                else
                    lineage.AppendLine(attr.Name + ": " + tag.Value);
            }
            foreach (Operation oper in e.Operations.ToArray())
                if (!oper.Tags.Any(t => t.Property == "Lineage"))
                    newLineageOperation(oper, db);
            // When no attribute has a lineage value, the constraint is neither created nor
            // updated, so an existing one keeps its earlier notes.
            if (lineage.Length > 0)
                applyConstraint(e, "Lineage", lineage.ToString(), db);
        }

        internal AttributeTag newLineageAttribute(Gen.Model.Attribute attr, Sparx db)
        {   AttributeTag newLineage = new AttributeTag();
            newLineage.Property = "Lineage";
            // Guid's default string has no braces, so they are added here to give the braced form.
            newLineage.GUID = "{" + Guid.NewGuid() + "}";
            attr.Tags.Add(newLineage);
            return newLineage;
        }

        internal OperationTag newLineageOperation(Operation oper, Sparx db)
        {
            OperationTag newLineage = new OperationTag();
            newLineage.Property = "Lineage";
            newLineage.GUID = "{" + Guid.NewGuid() + "}";
            oper.Tags.Add(newLineage);
            return newLineage;
        }

        internal void applyConstraint(Element e, string name, string content, Sparx db)
        {
            // Constraints are matched by name only, and the first match is used.
            ObjectConstraint constraint = (from o in e.Constraint
                                     where o.Constraint == name
                                     select o).FirstOrDefault();
            if (constraint == null)
            {
                constraint = new ObjectConstraint();
                constraint.Constraint = name;
                constraint.ConstraintType = "Lineage";
                constraint.Notes = content;
                e.Constraint.Add(constraint);
                // A new constraint goes into both the element's collection and the context set. An
                // existing one only has its Notes replaced, and only when the text differs.
                db.ObjectConstraints.Add(constraint);
                return;
            }
            if (string.Equals(constraint.Notes, content))
                return;
            constraint.Notes = content;
            return;
        }

        internal void applyIssues(Element e, string attrName, Sparx db)
        {
            // This text is the lookup key for existing problems. Changing its wording would refile
            // issues for attributes that were already reported.
            string prob = attrName + " does hot have Lineage";
            ObjectProblem problem = (from l in e.Problems
                                           where l.Problem == prob
                                           select l).FirstOrDefault();
            if (problem == null)
            {
                problem = new ObjectProblem();
                problem.Element = e;
                problem.Problem = prob;
                problem.ProblemType = "Issue";
                problem.DateReported = DateTime.Now;
                problem.Status = "New";
                // The problem is linked through its Element property and added only to the context
                // set, not to e.Problems.
                db.ObjectProblems.Add(problem);
            }
        }

    }
}
