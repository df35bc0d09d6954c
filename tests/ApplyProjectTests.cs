/*
 * Integration tests for the ApplyProject endpoints, run through the shared AppFixture. Each test
 * makes its own rows under unique names or codings, so exact filters isolate them from rows that
 * other tests leave behind. Add posts to ApplyProject/Set and reads the row back by name. The
 * tests then check paging, upserts, status changes, soft deletion and the Simples list against
 * that row.
 */
namespace Rendanix.Reimbursement.Tests;

[Collection("app")]
public class ApplyProjectTests(AppFixture app)
{
    /// <summary>
    /// Takes the first 12 of the 32 hex digits of a new Guid in "N" format, so each call gives a
    /// fresh value.
    /// </summary>
    private static string Unique() => Guid.NewGuid().ToString("N")[..12];

    private async Task<ApplyProjectItemResponse> Add(string name, string coding = "", decimal ratio = 0)
    {
        Assert.True(await app.SetAsync("ApplyProject/Set", new { ItemName = name, ItemCoding = coding, Ratio = ratio }));
        // Single requires exactly one row with this name, so callers must pass a fresh Unique
        // name.
        return (await app.GetAsync<List<ApplyProjectItemResponse>>($"ApplyProject/GetList?itemName={name}")).Single();
    }

    [Fact]
    public async Task Page_filters_exactly_newest_first_with_total_and_get_reads_one()
    {
        // The third row's coding has an extra "x" appended. A total of 2 then shows that the
        // itemCoding filter matches exactly, not by prefix.
        var coding = Unique();
        var first = await Add(Unique(), coding);
        var second = await Add(Unique(), coding);
        await Add(Unique(), coding + "x");

        // With size 1, page 1 holds only the newer row, second, and page 2 holds the older one,
        // first.
        var page = await app.GetAsync<PageOf<ApplyProjectItemResponse>>($"ApplyProject/page?itemCoding={coding}&page=1&size=1");
        Assert.Equal(2, page.Total);
        Assert.Equal(second.Id, page.Items.Single().Id);
        Assert.Equal(first.Id, (await app.GetAsync<PageOf<ApplyProjectItemResponse>>($"ApplyProject/page?itemCoding={coding}&page=2&size=1")).Items.Single().Id);
        var byName = await app.GetAsync<PageOf<ApplyProjectItemResponse>>($"ApplyProject/page?itemName={first.ItemName}");
        Assert.Equal(first.Id, byName.Items.Single().Id);
        Assert.Equal(2, (await app.GetAsync<List<ApplyProjectItemResponse>>($"ApplyProject/GetList?itemCoding={coding}")).Count);
        Assert.Equal(first.ItemName, (await app.GetAsync<ApplyProjectResponse>($"ApplyProject/Get?id={first.Id}")).ItemName);
    }

    [Fact]
    public async Task Set_adds_updates_by_id_and_by_existing_item_name()
    {
        var added = await Add(Unique(), ratio: 0.1m);
        Assert.True(await app.SetAsync("ApplyProject/Set", new { added.Id, added.ItemName, Ratio = 0.2m }));
        Assert.Equal(0.2m, (await app.GetAsync<ApplyProjectResponse>($"ApplyProject/Get?id={added.Id}")).Ratio);

        // Without an Id, an ItemName that already exists updates that row: the list still holds
        // one row, with the same Id and Ratio now 0.3.
        Assert.True(await app.SetAsync("ApplyProject/Set", new { added.ItemName, Ratio = 0.3m }));
        var rows = await app.GetAsync<List<ApplyProjectItemResponse>>($"ApplyProject/GetList?itemName={added.ItemName}");
        Assert.Equal(added.Id, rows.Single().Id);
        Assert.Equal(0.3m, rows.Single().Ratio);
    }

    [Fact]
    public async Task SetStatus_enabling_stamps_active_time_and_undefined_status_is_refused()
    {
        var added = await Add(Unique());
        Assert.True(await app.SetAsync("ApplyProject/SetStatus", new SetStatusRequest { Id = added.Id, Status = BaseStatus.Disable }));
        var disabled = await app.GetAsync<ApplyProjectResponse>($"ApplyProject/Get?id={added.Id}");
        Assert.Equal(BaseStatus.Disable, disabled.Status);
        // Disabling keeps the ActiveTime stamped at creation, while enabling below stamps a later
        // one.
        Assert.Equal(added.ActiveTime, disabled.ActiveTime);

        Assert.True(await app.SetAsync("ApplyProject/SetStatus", new SetStatusRequest { Id = added.Id, Status = BaseStatus.Enable }));
        Assert.True((await app.GetAsync<ApplyProjectResponse>($"ApplyProject/Get?id={added.Id}")).ActiveTime > added.ActiveTime);

        // An anonymous object lets the undefined status 7 reach the server, which refuses it with
        // ErrorCode.Custom.
        await AppFixture.Refused(app.PostAsync("ApplyProject/SetStatus", new { added.Id, Status = 7 }), ErrorCode.Custom);
    }

    [Fact]
    public async Task Delete_is_soft_and_an_unknown_id_is_refused()
    {
        var added = await Add(Unique());
        Assert.True(await AppFixture.Ok(app.DeleteAsync($"ApplyProject/Delete?id={added.Id}")));

        Assert.Empty((await app.GetAsync<PageOf<ApplyProjectItemResponse>>($"ApplyProject/page?itemName={added.ItemName}")).Items);
        Assert.Empty(await app.GetAsync<List<ApplyProjectItemResponse>>($"ApplyProject/GetList?itemName={added.ItemName}"));
        Assert.DoesNotContain(await app.GetAsync<List<SimpleApplyProjectResponse>>("ApplyProject/Simples"), x => x.Id == added.Id);
        // The row is hidden from the page, the list and Simples, yet the direct SqlSugarScope
        // query still finds it with IsDeleted set.
        Assert.True((await app.Get<SqlSugar.SqlSugarScope>().Queryable<DataEntity.ApplyProject>().FirstAsync(x => x.Id == added.Id)).IsDeleted);
        // The soft-deleted row no longer counts as a record, so a second delete is refused.
        await AppFixture.Refused(app.DeleteAsync($"ApplyProject/Delete?id={added.Id}"), ErrorCode.RecordNotFound);
    }

    [Fact]
    public async Task Simples_is_refreshed_after_add_update_status_change_and_delete()
    {
        async Task<SimpleApplyProjectResponse?> Simple(long id) =>
            (await app.GetAsync<List<SimpleApplyProjectResponse>>("ApplyProject/Simples")).SingleOrDefault(x => x.Id == id);

        // Reads Simples once before any change and discards the result, so each later assert
        // checks that a change shows up in a list that was already read.
        await Simple(0);
        var added = await Add(Unique());
        Assert.NotNull(await Simple(added.Id));
        Assert.True(await app.SetAsync("ApplyProject/Set", new { added.Id, added.ItemName, ItemCoding = "C9" }));
        Assert.Equal("C9", (await Simple(added.Id))!.ItemCoding);
        Assert.True(await app.SetAsync("ApplyProject/SetStatus", new SetStatusRequest { Id = added.Id, Status = BaseStatus.Disable }));
        Assert.Equal(BaseStatus.Disable, (await Simple(added.Id))!.Status);
        await app.DeleteAsync($"ApplyProject/Delete?id={added.Id}");
        Assert.Null(await Simple(added.Id));
    }
}
