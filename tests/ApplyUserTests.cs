/*
 * Integration tests for the ApplyUser endpoints, whose rows are tied to patients in the registry
 * reached through IPatientClient. Add fills in a unique Name and IdCardNum when the request leaves
 * them null, posts to ApplyUser/Set and reads the row back by IdCardNum. The tests check that page
 * and list merge in registry details, that Get and Simples also cover registry patients without a
 * row, and how Set, the setters and Delete act on row and registry.
 */
using Rendanix.Patient;

namespace Rendanix.Reimbursement.Tests;

[Collection("app")]
public class ApplyUserTests(AppFixture app)
{
    private static string Unique() => Guid.NewGuid().ToString("N")[..12];

    private async Task<ApplyUserItemResponse> Add(SetApplyUserRequest request)
    {
        // ??= only fills what the caller left null, so a test can fix the card number to reach an
        // existing row.
        request.Name ??= Unique();
        request.IdCardNum ??= Unique();
        Assert.True(await app.SetAsync("ApplyUser/Set", request));
        return (await app.GetAsync<List<ApplyUserItemResponse>>($"ApplyUser/GetList?idCardNum={request.IdCardNum}")).Single();
    }

    [Fact]
    public async Task Page_and_list_fill_in_registry_details_and_a_search_keeps_only_the_registry_matches()
    {
        // A random EmploymentStatus makes the employmentStatus search match only user a.
        var employment = Random.Shared.Next();
        var a = await Add(new() { Phone = "13800000001", EmploymentStatus = employment, ConcernLevel = ConcernLevel.KeyObject });
        var b = await Add(new() { Phone = "13800000002" });

        // A size of 100000 fetches every row on one page, so Total must equal the item count.
        var all = await app.GetAsync<PageOf<ApplyUserItemResponse>>("ApplyUser/page?page=1&size=100000");
        Assert.Equal("13800000001", all.Items.Single(x => x.Id == a.Id).Phone);
        Assert.Equal(all.Total, all.Items.Count);
        Assert.Equal(b.Name, (await app.GetAsync<List<ApplyUserItemResponse>>("ApplyUser/GetList")).Single(x => x.Id == b.Id).Name);

        // Each search must find a alone, with its Phone filled in. concernLevel=2 matches a, which
        // was stored with KeyObject, while concernLevel=1 below finds nothing.
        foreach (var search in new[] { $"idCardNum={a.IdCardNum}", $"name={a.Name}", $"employmentStatus={employment}", $"name={a.Name}&concernLevel=2" })
        {
            var page = await app.GetAsync<PageOf<ApplyUserItemResponse>>($"ApplyUser/page?{search}");
            Assert.Equal((1, a.Id, "13800000001"), (page.Total, page.Items.Single().Id, page.Items.Single().Phone));
            Assert.Equal(a.Id, (await app.GetAsync<List<ApplyUserItemResponse>>($"ApplyUser/GetList?{search}")).Single().Id);
        }
        Assert.Equal(0, (await app.GetAsync<PageOf<ApplyUserItemResponse>>($"ApplyUser/page?name={a.Name}&concernLevel=1")).Total);
        Assert.Empty(await app.GetAsync<List<ApplyUserItemResponse>>($"ApplyUser/GetList?name={a.Name}x"));
    }

    [Fact]
    public async Task Get_reads_by_id_or_patient_id_also_for_a_registry_patient_without_a_row_and_needs_a_key()
    {
        var user = await Add(new() { Email = "a@b.c" });
        var byId = await app.GetAsync<ApplyUserResponse>($"ApplyUser/Get?id={user.Id}");
        Assert.Equal((user.PatientId, "a@b.c"), (byId.PatientId, byId.Email));
        Assert.Equal(user.Id, (await app.GetAsync<ApplyUserResponse>($"ApplyUser/Get?patientId={user.PatientId}")).Id);

        // This patient exists only in the registry. Get by its patientId still answers, with Id 0
        // for the missing row and the registry's name.
        var patientId = Random.Shared.NextInt64(1, long.MaxValue);
        Assert.True(await app.Get<IPatientClient>().SetAsync(new SetPatientRequest { Id = patientId, Name = "registry only", IdCardNum = Unique() }));
        var registryOnly = await app.GetAsync<ApplyUserResponse>($"ApplyUser/Get?patientId={patientId}");
        Assert.Equal((0L, patientId, "registry only"), (registryOnly.Id, registryOnly.PatientId, registryOnly.Name));

        // With neither id nor patientId, the request is refused with D4000.
        await AppFixture.Refused(app.Http.GetAsync("api/reimb/ApplyUser/Get"), ErrorCode.D4000);
    }

    [Fact]
    public async Task Set_adds_to_the_registry_and_a_second_set_with_the_same_card_updates_that_row()
    {
        var user = await Add(new() { CardType = CardType.护照, OpeningBank = "bank" });
        var patient = await app.Get<IPatientClient>().GetAsync(new KeyPatientRequest { CardType = CardType.护照, IdCardNum = user.IdCardNum });
        Assert.Equal((user.PatientId, user.Name), (patient!.Id, patient.Name));

        // The same CardType and IdCardNum update the existing row: Id and PatientId stay, Name and
        // BankCardNo change, and OpeningBank, left null here, keeps "bank".
        var again = await Add(new() { CardType = CardType.护照, IdCardNum = user.IdCardNum, Name = "renamed", BankCardNo = "6222" });
        Assert.Equal((user.Id, user.PatientId, "renamed", "6222"), (again.Id, again.PatientId, again.Name, again.BankCardNo));
        Assert.Equal("bank", again.OpeningBank);
    }

    [Fact]
    public async Task SetConcernLevel_and_SetStatus_write_only_their_column_and_refuse_undefined_values()
    {
        var user = await Add(new() { BankCardNo = "6222" });
        Assert.True(await app.SetAsync("ApplyUser/SetConcernLevel", new SetConcernLevelRequest { Id = user.Id, ConcernLevel = ConcernLevel.KeyObject }));
        Assert.True(await app.SetAsync("ApplyUser/SetStatus", new SetStatusRequest { Id = user.Id, Status = BaseStatus.Disable }));
        var stored = await app.GetAsync<ApplyUserResponse>($"ApplyUser/Get?id={user.Id}");
        Assert.Equal((ConcernLevel.KeyObject, BaseStatus.Disable, "6222", user.PatientId), (stored.ConcernLevel, stored.Status, stored.BankCardNo, stored.PatientId));

        // The undefined value 5 for concern level and for status is refused with D9000.
        await AppFixture.Refused(app.PostAsync("ApplyUser/SetConcernLevel", new { user.Id, ConcernLevel = 5 }), ErrorCode.D9000);
        await AppFixture.Refused(app.PostAsync("ApplyUser/SetStatus", new { user.Id, Status = 5 }), ErrorCode.D9000);
    }

    [Fact]
    public async Task Delete_soft_deletes_the_row_and_removes_the_registry_patient_and_an_unknown_id_is_refused()
    {
        var user = await Add(new());
        Assert.True(await AppFixture.Ok(app.DeleteAsync($"ApplyUser/Delete?id={user.Id}")));
        Assert.Empty(await app.GetAsync<List<ApplyUserItemResponse>>($"ApplyUser/GetList?idCardNum={user.IdCardNum}"));
        Assert.True((await app.Get<SqlSugar.SqlSugarScope>().Queryable<DataEntity.ApplyUser>().FirstAsync(x => x.Id == user.Id)).IsDeleted);
        // Delete also removes the registry patient, so looking it up by PatientId returns null.
        Assert.Null(await app.Get<IPatientClient>().GetAsync(new KeyPatientRequest { Id = user.PatientId }));
        await AppFixture.Refused(app.DeleteAsync($"ApplyUser/Delete?id={user.Id}"), ErrorCode.D1002);
    }

    [Fact]
    public async Task Simples_marks_the_registry_matches_that_have_a_row()
    {
        var keyword = Unique();
        var user = await Add(new() { Name = keyword + "1" });
        // This registry-only patient's name shares the keyword, so Simples returns both matches.
        Assert.True(await app.Get<IPatientClient>().SetAsync(new SetPatientRequest { Id = Random.Shared.NextInt64(1, long.MaxValue), Name = keyword + "2", IdCardNum = Unique() }));

        var simples = await app.GetAsync<List<SimpleApplyUserResponse>>($"ApplyUser/Simples?keyword={keyword}");
        var local = simples.Single(x => x.Name == keyword + "1");
        var other = simples.Single(x => x.Name == keyword + "2");
        // Only the match that has a row carries its ApplyUserId and IsReimbTarget true; the other
        // has 0 and false.
        Assert.Equal((user.Id, true), (local.ApplyUserId, local.IsReimbTarget));
        Assert.Equal((0L, false), (other.ApplyUserId, other.IsReimbTarget));
        // count=1 caps the result at one entry.
        Assert.Single(await app.GetAsync<List<SimpleApplyUserResponse>>($"ApplyUser/Simples?keyword={keyword}&count=1"));
    }
}
