/*
 * Integration tests that publish messages on topics made of a shared prefix, an entity name and an
 * action, then poll the HTTP API until the service's effect shows up. Each test keys its rows by a
 * fresh random name, card or order id, and every lookup filters on that key, so only the test's
 * own rows are matched. Sync tests go through the static Sync helper: it gives the request a
 * unique TableName and a result event id, publishes, waits until Probe.Results has an entry under
 * that TableName, asserts success and returns that entry.
 */
using System.Net;
using Rendanix.Patient;

namespace Rendanix.Reimbursement.Tests;

/// <summary>
/// Messages published through ICapPublisher in the running program reach the services.
/// </summary>
[Collection("app")]
public class MessageTests(AppFixture app)
{
    /// <summary>
    /// A full topic is this prefix plus entity and action, e.g.
    /// "Rendanix.Reimbursement.ApplyUser:Set" or "Rendanix.Reimbursement.ApplyUser:Sync".
    /// </summary>
    private const string Topic = "Rendanix.Reimbursement.";

    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens; the first 12 are kept as a short unique
    /// key.
    /// </summary>
    private static string Unique() => Guid.NewGuid().ToString("N")[..12];

    /// <summary>
    /// Publishes a sync whose result goes to the probe, and waits for that result.
    /// </summary>
    public static async Task<SyncResult> Sync<T>(AppFixture app, string entity, SyncRequest<T> request)
    {
        // TableName doubles as the key of Probe.Results, so a fresh value keeps this call from
        // reading the result of an earlier sync.
        request.TableName = Unique();
        request.ResultEventId = "test.result";
        await app.PublishAsync(Topic + entity + ":Sync", request);
        // Handling is asynchronous, so the result is polled for instead of being read right after
        // publishing.
        await AppFixture.Eventually(() => Probe.Results.ContainsKey(request.TableName));
        // A failed sync stops the test here, so callers only ever get successful results back.
        Assert.Equal(SyncStatus.Success, Probe.Results[request.TableName].SyncStatus);
        return Probe.Results[request.TableName];
    }

    private Task<List<ApplyProjectItemResponse>> Projects(string name) => app.GetAsync<List<ApplyProjectItemResponse>>($"ApplyProject/GetList?itemName={name}");

    private Task<List<ApplyUserItemResponse>> Users(string card) => app.GetAsync<List<ApplyUserItemResponse>>($"ApplyUser/GetList?idCardNum={card}");

    /// <summary>
    /// Each step waits for the previous change to be visible before publishing the next, because
    /// Single and the Id read need the row to exist.
    /// </summary>
    [Fact]
    public async Task ApplyProject_topics_reach_the_service()
    {
        var name = Unique();
        await app.PublishAsync(Topic + "ApplyProject:Set", new SetApplyProjectRequest { ItemName = name });
        await AppFixture.Eventually(async () => (await Projects(name)).Count == 1);
        var id = (await Projects(name)).Single().Id;
        await app.PublishAsync(Topic + "ApplyProject:SetStatus", new SetStatusRequest { Id = id, Status = BaseStatus.Disable });
        await AppFixture.Eventually(async () => (await Projects(name)).Single().Status == BaseStatus.Disable);
        await app.PublishAsync(Topic + "ApplyProject:Delete", new KeyApplyProjectRequest { Id = id });
        await AppFixture.Eventually(async () => (await Projects(name)).Count == 0);
    }

    [Fact]
    public async Task ApplyUser_topics_reach_the_service()
    {
        var card = Unique();
        await app.PublishAsync(Topic + "ApplyUser:Set", new SetApplyUserRequest { Name = "n", IdCardNum = card });
        await AppFixture.Eventually(async () => (await Users(card)).Count == 1);
        var id = (await Users(card)).Single().Id;
        await app.PublishAsync(Topic + "ApplyUser:SetConcernLevel", new SetConcernLevelRequest { Id = id, ConcernLevel = ConcernLevel.KeyObject });
        await AppFixture.Eventually(async () => (await Users(card)).Single().ConcernLevel == ConcernLevel.KeyObject);
        await app.PublishAsync(Topic + "ApplyUser:SetStatus", new SetStatusRequest { Id = id, Status = BaseStatus.Disable });
        await AppFixture.Eventually(async () => (await Users(card)).Single().Status == BaseStatus.Disable);
        await app.PublishAsync(Topic + "ApplyUser:Delete", new KeyApplyUserRequest { Id = id });
        await AppFixture.Eventually(async () => (await Users(card)).Count == 0);
    }

    [Fact]
    public async Task CostApplyOrderStatusLog_topics_reach_the_service()
    {
        // A random positive order id is the unique key; Log scans the whole list for it and
        // returns null when it is absent, which the final delete check relies on.
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        async Task<CostApplyOrderStatusLogItemResponse?> Log() =>
            (await app.GetAsync<List<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/GetList")).SingleOrDefault(x => x.CostOrderId == order);

        await app.PublishAsync(Topic + "CostApplyOrderStatusLog:Set", new SetCostApplyOrderStatusLogRequest { CostOrderId = order, OrderStatus = OrderStatus.Applying });
        await AppFixture.Eventually(async () => await Log() != null);
        var id = (await Log())!.Id;
        // The topic and property keep the "Befor" spelling; they must match as written.
        await app.PublishAsync(Topic + "CostApplyOrderStatusLog:SetBeforOrderStatus", new SetOrderStatusRequest { Id = id, OrderStatus = OrderStatus.Withdrawn });
        await AppFixture.Eventually(async () => (await Log())!.BeforOrderStatus == OrderStatus.Withdrawn);
        await app.PublishAsync(Topic + "CostApplyOrderStatusLog:SetOrderStatus", new SetOrderStatusRequest { Id = id, OrderStatus = OrderStatus.Reimbursed });
        await AppFixture.Eventually(async () => (await Log())!.OrderStatus == OrderStatus.Reimbursed);
        await app.PublishAsync(Topic + "CostApplyOrderStatusLog:SetStatus", new SetStatusRequest { Id = id, Status = BaseStatus.Disable });
        await AppFixture.Eventually(async () => (await Log())!.Status == BaseStatus.Disable);
        await app.PublishAsync(Topic + "CostApplyOrderStatusLog:Delete", new KeyCostApplyOrderStatusLogRequest { Id = id });
        await AppFixture.Eventually(async () => await Log() == null);
    }

    [Fact]
    public async Task ApplyProject_sync_adds_updates_by_business_id_and_by_item_name_and_deletes()
    {
        var name = Unique();
        // Status is sent as Disable, yet the assertion below expects the stored row to be Enable,
        // and expects the result's BusinessId to be the row Id.
        var added = await Sync(app, "ApplyProject", new SyncRequest<SetApplyProjectRequest> { Data = new() { ItemName = name, Status = BaseStatus.Disable } });
        var row = (await Projects(name)).Single();
        Assert.Equal((row.Id, BaseStatus.Enable), (added.BusinessId, row.Status));

        // With a BusinessId, the sync updates the row it names.
        await Sync(app, "ApplyProject", new SyncRequest<SetApplyProjectRequest> { BusinessId = row.Id, Data = new() { ItemName = name, Remark = "by id" } });
        Assert.Equal("by id", (await Projects(name)).Single().Remark);
        // With no BusinessId and an existing ItemName, the sync updates the matching row and
        // reports its Id instead of adding a second row.
        var byName = await Sync(app, "ApplyProject", new SyncRequest<SetApplyProjectRequest> { Data = new() { ItemName = name, Remark = "by name" } });
        Assert.Equal((row.Id, "by name"), (byName.BusinessId, (await Projects(name)).Single().Remark));

        // A delete sync needs only the BusinessId and no Data.
        await Sync(app, "ApplyProject", new SyncRequest<SetApplyProjectRequest> { IsDeleted = true, BusinessId = row.Id });
        Assert.Empty(await Projects(name));
    }

    [Fact]
    public async Task ApplyUser_sync_reports_the_patient_id_so_a_later_sync_delete_finds_the_row_and_keeps_a_given_one()
    {
        var card = Unique();
        var added = await Sync(app, "ApplyUser", new SyncRequest<SetApplyUserRequest> { Data = new() { Name = "n", IdCardNum = card } });
        var row = (await Users(card)).Single();
        // For ApplyUser the result's BusinessId is the patient id, not the row Id.
        Assert.Equal(row.PatientId, added.BusinessId);

        // A second sync with the same card and no BusinessId updates the same row, so Id and
        // PatientId stay as before while Name changes.
        var updated = await Sync(app, "ApplyUser", new SyncRequest<SetApplyUserRequest> { Data = new() { Name = "m", IdCardNum = card } });
        Assert.Equal((row.PatientId, row.Id, "m"), (updated.BusinessId, (await Users(card)).Single().Id, (await Users(card)).Single().Name));

        // Deleting by the reported patient id removes both the row and the patient record, which
        // the patient client then returns as null.
        await Sync(app, "ApplyUser", new SyncRequest<SetApplyUserRequest> { IsDeleted = true, BusinessId = added.BusinessId });
        Assert.Empty(await Users(card));
        Assert.Null(await app.Get<IPatientClient>().GetAsync(new KeyPatientRequest { Id = row.PatientId }));

        // A card the registry does not know yet keeps the patient id that BusinessId gives.
        var patientId = Random.Shared.NextInt64(1, long.MaxValue);
        // The suffix makes a card with no existing row, so the given BusinessId is kept as the new
        // row's PatientId and reported back.
        var given = await Sync(app, "ApplyUser", new SyncRequest<SetApplyUserRequest> { BusinessId = patientId, Data = new() { Name = "n", IdCardNum = card + "b" } });
        Assert.Equal((patientId, patientId), (given.BusinessId, (await Users(card + "b")).Single().PatientId));
    }

    [Fact]
    public async Task CostApplyOrderStatusLog_sync_adds_updates_by_business_id_and_deletes()
    {
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        var added = await Sync(app, "CostApplyOrderStatusLog", new SyncRequest<SetCostApplyOrderStatusLogRequest> { Data = new() { CostOrderId = order, Remark = "a" } });
        // For this entity BusinessId is the row Id, so it serves directly as the Get id.
        var path = $"CostApplyOrderStatusLog/Get?id={added.BusinessId}";
        Assert.Equal(order, (await app.GetAsync<CostApplyOrderStatusLogResponse>(path)).CostOrderId);

        await Sync(app, "CostApplyOrderStatusLog", new SyncRequest<SetCostApplyOrderStatusLogRequest> { BusinessId = added.BusinessId, Data = new() { CostOrderId = order, Remark = "b" } });
        Assert.Equal("b", (await app.GetAsync<CostApplyOrderStatusLogResponse>(path)).Remark);

        await Sync(app, "CostApplyOrderStatusLog", new SyncRequest<SetCostApplyOrderStatusLogRequest> { IsDeleted = true, BusinessId = added.BusinessId });
        // The raw HttpClient is used here to read the status code; after the delete the Get
        // answers NoContent.
        Assert.Equal(HttpStatusCode.NoContent, (await app.Http.GetAsync("api/reimb/" + path)).StatusCode);
    }
}
