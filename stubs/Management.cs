// Stand-in for System.Management (WMI), which Mono does not implement: only the processor class
// that Generator.CPUId asks for. ManagementClass("Win32_Processor").GetInstances() yields one object
// per processor of this machine, read from /proc/cpuinfo, whose ProcessorId is the processor
// signature (family, model and stepping, encoded as the CPUID signature) in hexadecimal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Only Win32_Processor is served and other classes throw NotSupportedException, whereas
        /// WMI answers queries for any class.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (_path != "Win32_Processor")
                throw new NotSupportedException(_path);
            // Each processor block in /proc/cpuinfo is one logical CPU, so this yields one object
            // per logical CPU, whereas Win32_Processor has one instance per socket.
            var processors = File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(block => block.Split('\n').Select(line => line.Split(new[] { ':' }, 2)).Where(pair => pair.Length == 2)
                    .GroupBy(pair => pair[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim()))
                .Where(fields => fields.ContainsKey("processor"));
            return new ManagementObjectCollection(processors.Select(fields => new ManagementObject(new Dictionary<string, object> { { "ProcessorId", Signature(fields) } })).ToList());
        }

        private static string Signature(Dictionary<string, string> fields)
        {
            int Field(string name) => fields.TryGetValue(name, out var value) && int.TryParse(value, out var number) ? number : 0;
            int family = Field("cpu family"), model = Field("model"), stepping = Field("stepping");
            int signature = (stepping & 0xF) | (model & 0xF) << 4 | Math.Min(family, 15) << 8 | (model >> 4) << 16 | Math.Max(family - 15, 0) << 20;
            // Gives eight hex digits of the signature alone, whereas Windows' ProcessorId has
            // sixteen, including the feature flags.
            return signature.ToString("X8");
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator() => _objects.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        internal ManagementObject(Dictionary<string, object> properties)
        {
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> _values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            _values = values;
        }

        public PropertyData this[string name] => new PropertyData(_values[name]);
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
