// Stand-in for CAP's message broker (RabbitMQ, Kafka and the like can't be had here): an in-process
// transport for DotNetCore.CAP. A message sent through it reaches every group whose consumer client has
// subscribed to the message's topic; a topic nobody has subscribed to drops the message, as a broker
// with no bound queue does.
using System.Threading.Channels;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace DotNetCore.CAP;

/// <summary>
/// 进程内消息代理的注册
/// </summary>
public static class InProcessBrokerOptionsExtensions
{
    /// <summary>
    /// 以进程内消息代理作为 CAP 的传输
    /// </summary>
    public static CapOptions UseInProcessBroker(this CapOptions options)
    {
        options.RegisterExtension(new InProcessBrokerOptionsExtension());
        return options;
    }

    private class InProcessBrokerOptionsExtension : ICapOptionsExtension
    {
        public void AddServices(IServiceCollection services)
        {
            services.AddSingleton(new CapMessageQueueMakerService("InProcess"));
            services.AddSingleton<InProcessBroker>();
            services.AddSingleton<ITransport>(provider => provider.GetRequiredService<InProcessBroker>());
            services.AddSingleton<IConsumerClientFactory>(provider => provider.GetRequiredService<InProcessBroker>());
        }
    }
}

/// <summary>
/// 进程内消息代理：发送即投递给订阅了该主题的每个分组
/// </summary>
public class InProcessBroker : ITransport, IConsumerClientFactory
{
    private readonly List<ConsumerClient> _clients = [];

    public BrokerAddress BrokerAddress { get; } = new("InProcess", "in-process");

    public Task<OperateResult> SendAsync(TransportMessage message)
    {
        lock (_clients)
        {
            foreach (var client in _clients.Where(c => c.Topics.Contains(message.GetName())))
                client.Deliver(message);
        }
        return Task.FromResult(OperateResult.Success);
    }

    /// <summary>
    /// The groupConcurrent argument is ignored here: each group's client hands its messages to CAP
    /// one at a time, whereas CAP's RabbitMQ transport passes the argument on to its consumer
    /// client.
    /// </summary>
    public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent) =>
        Task.FromResult<IConsumerClient>(new ConsumerClient(this, groupName));

    private class ConsumerClient(InProcessBroker broker, string groupName) : IConsumerClient
    {
        private readonly Channel<TransportMessage> _queue = Channel.CreateUnbounded<TransportMessage>();

        public HashSet<string> Topics { get; } = [];

        public BrokerAddress BrokerAddress => broker.BrokerAddress;

        public Func<TransportMessage, object?, Task>? OnMessageCallback { get; set; }

        public Action<LogMessageEventArgs>? OnLogCallback { get; set; }

        public void Deliver(TransportMessage message)
        {
            var headers = new Dictionary<string, string?>(message.Headers) { [Headers.Group] = groupName };
            _queue.Writer.TryWrite(new TransportMessage(headers, message.Body));
        }

        public Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames) =>
            Task.FromResult<ICollection<string>>(topicNames.ToList());

        public Task SubscribeAsync(IEnumerable<string> topics)
        {
            lock (broker._clients)
            {
                Topics.UnionWith(topics);
                if (!broker._clients.Contains(this)) broker._clients.Add(this);
            }
            return Task.CompletedTask;
        }

        public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            await foreach (var message in _queue.Reader.ReadAllAsync(cancellationToken))
                await OnMessageCallback!(message, null);
        }

        /// <summary>
        /// Commit and reject do nothing in this stub: a message leaves its channel once read, so a
        /// rejected one is not delivered again, whereas RabbitMQ can requeue a rejected message.
        /// </summary>
        public Task CommitAsync(object? sender) => Task.CompletedTask;

        public Task RejectAsync(object? sender) => Task.CompletedTask;

        public ValueTask DisposeAsync()
        {
            lock (broker._clients) broker._clients.Remove(this);
            _queue.Writer.TryComplete();
            return ValueTask.CompletedTask;
        }
    }
}
