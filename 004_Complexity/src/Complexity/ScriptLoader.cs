/*
 * Supplies F# closures for loading a trigger script by reflection: one filters assemblies by code
 * base, one matches type names by substring, and one keeps the first script that a candidate type
 * name yields.
 */
using System;
using System.Reflection;
using Microsoft.FSharp.Core;
using EA.Gen.Hub.Model;

namespace Complexity
{
  internal static class ScriptLoader
  {
    [Serializable]
    internal sealed class TriggerScriptBinder : OptimizedClosures.FSharpFunc<ITriggerScript, string, ITriggerScript>
    {

      public Assembly assembly;

      [System.Diagnostics.DebuggerNonUserCode]
      internal TriggerScriptBinder(Assembly assembly)
      {
        this.assembly = assembly;
      }

      /// <summary>
      /// Fold step over candidate type names. Once a script exists it is passed through unchanged.
      /// Otherwise Assembly.CreateInstance tries typeName, ignoring case, and returns null if no
      /// such type exists, so the next name gets its turn. A found type that does not implement
      /// ITriggerScript makes the cast throw.
      /// </summary>
      public override ITriggerScript Invoke(ITriggerScript current, string typeName)
      {
        if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(current, null))
        {
          return (ITriggerScript)assembly.CreateInstance(typeName, true);
        }

        return current;
      }
    }

    [Serializable]
    internal sealed class TypeNameMatcher : FSharpFunc<string, bool>
    {

      public string name;

      [System.Diagnostics.DebuggerNonUserCode]
      internal TypeNameMatcher(string name)
      {
        this.name = name;
      }

      public override bool Invoke(string n)
      {
        // Plain substring test, ordinal and case-sensitive.
        return n.Contains(name);
      }
    }

    [Serializable]
    internal sealed class AssemblyFilter : FSharpFunc<Assembly, bool>
    {
      [System.Diagnostics.DebuggerNonUserCode]
      internal AssemblyFilter()
      {
      }

      public override bool Invoke(Assembly assembly)
      {
        // Keeps assemblies whose CodeBase contains upper-case "DLL"; the check is case-sensitive.
        return assembly.GetName().CodeBase.Contains("DLL");
      }

      internal static readonly AssemblyFilter Instance;

      static AssemblyFilter()
      {
        Instance = new AssemblyFilter();
      }
    }

  }
}
