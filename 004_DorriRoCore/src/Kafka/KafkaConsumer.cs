using System.Threading;
using Confluent.Kafka;
using DorriRo.Log;

namespace DorriRo.Core.Kafka
{
    /// <summary>
    /// Reads a topic from a Kafka server and hands each message to HandleMessage.
    /// </summary>
    public abstract class KafkaConsumer
    {
        private readonly string bootstrapServers;
        private readonly string groupId;

        /// <summary>
        /// bootstrapServers is "ip:port"; consumers of one group share a topic's messages.
        /// </summary>
        protected KafkaConsumer(string bootstrapServers, string groupId)
        {
            this.bootstrapServers = bootstrapServers;
            this.groupId = groupId;
        }

        /// <summary>
        /// Reads the topic until the token is cancelled, waiting up to timeout milliseconds for
        /// each message, and hands each message with chanNo to HandleMessage. Blocks the caller.
        /// </summary>
        public void Subscribe(string topic, CancellationToken token, int timeout, string chanNo)
        {
            ConsumerConfig config = new ConsumerConfig
            {
                BootstrapServers = bootstrapServers,
                GroupId = groupId,
                AutoOffsetReset = AutoOffsetReset.Latest
            };
            using (IConsumer<Ignore, string> consumer = new ConsumerBuilder<Ignore, string>(config).Build())
            {
                consumer.Subscribe(topic);
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            ConsumeResult<Ignore, string> result = consumer.Consume(timeout);
                            if (result != null && result.Message != null)
                            {
                                HandleMessage(result.Message.Value, chanNo);
                            }
                        }
                        catch (ConsumeException ex)
                        {
                            Logger.Add("Kafka " + topic, ex);
                        }
                    }
                }
                finally
                {
                    consumer.Close();
                }
            }
        }

        /// <summary>
        /// Handles one message read for the channel chanNo.
        /// </summary>
        public abstract void HandleMessage(string message, string chanNo);
    }
}
