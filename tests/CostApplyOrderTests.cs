/*
 * Integration tests for CostApplyOrder through HTTP, the sync path and the subscriber topics,
 * reading rows back through ISqlSugarRepository. Order builds requests with TenantId 7, PatientId
 * 9 and a BusinessNo that is a new Guid unless one is given, and BusinessNo serves as the key for
 * upserts. Besides Set, the setters and soft delete, the tests check that SetOrderStatus writes a
 * status log row. They also check that RefreshTwiceApplyCost sums TwiceCost over the order's
 * details that are not deleted, including when a detail's SetTwiceRatio triggers it.
 */
using Rendanix.DataAccess.SqlSugar;
using Rendanix.Reimbursement.DataEntity;

namespace Rendanix.Reimbursement.Tests;

[Collection("app")]
public class CostApplyOrderTests(AppFixture app)
{
    private const string Topic = "Rendanix.Reimbursement.CostApplyOrder:";

    /// <summary>
    /// Returns null for a soft-deleted order, as the delete test shows.
    /// </summary>
    private Task<CostApplyOrder> Row(long id) => app.Get<ISqlSugarRepository<CostApplyOrder>>().GetByIdAsync(id);

    private Task<CostApplyOrder> ByBusinessNo(string businessNo) =>
        app.Get<ISqlSugarRepository<CostApplyOrder>>().AsQueryable().FirstAsync(x => x.BusinessNo == businessNo);

    /// <summary>
    /// Passing a businessNo lets a second request target an existing order by key.
    /// </summary>
    private static SetCostApplyOrderRequest Order(string? businessNo = null) =>
        new() { TenantId = 7, PatientId = 9, BusinessNo = businessNo ?? Guid.NewGuid().ToString("N"), PatientName = "a" };

    private async Task<CostApplyOrder> Add()
    {
        var request = Order();
        Assert.True(await app.SetAsync("CostApplyOrder/Set", request));
        return await ByBusinessNo(request.BusinessNo!);
    }

    [Fact]
    public async Task Set_adds_updates_by_id_and_by_the_unique_key()
    {
        var order = await Add();
        // byId has a new BusinessNo but the stored order's Id, so the update goes by Id and
        // replaces the BusinessNo, which the assert reads back.
        var byId = Order();
        (byId.Id, byId.PatientName, byId.Reviewer) = (order.Id, "b", "r");
        Assert.True(await app.SetAsync("CostApplyOrder/Set", byId));
        Assert.Equal(("b", byId.BusinessNo), ((await Row(order.Id)).PatientName, (await Row(order.Id)).BusinessNo));

        // Without an Id, a known BusinessNo updates the same row. Reviewer stays "r", because
        // byKey does not set it.
        var byKey = Order(byId.BusinessNo);
        byKey.PatientName = "c";
        Assert.True(await app.SetAsync("CostApplyOrder/Set", byKey));
        var stored = await ByBusinessNo(byId.BusinessNo!);
        Assert.Equal((order.Id, "c", "r"), (stored.Id, stored.PatientName, stored.Reviewer));
    }

    [Fact]
    public async Task Setters_write_only_their_column_refuse_undefined_values_and_pass_over_an_unknown_id()
    {
        var order = await Add();
        Assert.True(await app.SetAsync("CostApplyOrder/SetGender", new SetGenderRequest { Id = order.Id, Gender = Gender.Female }));
        Assert.True(await app.SetAsync("CostApplyOrder/SetCostsRootIn", new SetCostsRootInRequest { Id = order.Id, CostsRootIn = CostsRootIn.Outpatient }));
        Assert.True(await app.SetAsync("CostApplyOrder/SetStatus", new SetStatusRequest { Id = order.Id, Status = BaseStatus.Disable }));
        var stored = await Row(order.Id);
        Assert.Equal((Gender.Female, CostsRootIn.Outpatient, BaseStatus.Disable, "a"), (stored.Gender, stored.CostsRootIn, stored.Status, stored.PatientName));

        // Undefined enum values are refused with D1505.
        await AppFixture.Refused(app.PostAsync("CostApplyOrder/SetGender", new { order.Id, Gender = 3 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrder/SetCostsRootIn", new { order.Id, CostsRootIn = 3 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrder/SetStatus", new { order.Id, Status = 3 }), ErrorCode.D1505);
        // Id -1 matches no order, yet the setter reports success rather than a refusal.
        Assert.True(await app.SetAsync("CostApplyOrder/SetGender", new SetGenderRequest { Id = -1, Gender = Gender.Male }));
    }

    [Fact]
    public async Task SetOrderStatus_changes_the_order_and_logs_the_change()
    {
        var order = await Add();
        Assert.True(await app.SetAsync("CostApplyOrder/SetOrderStatus", new ChangeOrderStatusRequest { Id = order.Id, OrderStatus = OrderStatus.Approved, AudioName = "auditor", AuditOpinion = "ok" }));
        Assert.Equal(OrderStatus.Approved, (await Row(order.Id)).OrderStatus);
        // Single shows that exactly one log exists for the order. Its BeforOrderStatus is Pending,
        // the status a new order starts with here, its TenantId 7 comes from the order, and its
        // AudioDate falls within the last minute.
        var log = (await app.GetAsync<List<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/GetList")).Single(x => x.CostOrderId == order.Id);
        Assert.Equal((OrderStatus.Pending, OrderStatus.Approved, "auditor", "ok", 7L), (log.BeforOrderStatus, log.OrderStatus, log.AudioName, log.AuditOpinion, log.TenantId));
        Assert.True(log.AudioDate > DateTime.Now.AddMinutes(-1));

        await AppFixture.Refused(app.PostAsync("CostApplyOrder/SetOrderStatus", new { order.Id, OrderStatus = 7 }), ErrorCode.D1505);
        // An unknown id again reports success, not a refusal.
        Assert.True(await app.SetAsync("CostApplyOrder/SetOrderStatus", new ChangeOrderStatusRequest { Id = -1, OrderStatus = OrderStatus.Approved }));
    }

    [Fact]
    public async Task RefreshTwiceApplyCost_sums_the_details_that_are_not_deleted_also_when_a_detail_publishes_it()
    {
        var order = await Add();
        var details = app.Get<ISqlSugarRepository<CostApplyOrderDetail>>();
        // TwiceCost 10 and 5.5 count toward the sum and the deleted 100 does not, so the refresh
        // stores 15.5.
        foreach (var (twiceCost, deleted) in new[] { (10m, false), (5.5m, false), (100m, true) })
            await details.InsertAsync(new CostApplyOrderDetail { CostOrderId = order.Id, TwiceCost = twiceCost, IsDeleted = deleted });
        Assert.True(await app.SetAsync($"CostApplyOrder/RefreshTwiceApplyCost?id={order.Id}", new { }));
        Assert.Equal(15.5m, (await Row(order.Id)).TwiceApplyCost);
        // Unlike the setters, the refresh reports failure for an unknown id.
        Assert.False(await app.SetAsync("CostApplyOrder/RefreshTwiceApplyCost?id=-1", new { }));

        // A new detail with NotBackMoney 20 at ratio 50 gets TwiceCost 10. Its SetTwiceRatio
        // publishes the order refresh, which later brings the sum to 25.5, hence Eventually.
        var detail = new CostApplyOrderDetail { CostOrderId = order.Id, NotBackMoney = 20 };
        await details.InsertAsync(detail);
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetTwiceRatio", new SetTwiceRatioRequest { Id = detail.Id, TwiceRatio = 50 }));
        await AppFixture.Eventually(async () => (await Row(order.Id)).TwiceApplyCost == 25.5m);
    }

    [Fact]
    public async Task Sync_adds_updates_by_key_and_by_business_id_and_deletes_and_publishes_its_results()
    {
        var request = Order();
        // The first sync adds the order and returns its Id as BusinessId.
        var added = await MessageTests.Sync(app, "CostApplyOrder", new SyncRequest<SetCostApplyOrderRequest> { Data = request });
        Assert.Equal(added.BusinessId, (await ByBusinessNo(request.BusinessNo!)).Id);

        request.PatientName = "by key";
        // Resending with the same BusinessNo updates by key and returns the same BusinessId.
        var byKey = await MessageTests.Sync(app, "CostApplyOrder", new SyncRequest<SetCostApplyOrderRequest> { Data = request });
        Assert.Equal((added.BusinessId, "by key"), (byKey.BusinessId, (await Row(added.BusinessId)).PatientName));
        // With a BusinessId, the Data needs no BusinessNo to reach the row.
        await MessageTests.Sync(app, "CostApplyOrder", new SyncRequest<SetCostApplyOrderRequest> { BusinessId = added.BusinessId, Data = new() { PatientName = "by id" } });
        Assert.Equal("by id", (await Row(added.BusinessId)).PatientName);

        // IsDeleted removes the order.
        await MessageTests.Sync(app, "CostApplyOrder", new SyncRequest<SetCostApplyOrderRequest> { IsDeleted = true, BusinessId = added.BusinessId });
        Assert.Null(await Row(added.BusinessId));
    }

    [Fact]
    public async Task Delete_is_soft_and_an_unknown_id_is_refused()
    {
        var order = await Add();
        Assert.True(await AppFixture.Ok(app.DeleteAsync($"CostApplyOrder/Delete?id={order.Id}")));
        Assert.Null(await Row(order.Id));
        Assert.True((await app.Get<SqlSugar.SqlSugarScope>().Queryable<CostApplyOrder>().FirstAsync(x => x.Id == order.Id)).IsDeleted);
        await AppFixture.Refused(app.DeleteAsync($"CostApplyOrder/Delete?id={order.Id}"), ErrorCode.RecordNotFound);
    }

    [Fact]
    public async Task Subscriber_topics_reach_the_service()
    {
        var request = Order();
        Task<CostApplyOrder> Stored() => ByBusinessNo(request.BusinessNo!);
        // Each topic is handled outside the publish call, so every check polls with
        // AppFixture.Eventually.
        await app.PublishAsync(Topic + "Set", request);
        await AppFixture.Eventually(async () => await Stored() != null);
        var id = (await Stored()).Id;
        await app.PublishAsync(Topic + "SetGender", new SetGenderRequest { Id = id, Gender = Gender.Male });
        await AppFixture.Eventually(async () => (await Stored()).Gender == Gender.Male);
        await app.PublishAsync(Topic + "SetCostsRootIn", new SetCostsRootInRequest { Id = id, CostsRootIn = CostsRootIn.Other });
        await AppFixture.Eventually(async () => (await Stored()).CostsRootIn == CostsRootIn.Other);
        await app.PublishAsync(Topic + "SetOrderStatus", new ChangeOrderStatusRequest { Id = id, OrderStatus = OrderStatus.Applying });
        await AppFixture.Eventually(async () => (await Stored()).OrderStatus == OrderStatus.Applying);
        await app.PublishAsync(Topic + "SetStatus", new SetStatusRequest { Id = id, Status = BaseStatus.Disable });
        await AppFixture.Eventually(async () => (await Stored()).Status == BaseStatus.Disable);
        // The detail is inserted straight into the repository with TwiceCost 3, so the refresh
        // below sums to 3.
        await app.Get<ISqlSugarRepository<CostApplyOrderDetail>>().InsertAsync(new CostApplyOrderDetail { CostOrderId = id, TwiceCost = 3 });
        // This topic takes the bare order id as its payload.
        await app.PublishAsync(Topic + "RefreshTwiceApplyCost", id);
        await AppFixture.Eventually(async () => (await Stored()).TwiceApplyCost == 3);
        await app.PublishAsync(Topic + "Delete", new KeyCostApplyOrderRequest { Id = id });
        await AppFixture.Eventually(async () => await Stored() == null);
    }
}
