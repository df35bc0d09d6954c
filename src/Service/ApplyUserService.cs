/*
 * Serves reimbursement target records, each pairing a local ApplyUser row with a patient record
 * held by the patient client, which owns the name, identity card and contact fields. Reads fetch
 * local rows from the SqlSugar repository and then copy patient fields onto each response. Name,
 * card number or employment-status filters first ask the patient client for matching ids and limit
 * the local query to them. Writes go through AddAsync or UpdateAsync, which save the patient first
 * and only then insert or update the local row. Successful adds, updates, deletes and status
 * changes drop the cached simple list that GetSimplesAsync reads, so the next lookup reloads it
 * from the database.
 */
namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 报销对象信息服务类
/// </summary>
[Description("报销对象信息服务类")]
[DisplayName("报销对象信息服务类")]
[ApiDescriptionSettings("Reimbursement", Module = "reimb", Order = 600)]
public class ApplyUserService(
    IServiceProvider provider
        , IPatientClient client
        , ISqlSugarRepository<ApplyUser> repository) : IApplyUserService
{
    /// <summary>
    /// Resolved at call time to get the cache service and, in SyncAsync, the CAP publisher; neither
    /// is a constructor dependency.
    /// </summary>
    private readonly IServiceProvider _provider = provider;
    private readonly ISqlSugarRepository<ApplyUser> _repository = repository;
    private readonly IPatientClient _client = client;
    /// <summary>
    /// The single key under which GetSimplesFromCacheAsync stores the list of local rows and
    /// RemoveSimplesCache clears it.
    /// </summary>
    private const string SimpleListCacheKey = "Rendanix.Reimbursement.Service:ApplyUser:SimpleList";
    /// <summary>
    /// 获取报销对象信息分页列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "page")]
    [DisplayName("获取报销对象信息分页列表")]
    [HttpGet]
    public virtual async Task<IPagedList<ApplyUserItemResponse>> PageAsync([FromQuery] PageApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // Only IdCardNum, Name or EmploymentStatus turn on patient filtering. CardType alone is
        // ignored and is only sent along with them. A null request gives false here.
        var isQuery = request != null
            && (request.IdCardNum.HasVal() || (request.Name.HasVal()) || request.EmploymentStatus.HasValue);
        // When filtering, the patient client is asked first, and its result is both the filter set
        // and the source for the merge below, so no second call is made. Example: a Name search
        // that returns patients 5 and 9 limits the page to rows whose PatientId is 5 or 9.
        var patients = isQuery ? await _client.GetListAsync(new()
        {
            CardType = request.CardType,
            IdCardNum = request.IdCardNum,
            Name = request.Name,
            EmploymentStatus = request.EmploymentStatus,
        }, cancellationToken) : [];
        // If the filter matched no patients, the id set is empty, and with isQuery true the
        // Contains condition then excludes every row, giving an empty page.
        var patientIds = patients.HasVal() ? patients.Select(x => x.Id) : [];
        // RefAsync lets ToPageListAsync write the overall row count back after the await.
        RefAsync<int> total = 0;
        // ConcernLevel is filtered on the local table, not through the patient client. The
        // ordering is descending on Status and ModifyTime.
        var result = await _repository.AsQueryable()
            .WhereIF(isQuery, x => patientIds.Contains(x.PatientId))
            .WhereIF(request?.ConcernLevel != null, u => u.ConcernLevel == request.ConcernLevel)
            .OrderByDescending(x => new { x.Status, x.ModifyTime })
            .Select<ApplyUserItemResponse>()
            .ToPageListAsync(request.Page, request.Size, total, cancellationToken);
        // Without a patient filter, patients are fetched afterwards by the PatientIds on this page
        // only, in one call per page.
        if (!isQuery) patients = await _client.GetListAsync(new()
        {
            Ids = [.. result.Select(x => x.PatientId)]
        }, cancellationToken);
        if (patients.HasVal()) result.ForEach(item =>
        {
            // A linear lookup is made for each row. A row whose patient is not returned keeps its
            // local fields and gets no patient data.
            PatientItemResponse? patient = patients.FirstOrDefault(x => x.Id == item.PatientId);
            if (patient.HasVal())
            {
                item.Name = patient.Name;
                item.CardType = patient.CardType;
                item.IdCardNum = patient.IdCardNum;
                item.BirthDate = patient.BirthDate;
                item.Gender = patient.Gender;
                item.Email = patient.Email;
                item.Phone = patient.Phone;
                item.Address = patient.Address;
                item.CompanyName = patient.CompanyName;
                item.Rank = patient.Rank;
                item.EmploymentStatus = patient.EmploymentStatus;
                item.CultureLevel = patient.CultureLevel;
                item.PoliticalStatus = patient.PoliticalStatus;
                item.College = patient.College;
                item.EmergencyContact = patient.EmergencyContact;
                item.EmergencyPhone = patient.EmergencyPhone;
                item.EmergencyAddress = patient.EmergencyAddress;
                item.Introduction = patient.Introduction;
            }
        });

        // Total is the count of all matching rows, not only those on this page.
        return new PagedList<ApplyUserItemResponse>(result, total, request.Page, request.Size);
    }
    /// <summary>
    /// 获取报销对象信息列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    [DisplayName("获取报销对象信息列表")]
    public virtual async Task<IEnumerable<ApplyUserItemResponse>> GetListAsync([FromQuery] ListApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // Uses the same filtering and merge steps as PageAsync, but the whole matching set is
        // loaded with no paging, so the follow-up patient call carries the PatientId of every row.
        var isQuery = request != null
            && (request.IdCardNum.HasVal() || (request.Name.HasVal()) || request.EmploymentStatus.HasValue);
        var patients = isQuery ? await _client.GetListAsync(new()
        {
            CardType = request.CardType,
            IdCardNum = request.IdCardNum,
            Name = request.Name,
            EmploymentStatus = request.EmploymentStatus,
        }, cancellationToken) : [];
        var patientIds = patients.HasVal() ? patients.Select(x => x.Id) : [];

        var result = await _repository.AsQueryable()
            .WhereIF(isQuery, x => patientIds.Contains(x.PatientId))
            .WhereIF(request?.ConcernLevel != null, u => u.ConcernLevel == request.ConcernLevel)
            .OrderByDescending(x => new { x.Status, x.ModifyTime })
            .Select<ApplyUserItemResponse>()
            .ToListAsync(cancellationToken);

        if (!isQuery) patients = await _client.GetListAsync(new()
        {
            Ids = [.. result.Select(x => x.PatientId)]
        }, cancellationToken);
        // The patient fields copied here match the lists in PageAsync and GetAsync. A field added
        // to one copy is not picked up by the others.
        if (patients.HasVal()) result.ForEach(item =>
        {
            PatientItemResponse? patient = patients.FirstOrDefault(x => x.Id == item.PatientId);
            if (patient.HasVal())
            {
                item.Name = patient.Name;
                item.CardType = patient.CardType;
                item.IdCardNum = patient.IdCardNum;
                item.BirthDate = patient.BirthDate;
                item.Gender = patient.Gender;
                item.Email = patient.Email;
                item.Phone = patient.Phone;
                item.Address = patient.Address;
                item.CompanyName = patient.CompanyName;
                item.Rank = patient.Rank;
                item.EmploymentStatus = patient.EmploymentStatus;
                item.CultureLevel = patient.CultureLevel;
                item.PoliticalStatus = patient.PoliticalStatus;
                item.College = patient.College;
                item.EmergencyContact = patient.EmergencyContact;
                item.EmergencyPhone = patient.EmergencyPhone;
                item.EmergencyAddress = patient.EmergencyAddress;
                item.Introduction = patient.Introduction;
            }
        });
        return result;
    }

    /// <summary>
    /// 获取单条报销对象信息对象实例
    /// </summary>
    /// <param name="request">获取单条报销对象信息对象实例请求参数类</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get")]
    [DisplayName("获取单条报销对象信息对象实例")]
    [HttpGet]
    public virtual async Task<ApplyUserResponse?> GetAsync([FromQuery] KeyApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // At least one positive key is required. Id wins when both are given, and PatientId is
        // used only when Id is not positive.
        if (request == null || (request.Id <= 0 && request.PatientId <= 0)) throw Oops.Oh(ErrorCode.D4000);
        ApplyUserResponse? result = null;
        if (request.Id > 0)
        {
            // On the Id path, null is returned when no row exists. When the row exists but the
            // patient lookup returns nothing, the row is returned with only its local fields.
            result = await _repository.AsQueryable().Where(x => x.Id == request.Id).Select<ApplyUserResponse>().FirstAsync(cancellationToken);
            if (result.HasVal())
            {
                PatientResponse? patient = await _client.GetAsync(new()
                {
                    Id = result.PatientId
                }, cancellationToken);
                if (patient.HasVal())
                {
                    result.Name = patient.Name;
                    result.CardType = patient.CardType;
                    result.IdCardNum = patient.IdCardNum;
                    result.BirthDate = patient.BirthDate;
                    result.Gender = patient.Gender;
                    result.Email = patient.Email;
                    result.Phone = patient.Phone;
                    result.Address = patient.Address;
                    result.CompanyName = patient.CompanyName;
                    result.Rank = patient.Rank;
                    result.EmploymentStatus = patient.EmploymentStatus;
                    result.CultureLevel = patient.CultureLevel;
                    result.PoliticalStatus = patient.PoliticalStatus;
                    result.College = patient.College;
                    result.EmergencyContact = patient.EmergencyContact;
                    result.EmergencyPhone = patient.EmergencyPhone;
                    result.EmergencyAddress = patient.EmergencyAddress;
                    result.Introduction = patient.Introduction;
                }
            }
        }
        else if (request.PatientId > 0)
        {
            // The PatientId path starts from the patient client, so an unknown patient gives null
            // even if a local row with that PatientId exists.
            PatientResponse? patient = await _client.GetAsync(new()
            {
                Id = request.PatientId
            }, cancellationToken);
            if (patient.HasVal())
            {
                result = await _repository.AsQueryable().Where(x => x.PatientId == patient.Id).Select<ApplyUserResponse>().FirstAsync(cancellationToken);
                // A known patient with no local row still gets a response that carries PatientId
                // and the patient fields, while Id stays at its default. A caller can tell such a
                // patient from a stored target this way.
                result ??= new ApplyUserResponse { PatientId = patient.Id };

                result.Name = patient.Name;
                result.CardType = patient.CardType;
                result.IdCardNum = patient.IdCardNum;
                result.BirthDate = patient.BirthDate;
                result.Gender = patient.Gender;
                result.Email = patient.Email;
                result.Phone = patient.Phone;
                result.Address = patient.Address;
                result.CompanyName = patient.CompanyName;
                result.Rank = patient.Rank;
                result.EmploymentStatus = patient.EmploymentStatus;
                result.CultureLevel = patient.CultureLevel;
                result.PoliticalStatus = patient.PoliticalStatus;
                result.College = patient.College;
                result.EmergencyContact = patient.EmergencyContact;
                result.EmergencyPhone = patient.EmergencyPhone;
                result.EmergencyAddress = patient.EmergencyAddress;
                result.Introduction = patient.Introduction;
            }
        }
        return result;
    }

    /// <summary>
    /// 设置报销对象信息
    /// </summary>
    /// <param name="request">设置报销对象信息请求参数类</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set")]
    [DisplayName("设置报销对象信息")]
    [HttpPost]
    public virtual async Task<bool> SetAsync(SetApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // Runs the non-sync path of SetInternalAsync, which inserts or updates. Only the success
        // flag is returned; the row and patient ids are discarded.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        (bool success, long _, long _) = await SetInternalAsync(request, false, cancellationToken);
        return success;
    }
    /// <summary>
    /// 设置报销对象信息关注级别
    /// </summary>
    /// <param name="request">设置报销对象信息状态请求参数类</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "SetConcernLevel")]
    [DisplayName("设置报销对象信息关注级别")]
    [HttpPost]
    public virtual async Task<bool> SetConcernLevelAsync(SetConcernLevelRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        //对model的数据进行检查
        if (!Enum.IsDefined(request.ConcernLevel)) throw Oops.Oh(ErrorCode.D9000);
        // Starts as true, so an Id with no row returns true without writing anything.
        var result = true;
        // The row is looked up by Id only.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            // The loaded row is written back with its concern level replaced, and null-valued
            // columns are skipped by IgnoreColumns(true). The simple list cache is not touched
            // here.
            result = await _repository.AsUpdateable(item).ReSetValue(x =>
            {
                x.ConcernLevel = request.ConcernLevel;
            }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;//只修改关注级别
        }
        return result;
    }
    /// <summary>
    /// 设置报销对象信息状态
    /// </summary>
    /// <param name="request">设置报销对象信息状态请求参数类</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "SetStatus")]
    [DisplayName("设置报销对象信息启/禁用状态")]
    [HttpPost]
    public virtual async Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        //对model的数据进行检查
        if (!Enum.IsDefined(request.Status)) throw Oops.Oh(ErrorCode.D9000);
        // As in SetConcernLevelAsync, a missing row leaves this true.
        var result = true;
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            result = await _repository.AsUpdateable(item).ReSetValue(x =>
            {
                x.Status = request.Status;
            }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;//只修改状态
        }
        // The simple list cache is cleared on any true result, including the missing-row case.
        if (result) RemoveSimplesCache();
        return result;
    }
    /// <summary>
    /// 同步报销对象信息
    /// </summary>
    /// <param name="request">同步请求数据</param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步报销对象信息")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetApplyUserRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as a failure, so a request with neither a delete nor data ends as Fail and the
        // method returns false.
        var result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        // A delete needs a positive BusinessId, which the private DeleteAsync reads as a patient
        // id. With IsDeleted set but no BusinessId, a request that carries Data is handled as an
        // insert or update instead.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // The private DeleteAsync throws when no row has that patient id, so this path raises
            // an exception rather than producing a Fail result.
            result = await DeleteAsync(request.BusinessId, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (request.Data.HasVal())
        {
            if (request.BusinessId > 0)
            {
                // BusinessId is taken as the patient id for the record being written.
                request.Data.PatientId = request.BusinessId;
            }
            if (request.Data.IdCardNum.HasVal())
            {
                // The registry lookup by card type and number wins over the BusinessId above. If
                // it finds no patient, both keep what they had, so a patient id from BusinessId
                // stays.
                var patientId = await _client.GetIdAsync(new()
                {
                    CardType = request.Data.CardType,
                    IdCardNum = request.Data.IdCardNum
                }, cancellationToken);
                if (patientId > 0)
                {
                    request.BusinessId = request.Data.PatientId = patientId;
                }
            }
            // A row already stored with the same card type and number decides the target Id and
            // replaces any Id in the data, so a repeated sync of the same person updates instead
            // of inserting.
            if (request.Data.IdCardNum.HasVal() && await _repository.IsAnyAsync(x => x.CardType == request.Data.CardType && x.IdCardNum == request.Data.IdCardNum, cancellationToken))
            {
                request.Data.Id = await _repository.AsQueryable().Where(x => x.CardType == request.Data.CardType && x.IdCardNum == request.Data.IdCardNum).Select(x => x.Id).FirstAsync(cancellationToken);
            }
            // The Id must also exist in the table; otherwise the data is inserted as a new row.
            if (request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken))
            {
                (bool updateResult, long _, long resultId) = await UpdateAsync(request.Data, cancellationToken);
                if (updateResult)
                {
                    // After an update, as after an insert below, BusinessId is set to the patient
                    // id (the third tuple item), the id that a sync delete looks the row up by.
                    request.BusinessId = resultId;
                }
                result = updateResult ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                (bool addResult, long _, long resultId) = await AddAsync(request.Data, cancellationToken);
                if (addResult)
                {
                    request.BusinessId = resultId;
                }
                result = addResult ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }
        // Returns true only when the result succeeded and a result event id is set. A successful
        // sync with no event id returns false.
        if (result is { SyncStatus: SyncStatus.Success } && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // The result is published on the CAP event named by ResultEventId. If no publisher is
            // registered, the publish is skipped and true is still returned.
            await (_provider.GetService<DotNetCore.CAP.ICapPublisher>()?.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken) ?? Task.CompletedTask);
            return true;
        }
        return false;
    }
    /// <summary>
    /// The core of inserting or updating; it returns the tuple (success, local row Id, patient id).
    /// An existing row with the same card type and number supplies request.Id. With isSync true, it
    /// only resolves the patient, copying id and name from the client, and returns (true, Id,
    /// PatientId) without writing. Otherwise the patient id comes from GetIdAsync, and the request
    /// goes to UpdateAsync when Id names a stored row, or else to AddAsync.
    /// </summary>
    [NonAction]
    public virtual async Task<(bool, long, long)> SetInternalAsync(SetApplyUserRequest request, bool isSync = false, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        var result = (false, 0L, 0L);
        if (request.IdCardNum.HasVal() && await _repository.IsAnyAsync(x => x.CardType == request.CardType && x.IdCardNum == request.IdCardNum, cancellationToken))
        {
            request.Id = await _repository.AsQueryable()
                .Where(x => x.CardType == request.CardType && x.IdCardNum == request.IdCardNum)
                .Select(x => x.Id)
                .FirstAsync(cancellationToken);
        }
        if (isSync)
        {
            PatientResponse? response = await _client.GetAsync(new()
            {
                CardType = request.CardType,
                IdCardNum = request.IdCardNum
            }, cancellationToken);
            if (response.HasVal())
            {
                request.PatientId = response.Id;
                request.Name = response.Name;
            }
        }
        else
        {
            // Overwrites any PatientId sent by the caller. A non-positive result makes AddAsync or
            // UpdateAsync generate a new patient id.
            request.PatientId = await _client.GetIdAsync(new()
            {
                CardType = request.CardType,
                IdCardNum = request.IdCardNum
            }, cancellationToken);
        }
        if (isSync) return (true, request.Id, request.PatientId);
        if (request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
        {
            result = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            result = await AddAsync(request, cancellationToken);
        }
        return result;
    }
    /// <summary>
    /// Writes the patient record first, then inserts the local row that points at it. The local
    /// insert is skipped when the patient write fails. Returns (success, row Id, patient id), with
    /// zeros for both ids on failure.
    /// </summary>
    private async Task<(bool, long, long)> AddAsync(SetApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        var item = request.Adapt<ApplyUser>();
        // A positive PatientId is reused as the patient id; otherwise a new one is drawn from
        // YitIdHelper. Once the patient write succeeds, item.PatientId is set from this same
        // value. Example: with PatientId 0, a generated id N is sent to the client, and the
        // inserted row then carries PatientId N.
        SetPatientRequest setPatientRequest = new()
        {
            Id = request.PatientId > 0 ? request.PatientId : YitIdHelper.NextId(),
            Name = request.Name,
            BirthDate = request.BirthDate,
            Gender = request.Gender,
            CardType = request.CardType,
            IdCardNum = request.IdCardNum,
            Email = request.Email,
            Phone = request.Phone,
            Address = request.Address,
            CompanyName = request.CompanyName,
            Rank = request.Rank,
            EmploymentStatus = request.EmploymentStatus,
            CultureLevel = request.CultureLevel,
            PoliticalStatus = request.PoliticalStatus,
            College = request.College,
            EmergencyContact = request.EmergencyContact,
            EmergencyPhone = request.EmergencyPhone,
            EmergencyAddress = request.EmergencyAddress,
            Introduction = request.Introduction,
            Remark = request.Remark,
        };
        var result = await _client.SetAsync(setPatientRequest, cancellationToken);
        if (result && item.HasVal())
        {
            item.PatientId = setPatientRequest.Id;
            // Success requires the insert to succeed and to have assigned a positive Id.
            result = await _repository.InsertAsync(item, cancellationToken) && item.Id > 0;
        }
        // The cache is cleared only after both writes succeed.
        if (result) RemoveSimplesCache();
        return (result, result ? item.Id : 0, result ? item.PatientId : 0);
    }
    /// <summary>
    /// Follows the same steps as AddAsync, but updates the local row by the Id mapped from the
    /// request. IgnoreColumns(true) leaves unchanged the columns whose request value is null.
    /// Success needs at least one affected row.
    /// </summary>
    private async Task<(bool, long, long)> UpdateAsync(SetApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        var item = request.Adapt<ApplyUser>();
        // If PatientId is not positive, a new patient id is generated here too, and the updated
        // row is pointed at it.
        SetPatientRequest setPatientRequest = new()
        {
            Id = request.PatientId > 0 ? request.PatientId : YitIdHelper.NextId(),
            Name = request.Name,
            BirthDate = request.BirthDate,
            Gender = request.Gender,
            CardType = request.CardType,
            IdCardNum = request.IdCardNum,
            Email = request.Email,
            Phone = request.Phone,
            Address = request.Address,
            CompanyName = request.CompanyName,
            Rank = request.Rank,
            EmploymentStatus = request.EmploymentStatus,
            CultureLevel = request.CultureLevel,
            PoliticalStatus = request.PoliticalStatus,
            College = request.College,
            EmergencyContact = request.EmergencyContact,
            EmergencyPhone = request.EmergencyPhone,
            EmergencyAddress = request.EmergencyAddress,
            Introduction = request.Introduction,
            Remark = request.Remark,
        };
        var result = await _client.SetAsync(setPatientRequest, cancellationToken);
        if (result && item.HasVal())
        {
            item.PatientId = setPatientRequest.Id;
            result = await _repository.AsUpdateable(item).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }
        if (result) RemoveSimplesCache();
        return (result, result ? item.Id : 0, result ? item.PatientId : 0);
    }
    /// <summary>
    /// 删除报销对象信息
    /// </summary>
    /// <param name="request">删除报销对象信息请求参数类</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [DisplayName("删除报销对象信息")]
    [HttpDelete]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        // The row is looked up by Id only; PatientId on the request is not used, and a missing row
        // throws D1002.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (!item.HasVal())
        {
            throw Oops.Oh(ErrorCode.D1002);
        }
        // The patient id is taken from the loaded row for the patient client delete that follows.
        var patientId = item.PatientId;
        // The local row is handled first, and the patient is deleted only when the repository
        // reports an affected row. If the patient delete then fails, false is returned after the
        // local step has already run, and the cache is cleared only when both steps succeed.
        var result = await _repository.FakeDeleteUserAsync(item, cancellationToken) > 0;
        if (result) result = await _client.DeleteAsync(new()
        {
            Id = patientId
        }, cancellationToken);
        if (result) RemoveSimplesCache();
        return result;
    }
    /// <summary>
    /// 删除报销对象信息
    /// </summary>
    /// <param name="patientId">病人Id</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [DisplayName("删除报销对象信息")]
    [UnitOfWork]
    [HttpDelete]
    private async Task<bool> DeleteAsync(long patientId, CancellationToken cancellationToken = default)
    {
        // Keyed by patient id for SyncAsync. It uses the same order as the public DeleteAsync: the
        // local row first, then the patient, then the cache.
        if (patientId <= 0) throw Oops.Oh(ErrorCode.D4000);
        // Takes the first row with this PatientId.
        var item = await _repository.AsQueryable().FirstAsync(x => x.PatientId == patientId, cancellationToken);
        if (!item.HasVal())
        {
            throw Oops.Oh(ErrorCode.D1002);
        }
        var result = await _repository.FakeDeleteUserAsync(item, cancellationToken) > 0;
        if (result) result = await _client.DeleteAsync(new()
        {
            Id = patientId
        }, cancellationToken);
        if (result) RemoveSimplesCache();
        return result;
    }
    /// <summary>
    /// 获取病人基础信息
    /// </summary>
    /// <param name="keyword">关键字(可查询姓名/身份证号/手机号)</param>
    /// <param name="count">查询条数</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Simples")]
    [DisplayName("获取病人基础信息")]
    [HttpGet]
    public virtual async Task<IEnumerable<SimpleApplyUserResponse>?> GetSimplesAsync([FromQuery] string keyword = "", [FromQuery] int count = 0, CancellationToken cancellationToken = default)
    {
        // The search by keyword and count is done by the patient client. The local table only
        // marks which results are reimbursement targets.
        var patients = await _client.GetSimplesAsync(keyword, count, cancellationToken);
        IList<SimpleApplyUserResponse>? result = null;
        // When the client returns nothing, the method returns null rather than an empty list.
        if (patients.HasVal())
        {
            var users = await GetSimplesFromCacheAsync(cancellationToken: cancellationToken);
            SimplePersonnel? user = null;
            result = [];
            foreach (SimplePersonnel patient in patients)
            {
                // Matches the cached list on card type and number, not on patient id, scanning it
                // once per patient. A match gives ApplyUserId as the row Id and IsReimbTarget
                // true; no match gives 0 and false.
                user = users.FirstOrDefault(x => x.CardType == patient.CardType && x.IdCardNum == patient.IdCardNum);
                result.Add(new()
                {
                    Id = patient.Id,
                    Name = patient.Name,
                    CardType = patient.CardType,
                    IdCardNum = patient.IdCardNum,
                    ApplyUserId = user.HasVal() ? user.Id : 0,
                    IsReimbTarget = user.HasVal() && user.Id > 0,
                });
            }
        }
        return result;
    }

    /// <summary>
    /// 获取报销对象基础信息
    /// </summary>
    /// <param name="isDirectlyFromDatabase"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<IEnumerable<SimplePersonnel>> GetSimplesFromCacheAsync(bool isDirectlyFromDatabase = false, CancellationToken cancellationToken = default)
    {
        // Reads through the cache: the whole local table, projected to SimplePersonnel and sorted
        // by IdCardNum, is stored under one key.
        ICacheService cache = _provider.GetService<ICacheService>();
        // With isDirectlyFromDatabase set, the key is dropped first so the list is reloaded.
        if (isDirectlyFromDatabase && cache.ExistKey(SimpleListCacheKey)) cache.Remove(SimpleListCacheKey);
        var items = cache.Get<IEnumerable<SimplePersonnel>>(SimpleListCacheKey);
        if (items.HasVal()) return items;
        // A key that exists but holds no items is returned as it is, so an empty table stays
        // cached until RemoveSimplesCache runs.
        if (cache.ExistKey(SimpleListCacheKey)) return items;
        items = await _repository.AsQueryable().OrderBy(x => x.IdCardNum).Select<SimplePersonnel>().ToListAsync(cancellationToken);
        // If storing fails, whatever the cache then holds under the key is returned instead of the
        // loaded list.
        if (cache.Set(SimpleListCacheKey, items)) return items;
        return cache.Get<IEnumerable<SimplePersonnel>>(SimpleListCacheKey);
    }
    /// <summary>
    /// Called after each successful write, so the next GetSimplesAsync call reloads the list from
    /// the database.
    /// </summary>
    private void RemoveSimplesCache(CancellationToken cancellationToken = default)
    {
        ICacheService cache = _provider.GetService<ICacheService>();
        if (cache.ExistKey(SimpleListCacheKey)) cache.Remove(SimpleListCacheKey);
    }
}
