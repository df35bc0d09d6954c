using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace Rendanix.Reimbursement.Tests;

/// <summary>
/// The real program on a test server, with CAP's storage in the reimb_test database (emptied first) and a
/// subscriber that records what is published to the test topics.
/// </summary>
public class AppFixture : WebApplicationFactory<Program>, IAsyncLifetime
{
    private const string ConnectionString = "Host=localhost;Port=5432;Database=reimb_test;Username=postgres;Password=postgres";

    public HttpClient Http { get; private set; } = null!;

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.ConfigureServices(services => services.AddTransient<Probe>());

    public async Task InitializeAsync()
    {
        Environment.SetEnvironmentVariable("ConnectionStrings__Cap", ConnectionString);
        await using (var connection = new NpgsqlConnection(ConnectionString))
        {
            await connection.OpenAsync();
            await new NpgsqlCommand("DROP SCHEMA IF EXISTS cap CASCADE", connection).ExecuteNonQueryAsync();
        }
        Http = CreateClient();
        // The consumer subscribes in the background: publish pings until one arrives.
        await Eventually(async () =>
        {
            await PublishAsync("test.ping", 1);
            await Task.Delay(100);
            return Probe.Pings > 0;
        });
    }

    Task IAsyncLifetime.DisposeAsync() => Task.CompletedTask;

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    public Task PublishAsync<T>(string topic, T message) => Get<ICapPublisher>().PublishAsync(topic, message);

    public async Task<T> GetAsync<T>(string path) => (await Http.GetFromJsonAsync<T>("api/reimb/" + path))!;

    public Task<HttpResponseMessage> PostAsync(string path, object body) => Http.PostAsJsonAsync("api/reimb/" + path, body);

    public Task<HttpResponseMessage> DeleteAsync(string path) => Http.DeleteAsync("api/reimb/" + path);

    /// <summary>
    /// POST that must succeed; gives the service's bool answer.
    /// </summary>
    public Task<bool> SetAsync(string path, object body) => Ok(PostAsync(path, body));

    /// <summary>
    /// The call succeeded; gives the service's bool answer.
    /// </summary>
    public static async Task<bool> Ok(Task<HttpResponseMessage> call)
    {
        var response = await call;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadFromJsonAsync<bool>();
    }

    /// <summary>
    /// The call was refused with HTTP 400 and this error code.
    /// </summary>
    public static async Task Refused(Task<HttpResponseMessage> call, ErrorCode code)
    {
        var response = await call;
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains($"\"code\":\"{code}\"", await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Waits until the condition holds (messages are handled in the background).
    /// </summary>
    public static async Task Eventually(Func<Task<bool>> condition)
    {
        for (var i = 0; i < 200; i++)
        {
            if (await condition()) return;
            await Task.Delay(50);
        }
        Assert.Fail("condition not reached in 10 s");
    }

    public static Task Eventually(Func<bool> condition) => Eventually(() => Task.FromResult(condition()));
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>;

/// <summary>
/// Records the messages published to the test topics (sync results, by their TableName) and, in a
/// group of its own, the order ids of the twice-apply-cost refreshes.
/// </summary>
public class Probe : ICapSubscribe
{
    public static int Pings;
    public static readonly ConcurrentDictionary<string, SyncResult> Results = new();

    [CapSubscribe("test.ping")]
    public void Ping(int value) => Interlocked.Increment(ref Pings);

    [CapSubscribe("test.result")]
    public void Result(SyncResult result) => Results[result.TableName!] = result;

    public static readonly ConcurrentDictionary<long, int> Refreshed = new();

    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:RefreshTwiceApplyCost", Group = "test")]
    public void Refresh(long costOrderId) => Refreshed.AddOrUpdate(costOrderId, 1, (_, n) => n + 1);
}

/// <summary>
/// A page as the program writes it.
/// </summary>
public record PageOf<T>(List<T> Items, int Total, int Page, int Size);
