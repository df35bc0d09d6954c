/*
 * Integration tests for the CostApplyOrderStatusLog endpoints. Logs reads the whole unfiltered
 * list and keeps the rows of one cost order, and each test uses a random order id so that those
 * rows are its own. The tests cover sort order, the skip of a repeated newest status on Set, the
 * single-column setters and soft deletion.
 */
namespace Rendanix.Reimbursement.Tests;

[Collection("app")]
public class CostApplyOrderStatusLogTests(AppFixture app)
{
    /// <summary>
    /// GetList takes no filter here, so the order filter runs on the client.
    /// </summary>
    private async Task<List<CostApplyOrderStatusLogItemResponse>> Logs(long costOrderId) =>
        (await app.GetAsync<List<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/GetList")).Where(x => x.CostOrderId == costOrderId).ToList();

    private async Task<CostApplyOrderStatusLogItemResponse> Add(long costOrderId, OrderStatus status, int orderNo = 100)
    {
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/Set", new SetCostApplyOrderStatusLogRequest { CostOrderId = costOrderId, OrderStatus = status, OrderNo = orderNo, Remark = "r" }));
        // Last picks the final entry with this status in list order.
        return (await Logs(costOrderId)).Last(x => x.OrderStatus == status);
    }

    [Fact]
    public async Task Page_sorts_by_the_requested_field_else_newest_first_and_list_and_get_read_rows()
    {
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        // The OrderNo values 3, 1, 2 differ from the insert order a, b, c, so the two sort orders
        // give different results.
        var a = await Add(order, OrderStatus.Pending, 3);
        var b = await Add(order, OrderStatus.Applying, 1);
        var c = await Add(order, OrderStatus.Auditing, 2);

        var newest = await app.GetAsync<PageOf<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/page?page=1&size=1000");
        // Without orderField, the page runs newest first: c, b, a.
        Assert.Equal([c.Id, b.Id, a.Id], newest.Items.Where(x => x.CostOrderId == order).Select(x => x.Id));
        Assert.Equal((await app.GetAsync<List<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/GetList")).Count, newest.Total);
        var byOrderNo = await app.GetAsync<PageOf<CostApplyOrderStatusLogItemResponse>>("CostApplyOrderStatusLog/page?page=1&size=1000&orderField=OrderNo&isDesc=false");
        // orderField=OrderNo with isDesc=false gives b (1), c (2), a (3), and the list follows the
        // same order.
        Assert.Equal([b.Id, c.Id, a.Id], byOrderNo.Items.Where(x => x.CostOrderId == order).Select(x => x.Id));
        Assert.Equal([b.Id, c.Id, a.Id], (await Logs(order)).Select(x => x.Id));
        Assert.Equal(OrderStatus.Auditing, (await app.GetAsync<CostApplyOrderStatusLogResponse>($"CostApplyOrderStatusLog/Get?id={c.Id}")).OrderStatus);
    }

    [Fact]
    public async Task Set_adds_the_first_log_skips_a_repeat_of_the_newest_status_and_updates_without_changing_the_status()
    {
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        var first = await Add(order, OrderStatus.Pending);
        // Repeating the newest status, Pending, reports success but adds no row. A different
        // status, Applying, then adds the second row.
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/Set", new SetCostApplyOrderStatusLogRequest { CostOrderId = order, OrderStatus = OrderStatus.Pending }));
        Assert.Single(await Logs(order));
        await Add(order, OrderStatus.Applying);
        Assert.Equal(2, (await Logs(order)).Count);

        // An update by Id that keeps the status may change Remark.
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/Set", new SetCostApplyOrderStatusLogRequest { Id = first.Id, CostOrderId = order, OrderStatus = OrderStatus.Pending, Remark = "changed" }));
        Assert.Equal("changed", (await app.GetAsync<CostApplyOrderStatusLogResponse>($"CostApplyOrderStatusLog/Get?id={first.Id}")).Remark);
        // Changing the status in an update is refused with D5001.
        await AppFixture.Refused(app.PostAsync("CostApplyOrderStatusLog/Set", new SetCostApplyOrderStatusLogRequest { Id = first.Id, CostOrderId = order, OrderStatus = OrderStatus.Approved }), ErrorCode.D5001);
    }

    [Fact]
    public async Task Setters_write_only_their_column_and_refuse_undefined_values()
    {
        var log = await Add(Random.Shared.NextInt64(1, long.MaxValue), OrderStatus.Applying);
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/SetBeforOrderStatus", new SetOrderStatusRequest { Id = log.Id, OrderStatus = OrderStatus.Pending }));
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/SetOrderStatus", new SetOrderStatusRequest { Id = log.Id, OrderStatus = OrderStatus.Approved }));
        Assert.True(await app.SetAsync("CostApplyOrderStatusLog/SetStatus", new SetStatusRequest { Id = log.Id, Status = BaseStatus.Disable }));

        var stored = await app.GetAsync<CostApplyOrderStatusLogResponse>($"CostApplyOrderStatusLog/Get?id={log.Id}");
        Assert.Equal((OrderStatus.Pending, OrderStatus.Approved, BaseStatus.Disable), (stored.BeforOrderStatus, stored.OrderStatus, stored.Status));
        // The setters leave Remark, OrderNo and CostOrderId as they were stored.
        Assert.Equal((log.Remark, log.OrderNo, log.CostOrderId), (stored.Remark, stored.OrderNo, stored.CostOrderId));

        // OrderStatus 9 and Status 0 are refused with D1505.
        await AppFixture.Refused(app.PostAsync("CostApplyOrderStatusLog/SetBeforOrderStatus", new { log.Id, OrderStatus = 9 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrderStatusLog/SetOrderStatus", new { log.Id, OrderStatus = 9 }), ErrorCode.D1505);
        await AppFixture.Refused(app.PostAsync("CostApplyOrderStatusLog/SetStatus", new { log.Id, Status = 0 }), ErrorCode.D1505);
    }

    [Fact]
    public async Task Delete_is_soft_and_an_unknown_id_is_refused()
    {
        var order = Random.Shared.NextInt64(1, long.MaxValue);
        var log = await Add(order, OrderStatus.Pending);
        Assert.True(await AppFixture.Ok(app.DeleteAsync($"CostApplyOrderStatusLog/Delete?id={log.Id}")));
        Assert.Empty(await Logs(order));
        Assert.True((await app.Get<SqlSugar.SqlSugarScope>().Queryable<DataEntity.CostApplyOrderStatusLog>().FirstAsync(x => x.Id == log.Id)).IsDeleted);
        // A second delete of the soft-deleted log is refused with D3016.
        await AppFixture.Refused(app.DeleteAsync($"CostApplyOrderStatusLog/Delete?id={log.Id}"), ErrorCode.D3016);
    }
}
