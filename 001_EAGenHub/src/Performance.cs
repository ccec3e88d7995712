/*
 * Times sections of work into Windows performance counters, with one counter per PerformanceType
 * in a single-instance category. The static constructor creates the category before first use if
 * it is missing, and Chain adds a timer counter for each type. Each Measure call returns a scope
 * that adds its elapsed stopwatch ticks to that type's counter when disposed.
 */
using System;
using System.Diagnostics;

namespace EA.Gen.Hub
{
    public static class Performance
    {
        static Performance() {  
            // The category is created only when it is absent. A type added to the chain later gets
            // no counter on a machine where the category already exists.
            if (!PerformanceCounterCategory.Exists("EA.Gen.Hub"))
            {
                var collection = new CounterCreationDataCollection()
                 .Chain(PerformanceType.Element)
                 .Chain(PerformanceType.Package)
                 .Chain(PerformanceType.Attribute)
                 .Chain(PerformanceType.Operation)
                 .Chain(PerformanceType.Diagram)
                 .Chain(PerformanceType.DeepPackage)
                 .Chain(PerformanceType.Connector)
                 .Chain(PerformanceType.Batch)
                 .Chain(PerformanceType.Load)
                 .Chain(PerformanceType.Change)
                 .Chain(PerformanceType.Delete);
                PerformanceCounterCategory.Create(
                    "EA.Gen.Hub",
                    "Performance measurement of EA.Gen.Hub replication",
                    PerformanceCounterCategoryType.SingleInstance,
                    collection);
            }
        }

        static CounterCreationDataCollection Chain(this CounterCreationDataCollection chain, PerformanceType type)
        {
            // The counter is named after the enum member, and Measure uses that same name to find
            // it. Renaming a PerformanceType member therefore changes which counter is written.
            chain.Add(new CounterCreationData(type.ToString(), string.Format("Active time of {0}", type), PerformanceCounterType.CounterTimer));
            return chain;
        }

        public static IDisposable Measure(PerformanceType type)
        {
            // Each call opens a writable counter; disposing the returned scope adds the time since
            // this call to the counter and releases the counter handle.
            return new Timing(new PerformanceCounter("EA.Gen.Hub", type.ToString(), false));
        }

        /// <summary>
        /// The scope returned by Measure.
        /// </summary>
        class Timing : IDisposable
        {
            private readonly PerformanceCounter _counter;
            private readonly Stopwatch _watch = Stopwatch.StartNew();

            public Timing(PerformanceCounter counter)
            {
                _counter = counter;
            }

            public void Dispose()
            {
                // The stopwatch started when Measure built this scope, so the ticks added cover
                // the whole span from Measure to Dispose.
                _counter.IncrementBy(_watch.ElapsedTicks);
                _counter.Dispose();
            }
        }
    }
}
