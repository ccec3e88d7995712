using System;
using System.Linq;
using System.Reflection;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Linq;
using EA.Gen.Hub.Model;

namespace Complexity
{
  internal static class ScriptLoader
  {
    /// <summary>
    /// Fold step over type names that keeps the first non-null script. Once a script has been
    /// created, later names are ignored.
    /// </summary>
    [global::System.Serializable]
    internal sealed class TriggerScriptBinder : global::Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<global::EA.Gen.Hub.Model.ITriggerScript, string, global::EA.Gen.Hub.Model.ITriggerScript>
    {

      public global::System.Reflection.Assembly ass;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal TriggerScriptBinder(global::System.Reflection.Assembly ass)
      {
        this.ass = ass;
      }

      public override global::EA.Gen.Hub.Model.ITriggerScript Invoke(global::EA.Gen.Hub.Model.ITriggerScript current, string typeName)
      {
        if (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<global::EA.Gen.Hub.Model.ITriggerScript>(current, (global::EA.Gen.Hub.Model.ITriggerScript)null))
        {
          // The type name lookup ignores case. CreateInstance gives null when the type is not
          // found, so the fold moves on to the next name. The cast throws when the type does not
          // implement ITriggerScript.
          return (global::EA.Gen.Hub.Model.ITriggerScript)ass.CreateInstance(typeName, true);
        }

        return current;
      }
    }

    [global::System.Serializable]
    internal sealed class TypeNameMatcher : global::Microsoft.FSharp.Core.FSharpFunc<string, bool>
    {

      public string name;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal TypeNameMatcher(string name)
      {
        this.name = name;
      }

      /// <summary>
      /// Uses an ordinal substring match, so any type name that contains name is accepted, not only
      /// an exact match.
      /// </summary>
      public override bool Invoke(string n)
      {
        return n.Contains(name);
      }
    }

    [global::System.Serializable]
    internal sealed class AssemblyFilter : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Reflection.Assembly, bool>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal AssemblyFilter()
      {
      }

      /// <summary>
      /// Keeps assemblies whose CodeBase contains the upper-case text DLL. The test is case
      /// sensitive, so a path that only contains dll in lower case is skipped.
      /// </summary>
      public override bool Invoke(global::System.Reflection.Assembly assembly)
      {
        return assembly.GetName().CodeBase.Contains("DLL");
      }

      internal static readonly ScriptLoader.AssemblyFilter Instance;

      static AssemblyFilter()
      {
        global::Complexity.ScriptLoader.AssemblyFilter.Instance = new global::Complexity.ScriptLoader.AssemblyFilter();
      }
    }

  }
}
