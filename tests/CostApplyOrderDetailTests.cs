/*
 * Integration tests for CostApplyOrderDetail that write through the HTTP endpoints, the sync
 * message path and the subscriber topics, and read rows back through ISqlSugarRepository. Each
 * detail gets a new Guid as its CostCode so that it can be found again. The tests check that
 * updates keep the columns a request leaves out and that each setter writes one column. They also
 * check that SetTwiceRatio derives TwiceCost from NotBackMoney and publishes a refresh for the
 * order, and that deletes are soft.
 */
using Rendanix.DataAccess.SqlSugar;
using Rendanix.Reimbursement.DataEntity;

namespace Rendanix.Reimbursement.Tests;

[Collection("app")]
public class CostApplyOrderDetailTests(AppFixture app)
{
    /// <summary>
    /// Subscriber topics are this prefix followed by the handler name, as in Topic + "Set".
    /// </summary>
    private const string Topic = "Rendanix.Reimbursement.CostApplyOrderDetail:";

    /// <summary>
    /// Reads through the repository, which returns null for a soft-deleted row, as the delete test
    /// shows.
    /// </summary>
    private Task<CostApplyOrderDetail> Row(long id) => app.Get<ISqlSugarRepository<CostApplyOrderDetail>>().GetByIdAsync(id);

    private async Task<CostApplyOrderDetail> Add(long costOrderId = 1, decimal notBackMoney = 80)
    {
        // The fresh Guid used as CostCode is the key that Add uses to read the new row back.
        var code = Guid.NewGuid().ToString("N");
        Assert.True(await app.SetAsync("CostApplyOrderDetail/Set", new SetCostApplyOrderDetailRequest { CostOrderId = costOrderId, CostCode = code, CostName = "a", NotBackMoney = notBackMoney }));
        return await app.Get<ISqlSugarRepository<CostApplyOrderDetail>>().AsQueryable().FirstAsync(x => x.CostCode == code);
    }

    [Fact]
    public async Task Set_adds_and_an_update_keeps_the_columns_the_request_does_not_carry()
    {
        var detail = await Add();
        // A ratio of 50 percent on NotBackMoney 80 gives TwiceCost 40 and SignType Manual. The
        // later Set carries neither of these, nor the CostCode, and all three survive it.
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetTwiceRatio", new SetTwiceRatioRequest { Id = detail.Id, TwiceRatio = 50 }));
        Assert.True(await app.SetAsync("CostApplyOrderDetail/Set", new SetCostApplyOrderDetailRequest { Id = detail.Id, CostName = "b", NotBackMoney = 80 }));

        var stored = await Row(detail.Id);
        Assert.Equal(("b", detail.CostCode, 40m, ReimbSignType.Manual), (stored.CostName, stored.CostCode, stored.TwiceCost, stored.SignType));
    }

    [Fact]
    public async Task Setters_write_only_their_column_refuse_undefined_values_and_pass_over_an_unknown_id()
    {
        var detail = await Add();
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetMedicareType", new SetMedicareTypeRequest { Id = detail.Id, MedicareType = MedicareType.SelfPaid }));
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetCostsRootIn", new SetCostsRootInRequest { Id = detail.Id, CostsRootIn = CostsRootIn.Outpatient }));
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetStatus", new SetStatusRequest { Id = detail.Id, Status = BaseStatus.Disable }));
        var stored = await Row(detail.Id);
        Assert.Equal((MedicareType.SelfPaid, CostsRootIn.Outpatient, BaseStatus.Disable), (stored.MedicareType, stored.CostsRootIn, stored.Status));
        // The setters leave CostCode, NotBackMoney and TwiceRatio untouched.
        Assert.Equal((detail.CostCode, detail.NotBackMoney, detail.TwiceRatio), (stored.CostCode, stored.NotBackMoney, stored.TwiceRatio));

        // Undefined enum values are refused with D1505.
        await AppFixture.Refused(app.PostAsync("CostApplyOrderDetail/SetMedicareType", new { detail.Id, MedicareType = 3 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrderDetail/SetCostsRootIn", new { detail.Id, CostsRootIn = 3 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrderDetail/SetStatus", new { detail.Id, Status = 3 }), ErrorCode.D1505);
        // An unknown id is not refused: the setter still reports success.
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetStatus", new SetStatusRequest { Id = -1, Status = BaseStatus.Enable }));
    }

    [Fact]
    public async Task SetTwiceRatio_computes_the_twice_cost_marks_it_manual_and_publishes_the_order_refresh()
    {
        // A random order id makes the Probe.Refreshed key belong to this test alone, so it shows
        // that the refresh was published for this order.
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        var detail = await Add(order, notBackMoney: 200);
        // TwiceCost = 200 × 25 / 100 = 50, and the row is marked Manual.
        Assert.True(await app.SetAsync("CostApplyOrderDetail/SetTwiceRatio", new SetTwiceRatioRequest { Id = detail.Id, TwiceRatio = 25 }));
        var stored = await Row(detail.Id);
        Assert.Equal((25m, 50m, ReimbSignType.Manual), (stored.TwiceRatio, stored.TwiceCost, stored.SignType));
        await AppFixture.Eventually(() => Probe.Refreshed.ContainsKey(order));

        // The ratios 100.5 and -1 are refused with InvalidParameter.
        await AppFixture.Refused(app.PostAsync("CostApplyOrderDetail/SetTwiceRatio", new { detail.Id, TwiceRatio = 100.5 }), ErrorCode.InvalidParameter);
        await AppFixture.Refused(app.PostAsync("CostApplyOrderDetail/SetTwiceRatio", new { detail.Id, TwiceRatio = -1 }), ErrorCode.InvalidParameter);
    }

    [Fact]
    public async Task Delete_is_soft_and_an_unknown_id_is_refused()
    {
        var detail = await Add();
        Assert.True(await AppFixture.Ok(app.DeleteAsync($"CostApplyOrderDetail/Delete?id={detail.Id}")));
        Assert.Null(await Row(detail.Id));
        Assert.True((await app.Get<SqlSugar.SqlSugarScope>().Queryable<CostApplyOrderDetail>().FirstAsync(x => x.Id == detail.Id)).IsDeleted);
        await AppFixture.Refused(app.DeleteAsync($"CostApplyOrderDetail/Delete?id={detail.Id}"), ErrorCode.RecordNotFound);
    }

    [Fact]
    public async Task Sync_adds_updates_by_business_id_and_deletes_and_publishes_its_results()
    {
        // With no BusinessId, the sync adds a row, and that row's Id comes back as BusinessId.
        var added = await MessageTests.Sync(app, "CostApplyOrderDetail", new SyncRequest<SetCostApplyOrderDetailRequest> { Data = new() { CostName = "a" } });
        Assert.Equal("a", (await Row(added.BusinessId)).CostName);
        // Passing that BusinessId updates the same row instead of adding a new one.
        var updated = await MessageTests.Sync(app, "CostApplyOrderDetail", new SyncRequest<SetCostApplyOrderDetailRequest> { BusinessId = added.BusinessId, Data = new() { CostName = "b" } });
        Assert.Equal((added.BusinessId, "b"), (updated.BusinessId, (await Row(added.BusinessId)).CostName));
        // IsDeleted together with the BusinessId removes the row.
        await MessageTests.Sync(app, "CostApplyOrderDetail", new SyncRequest<SetCostApplyOrderDetailRequest> { IsDeleted = true, BusinessId = added.BusinessId });
        Assert.Null(await Row(added.BusinessId));
    }

    [Fact]
    public async Task Subscriber_topics_reach_the_service()
    {
        var code = Guid.NewGuid().ToString("N");
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        Task<CostApplyOrderDetail> Stored() => app.Get<ISqlSugarRepository<CostApplyOrderDetail>>().AsQueryable().FirstAsync(x => x.CostCode == code);

        // Each published message is handled outside this call, so every check polls through
        // AppFixture.Eventually instead of reading once.
        await app.PublishAsync(Topic + "Set", new SetCostApplyOrderDetailRequest { CostOrderId = order, CostCode = code, NotBackMoney = 10 });
        await AppFixture.Eventually(async () => await Stored() != null);
        var id = (await Stored()).Id;
        await app.PublishAsync(Topic + "SetMedicareType", new SetMedicareTypeRequest { Id = id, MedicareType = MedicareType.Reimbursable });
        await AppFixture.Eventually(async () => (await Stored()).MedicareType == MedicareType.Reimbursable);
        await app.PublishAsync(Topic + "SetCostsRootIn", new SetCostsRootInRequest { Id = id, CostsRootIn = CostsRootIn.Other });
        await AppFixture.Eventually(async () => (await Stored()).CostsRootIn == CostsRootIn.Other);
        await app.PublishAsync(Topic + "SetTwiceRatio", new SetTwiceRatioRequest { Id = id, TwiceRatio = 10 });
        // NotBackMoney 10 at ratio 10 gives TwiceCost 1.
        await AppFixture.Eventually(async () => (await Stored()).TwiceCost == 1m);
        await app.PublishAsync(Topic + "SetStatus", new SetStatusRequest { Id = id, Status = BaseStatus.Disable });
        await AppFixture.Eventually(async () => (await Stored()).Status == BaseStatus.Disable);
        await app.PublishAsync(Topic + "Delete", new KeyCostApplyOrderDetailRequest { Id = id });
        await AppFixture.Eventually(async () => await Stored() == null);
    }
}
