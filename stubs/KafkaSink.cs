// Stand-in for Serilog.Sinks.Kafka, which no registry here serves: WriteTo.Kafka(servers) produces
// each log event as JSON through the served Confluent.Kafka producer.
using System.IO;
using Confluent.Kafka;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;
using Serilog.Sinks.Kafka;

namespace Serilog.Sinks.Kafka
{
    public class KafkaSink : ILogEventSink
    {
        private readonly IProducer<Null, string> _producer;
        private readonly string _topic;
        private readonly JsonFormatter _formatter = new JsonFormatter();

        public KafkaSink(string bootstrapServers, string topic)
        {
            _producer = new ProducerBuilder<Null, string>(new ProducerConfig { BootstrapServers = bootstrapServers }).Build();
            _topic = topic;
        }

        public void Emit(LogEvent logEvent)
        {
            var json = new StringWriter();
            _formatter.Format(logEvent, json);
            // Each event is produced unbatched; the real sink sends periodic batches.
            _producer.Produce(_topic, new Message<Null, string> { Value = json.ToString() });
        }
    }
}

namespace Serilog
{
    public static class KafkaSinkExtensions
    {
        public static LoggerConfiguration Kafka(this LoggerSinkConfiguration sinkConfiguration, string bootstrapServers, string topic = "logs")
        {
            return sinkConfiguration.Sink(new KafkaSink(bootstrapServers, topic));
        }
    }
}
