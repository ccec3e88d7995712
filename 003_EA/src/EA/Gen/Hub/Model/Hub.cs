/*
 * Holds the hub's settings as a System.Configuration section: the change-pass threshold,
 * connections, schedule, logging level, Kafka servers and log destinations. Each property reads
 * and writes the base indexer under the name kept in its constant. That same constant also appears
 * in its ConfigurationProperty attribute, so the file attribute and the indexer key always agree.
 * IsReadOnly is overridden so the values can be changed after the section is loaded.
 */
using System.ComponentModel;
using System.Configuration;

namespace EA.Gen.Hub.Model
{
    [Description("Hub configuration")]
    public class Hub : ConfigurationSection
    {
        /// <summary>
        /// These constants are the attribute names used in the configuration file, and the
        /// attribute and the indexer of each property both refer to them.
        /// </summary>
        internal const string FastLoadThresholdPropertyName = "fastLoadThreshold";

        internal const string ConnectionsPropertyName = "connections";

        internal const string SchedulePropertyName = "schedule";

        internal const string LoggingPropertyName = "logging";

        internal const string KafkaPropertyName = "kafka";

        internal const string LogPathPropertyName = "logPath";

        internal const string EventLogPropertyName = "eventLog";

        /// <summary>
        /// Returning false lets the setters change a loaded section; otherwise the configuration
        /// base class can reject the change as read-only.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// This is compared with the sum of changed packages, elements and diagrams. A sum equal to
        /// the threshold still takes the incremental path, and 100 is used when the attribute is
        /// absent.
        /// </summary>
        [Description("Changed items above which a change pass does a fast load")]
        [ConfigurationProperty(FastLoadThresholdPropertyName, DefaultValue = 100, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual int FastLoadThreshold
        {
            get
            {
                // The cast is unboxing, so the stored value must be an int; the declared type and
                // the default give it one.
                return (int)base[FastLoadThresholdPropertyName];
            }
            set
            {
                base[FastLoadThresholdPropertyName] = value;
            }
        }

        [Description("Database connections")]
        [ConfigurationProperty(ConnectionsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Connections Connections
        {
            get
            {
                return (Connections)base[ConnectionsPropertyName];
            }
            set
            {
                base[ConnectionsPropertyName] = value;
            }
        }

        [Description("Scheduled jobs")]
        [ConfigurationProperty(SchedulePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Schedule Schedule
        {
            get
            {
                return (Schedule)base[SchedulePropertyName];
            }
            set
            {
                base[SchedulePropertyName] = value;
            }
        }

        /// <summary>
        /// Logging.Information is used when the attribute is not set.
        /// </summary>
        [Description("Minimum log level")]
        [ConfigurationProperty(LoggingPropertyName, DefaultValue = Logging.Information, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Logging Logging
        {
            get
            {
                return (Logging)base[LoggingPropertyName];
            }
            set
            {
                base[LoggingPropertyName] = value;
            }
        }

        /// <summary>
        /// The value is kept as one raw string and is not split here.
        /// </summary>
        [Description("Kafka bootstrap servers")]
        [ConfigurationProperty(KafkaPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Kafka
        {
            get
            {
                return (string)base[KafkaPropertyName];
            }
            set
            {
                base[KafkaPropertyName] = value;
            }
        }

        [Description("Rolling log file path")]
        [ConfigurationProperty(LogPathPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string LogPath
        {
            get
            {
                return (string)base[LogPathPropertyName];
            }
            set
            {
                base[LogPathPropertyName] = value;
            }
        }

        /// <summary>
        /// The default is false, so writing to the event log must be turned on explicitly.
        /// </summary>
        [Description("Write to the event log")]
        [ConfigurationProperty(EventLogPropertyName, DefaultValue = false, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool EventLog
        {
            get
            {
                return (bool)base[EventLogPropertyName];
            }
            set
            {
                base[EventLogPropertyName] = value;
            }
        }
    }
}
