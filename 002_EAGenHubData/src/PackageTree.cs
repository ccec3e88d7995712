/*
 * Links package nodes into a forest by their parent Ids and yields their packages depth-first. The
 * constructor hangs each node under its parent or makes it a root, and AllPackages walks the roots
 * in pre-order, in post-order, or alternately from both ends of the post-order list.
 */
using System.Collections.Generic;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    public class PackageTreeNode
    {
        public IPackage Package;
        public string Status;
        public List<PackageTreeNode> Children = new List<PackageTreeNode>();

        public PackageTreeNode(IPackage p, Dictionary<string, IElement> elements)
        {
            Package = p;
            // Status comes from the element keyed by the package GUID and stays null when there is
            // none.
            if (elements.TryGetValue(p.GUID, out var e))
            {
                Status = e.Status;
            }

        }

        public bool InStatus(string[] list)
        {
            return true;
        }
        #region properties

        public int Id => Package.Id;
        public int? Parent => Package.ParentId;
        public string GUID => Package.GUID;

        #endregion
    }

    public class PackageTree
    {
        List<PackageTreeNode> _roots = new List<PackageTreeNode>();

        public PackageTree(Dictionary<int, PackageTreeNode> dict)
        {
            foreach (var v in dict)
            {
                // A parent of null or 0, or a parent absent from dict, makes a root: nodes 1
                // (parent 0), 2 (parent 1) and 4 (parent 9, absent) give roots 1 and 4, with 2
                // under 1.
                if (v.Value.Parent != null && v.Value.Parent != 0 && dict.TryGetValue(v.Value.Parent.Value, out var parent))
                {
                    parent.Children.Add(v.Value);
                }
                else
                {
                    _roots.Add(v.Value);
                }
            }
        }

        public enum Mode { TopDown, BottomUp, Mixed }

        public IEnumerable<IPackage> AllPackages(Mode mode = Mode.TopDown)
        {
            if (mode != Mode.Mixed)
            {
                foreach (var p in Packages(_roots, mode))
                {
                    yield return p.Package;
                }
            }
            else
            {
                // Mixed takes the bottom-up list and yields from its front and back in turn, so A,
                // B, C, D, E comes out as A, E, B, D, C.
                var list = new List<PackageTreeNode>(Packages(_roots, Mode.BottomUp));
                var i = 0;
                var j = list.Count;
                while (i < j)
                {
                    yield return list[i++].Package;
                    if (i < j)
                    {
                        yield return list[--j].Package;
                    }
                }
            }
        }

        IEnumerable<PackageTreeNode> Packages(List<PackageTreeNode> node, Mode mode)
        {
            foreach (var p in node)
            {
                // TopDown yields a node before its subtree and BottomUp after it, so root R with
                // children C1 and C2 gives R, C1, C2 or C1, C2, R.
                if (mode == Mode.TopDown)
                {
                    yield return p;
                    foreach (var c in Packages(p.Children, mode)) { yield return c; }
                }
                else
                {
                    foreach (var c in Packages(p.Children, mode)) { yield return c; }
                    yield return p;
                }
            }
        }
    }
}
