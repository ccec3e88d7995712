using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;

namespace EA.Gen.Hub.Model
{
    [Description("Quart Job properties")]
    public class Job : ConfigurationElement
    {
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string FrequencyPropertyName = "frequency";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string StartAtPropertyName = "startAt";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IntervalPropertyName = "interval";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string EndAtPropertyName = "endAt";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string StartupPropertyName = "startup";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string OnlyModifiedPropertyName = "onlyModified";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ConnectionsPropertyName = "connections";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string TriggerPropertyName = "trigger";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("Name of the Job")]
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name
        {
            get
            {
                return (string)base[NamePropertyName];
            }
            set
            {
                base[NamePropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("Intraday, Daily, Weekday, Weekend")]
        [ConfigurationProperty(FrequencyPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Frequency Frequency
        {
            get
            {
                return (Frequency)base[FrequencyPropertyName];
            }
            set
            {
                base[FrequencyPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("DateTimeOffset parse input")]
        [ConfigurationProperty(StartAtPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string StartAt
        {
            get
            {
                return (string)base[StartAtPropertyName];
            }
            set
            {
                base[StartAtPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("Time between rescheduling")]
        [ConfigurationProperty(IntervalPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Interval
        {
            get
            {
                return (string)base[IntervalPropertyName];
            }
            set
            {
                base[IntervalPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("Time the schedule should stop")]
        [ConfigurationProperty(EndAtPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string EndAt
        {
            get
            {
                return (string)base[EndAtPropertyName];
            }
            set
            {
                base[EndAtPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("Schedule this job whenever the service restarts")]
        [ConfigurationProperty(StartupPropertyName, DefaultValue = false, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool Startup
        {
            get
            {
                return (bool)base[StartupPropertyName];
            }
            set
            {
                base[StartupPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The OnlyModified.")]
        [ConfigurationProperty(OnlyModifiedPropertyName, DefaultValue = false, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool OnlyModified
        {
            get
            {
                return (bool)base[OnlyModifiedPropertyName];
            }
            set
            {
                base[OnlyModifiedPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Connections.")]
        [ConfigurationProperty(ConnectionsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Connections
        {
            get
            {
                return (string)base[ConnectionsPropertyName];
            }
            set
            {
                base[ConnectionsPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Trigger.")]
        [System.Configuration.ConfigurationProperty(TriggerPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Trigger Trigger
        {
            get
            {
                return ((Trigger)(base[TriggerPropertyName]));
            }
            set
            {
                base[TriggerPropertyName] = value;
            }
        }

        public DateTimeOffset StartAtTime
        {
            get => DateTimeOffset.ParseExact(StartAt, "HH:mm", CultureInfo.CurrentCulture);
        }

        public DateTimeOffset EndAtTime
        {
            get => DateTimeOffset.ParseExact(EndAt, "HH:mm", CultureInfo.CurrentCulture);
        }
        public TimeSpan IntervalTime
        {
            get => TimeSpan.ParseExact(Interval, "g", CultureInfo.CurrentCulture);
        }
    }
}
