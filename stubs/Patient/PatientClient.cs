// Stand-in for the patient registry, another service that can't be had here: its client interface, the
// types its calls take and give, and a small in-process registry (one for the whole program) that does
// the registry's work for this program. Written from its callers in ApplyUserService.
using System.Collections.Concurrent;
using Mapster;
using Rendanix.Model;

namespace Rendanix.Patient;

/// <summary>
/// 病人库客户端
/// </summary>
public interface IPatientClient
{
    /// <summary>
    /// 按给出的条件（Ids、证件类型与号码、姓名、在职状态）查询病人
    /// </summary>
    Task<IEnumerable<PatientItemResponse>> GetListAsync(ListPatientRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// 按 Id，否则按证件类型与号码取一个病人
    /// </summary>
    Task<PatientResponse?> GetAsync(KeyPatientRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// 同 GetAsync，只取病人Id，没有时为 0
    /// </summary>
    Task<long> GetIdAsync(KeyPatientRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// 按 Id 保存或替换病人
    /// </summary>
    Task<bool> SetAsync(SetPatientRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// 按 Id 删除病人，删除了一个时为 true
    /// </summary>
    Task<bool> DeleteAsync(KeyPatientRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// 姓名、证件号码或手机号码包含关键字的病人，count 大于 0 时最多 count 个
    /// </summary>
    Task<IEnumerable<SimplePersonnel>?> GetSimplesAsync(string keyword, int count, CancellationToken cancellationToken = default);
}

public class PatientItemResponse
{
    public long Id { get; set; }
    public string? Name { get; set; }
    public CardType CardType { get; set; }
    public string? IdCardNum { get; set; }
    public DateTime? BirthDate { get; set; }
    public Gender Gender { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? CompanyName { get; set; }
    public string? Rank { get; set; }
    public int? EmploymentStatus { get; set; }
    public string? CultureLevel { get; set; }
    public string? PoliticalStatus { get; set; }
    public string? College { get; set; }
    public string? EmergencyContact { get; set; }
    public string? EmergencyPhone { get; set; }
    public string? EmergencyAddress { get; set; }
    public string? Introduction { get; set; }
}

public class PatientResponse : PatientItemResponse
{
    public string? Remark { get; set; }
}

public class SetPatientRequest : PatientResponse;

public class KeyPatientRequest
{
    public long Id { get; set; }
    public CardType CardType { get; set; }
    public string? IdCardNum { get; set; }
}

public class ListPatientRequest
{
    public List<long>? Ids { get; set; }
    public CardType? CardType { get; set; }
    public string? IdCardNum { get; set; }
    public string? Name { get; set; }
    public int? EmploymentStatus { get; set; }
}

public class SimplePersonnel
{
    public long Id { get; set; }
    public string? Name { get; set; }
    public CardType CardType { get; set; }
    public string? IdCardNum { get; set; }
}

/// <summary>
/// 进程内病人库
/// </summary>
public class InProcessPatientClient : IPatientClient
{
    private readonly ConcurrentDictionary<long, PatientResponse> _patients = new();

    public Task<IEnumerable<PatientItemResponse>> GetListAsync(ListPatientRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult<IEnumerable<PatientItemResponse>>(All()
            .Where(x => request.Ids == null || request.Ids.Contains(x.Id))
            .Where(x => string.IsNullOrEmpty(request.IdCardNum) || (x.IdCardNum == request.IdCardNum && (request.CardType == null || x.CardType == request.CardType)))
            .Where(x => string.IsNullOrEmpty(request.Name) || x.Name == request.Name)
            .Where(x => request.EmploymentStatus == null || x.EmploymentStatus == request.EmploymentStatus)
            .Select(x => x.Adapt<PatientItemResponse>()).ToList());

    public Task<PatientResponse?> GetAsync(KeyPatientRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(Find(request)?.Adapt<PatientResponse>());

    public Task<long> GetIdAsync(KeyPatientRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(Find(request)?.Id ?? 0);

    public Task<bool> SetAsync(SetPatientRequest request, CancellationToken cancellationToken = default)
    {
        if (request.Id <= 0) return Task.FromResult(false);
        _patients[request.Id] = request.Adapt<PatientResponse>();
        return Task.FromResult(true);
    }

    public Task<bool> DeleteAsync(KeyPatientRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(_patients.TryRemove(request.Id, out _));

    public Task<IEnumerable<SimplePersonnel>?> GetSimplesAsync(string keyword, int count, CancellationToken cancellationToken = default)
    {
        keyword ??= "";
        var matches = All().Where(x => (x.Name ?? "").Contains(keyword) || (x.IdCardNum ?? "").Contains(keyword) || (x.Phone ?? "").Contains(keyword));
        if (count > 0) matches = matches.Take(count);
        return Task.FromResult<IEnumerable<SimplePersonnel>?>(matches.Select(x => x.Adapt<SimplePersonnel>()).ToList());
    }

    private IEnumerable<PatientResponse> All() => _patients.Values.OrderBy(x => x.Id);

    private PatientResponse? Find(KeyPatientRequest request) => request.Id > 0
        ? _patients.GetValueOrDefault(request.Id)
        : string.IsNullOrEmpty(request.IdCardNum) ? null
        : All().FirstOrDefault(x => x.CardType == request.CardType && x.IdCardNum == request.IdCardNum);
}
