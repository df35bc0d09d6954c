/*
 * Maintains reimbursement orders: a whole-record set, single-column setters, a status change that
 * also writes a log entry through ICostApplyOrderStatusLogService, a recalculation of the order's
 * twice apply cost from its detail rows, a message-driven sync, and a delete. SetAsync and
 * SyncAsync look up an existing order by tenant, patient and business number through
 * FindIdByKeyAsync before choosing between UpdateAsync and AddAsync. As a result, when a business
 * number is given, repeated submissions for it update one row instead of adding another. The
 * column setters share SetColumnsAsync, which loads the row, changes it with a delegate and writes
 * back only the non-null columns. After a successful sync, a CAP publisher taken from the service
 * provider sends the result under the caller's event name.
 */
namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单信息服务类
/// </summary>
[Description("费用报销订单信息服务类"), DisplayName("费用报销订单信息服务类"), ApiDescriptionSettings(nameof(Reimbursement), Module = "reimb", Order = 620)]
public class CostApplyOrderService : ICostApplyOrderService
{
    /// <summary>
    /// Resolved per call for the CAP publisher.
    /// </summary>
    private readonly IServiceProvider _provider;

    /// <summary>
    /// Order rows, which are the target of every write in this class.
    /// </summary>
    private readonly ISqlSugarRepository<CostApplyOrder> _repository;

    /// <summary>
    /// Detail rows, which are only read here to sum their twice costs in
    /// RefreshTwiceApplyCostAsync.
    /// </summary>
    private readonly ISqlSugarRepository<CostApplyOrderDetail> _detailRepository;

    /// <summary>
    /// Receives one log entry for each successful status change made by SetOrderStatusAsync.
    /// </summary>
    private readonly ICostApplyOrderStatusLogService _statusLogService;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    /// <param name="detailRepository"></param>
    /// <param name="statusLogService"></param>
    public CostApplyOrderService(IServiceProvider provider,
        ISqlSugarRepository<CostApplyOrder> repository,
        ISqlSugarRepository<CostApplyOrderDetail> detailRepository,
        ICostApplyOrderStatusLogService statusLogService)
    {
        _provider = provider;
        _repository = repository;
        _detailRepository = detailRepository;
        _statusLogService = statusLogService;
    }

    /// <summary>
    /// 设置费用报销订单信息
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单信息"), ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    public virtual async Task<bool> SetAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // With no id, a request whose tenant, patient and business number match a row becomes an
        // update of that row.
        if (request.Id == 0) request.Id = await FindIdByKeyAsync(request, cancellationToken);
        // An Id with no stored row is added as a new record.
        if (request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
            return await UpdateAsync(request, cancellationToken);
        // Only the success flag is returned, so the new order's Id is not passed back to the
        // caller.
        return (await AddAsync(request, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单信息性别
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单信息性别"), ApiDescriptionSettings(Name = "SetGender")]
    [HttpPost]
    public virtual async Task<bool> SetGenderAsync(SetGenderRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Undefined numeric values are turned away before the row is read.
        if (!Enum.IsDefined(request.Gender)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.Gender = request.Gender, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单信息费用来源
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单信息费用来源"), ApiDescriptionSettings(Name = "SetCostsRootIn")]
    [HttpPost]
    public virtual async Task<bool> SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(request.CostsRootIn)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.CostsRootIn = request.CostsRootIn, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单信息报销单流程状态，并记录状态更改日志
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单信息报销单流程状态"), ApiDescriptionSettings(Name = "SetOrderStatus")]
    [HttpPost]
    public virtual async Task<bool> SetOrderStatusAsync(ChangeOrderStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(request.OrderStatus)) throw Oops.Oh(ErrorCode.D1505);
        // This stays null only when no row was found. In that case the setter never runs and the
        // log step below is skipped.
        OrderStatus? beforOrderStatus = null;
        // The setter runs on the stored row, so it reads the status before the change.
        var (result, item) = await SetColumnsAsync(request.Id, x =>
        {
            beforOrderStatus = x.OrderStatus;
            x.OrderStatus = request.OrderStatus;
        }, cancellationToken);
        // The change is logged only when the order was written.
        if (result && item.HasVal())
        {
            // The method's result becomes the log write's result, so a failed log makes it return
            // false even though the order already holds the new status. AudioDate is the server's
            // local time at the moment of logging.
            result = await _statusLogService.SetAsync(new SetCostApplyOrderStatusLogRequest
            {
                CostOrderId = item.Id,
                TenantId = item.TenantId,
                BeforOrderStatus = beforOrderStatus!.Value,
                OrderStatus = request.OrderStatus,
                AudioAccount = request.AudioAccount,
                AudioName = request.AudioName,
                AuditOpinion = request.AuditOpinion,
                AudioDate = DateTime.Now,
            }, cancellationToken);
        }
        return result;
    }

    /// <summary>
    /// 设置费用报销订单信息启/禁用状态
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单信息启/禁用状态"), ApiDescriptionSettings(Name = "SetStatus")]
    [HttpPost]
    public virtual async Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(request.Status)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.Status = request.Status, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 刷新二次报销费用：订单未删除的费用明细的二次报销费用之和
    /// </summary>
    /// <param name="id">费用报销订单Id</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false（订单不存在时为 false）</returns>
    [DisplayName("刷新二次报销费用"), ApiDescriptionSettings(Name = "RefreshTwiceApplyCost")]
    [HttpPost]
    public virtual async Task<bool> RefreshTwiceApplyCostAsync([FromQuery] long id, CancellationToken cancellationToken = default)
    {
        // A missing order returns false before any detail row is read.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == id, cancellationToken);
        if (!item.HasVal()) return false;
        // Only the TwiceCost values are fetched, and they are summed in memory, so an order with
        // no details gets a total of 0.
        var twiceCosts = await _detailRepository.AsQueryable()
            .Where(x => x.CostOrderId == id)
            .Select(x => x.TwiceCost)
            .ToListAsync(cancellationToken);
        // Worked example: details with twice costs 60 and 15.5 set TwiceApplyCost to 75.5.
        // TwiceApplyCost is the only column the setter gives a new value.
        return await _repository.AsUpdateable(item)
            .ReSetValue(x => x.TwiceApplyCost = twiceCosts.Sum())
            .IgnoreColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0;
    }

    /// <summary>
    /// 同步费用报销订单信息
    /// </summary>
    /// <param name="request">同步参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步费用报销订单信息"), NonAction]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderRequest> request, CancellationToken cancellationToken = default)
    {
        // The result starts as a failure, so a request with no delete flag and no Data returns
        // false without publishing.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // An unknown BusinessId makes DeleteAsync throw RecordNotFound instead of yielding a
            // Fail result.
            result = await DeleteAsync(new KeyCostApplyOrderRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (request.Data.HasVal())
        {
            // A positive BusinessId is used as the Id first, but the key lookup below can replace
            // it.
            if (request.BusinessId > 0) request.Data.Id = request.BusinessId;
            // A row with the same tenant, patient and business number takes precedence over
            // BusinessId, and its id is reported back as BusinessId.
            var keyId = await FindIdByKeyAsync(request.Data, cancellationToken);
            // Worked example: BusinessId 5 with a key match on row 9 updates row 9 and reports 9.
            // Without a BusinessNo the lookup returns 0 and BusinessId stands.
            if (keyId > 0) request.Data.Id = request.BusinessId = keyId;

            if (request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken))
            {
                result = await UpdateAsync(request.Data, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var addResult = await AddAsync(request.Data, cancellationToken);
                // The published result names the record just created.
                if (addResult.IsOk) request.BusinessId = addResult.BusinessId;
                result = addResult.IsOk ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // Publishes only after success and only when the caller supplied an event name.
        var capPublisher = _provider.GetService<ICapPublisher>();
        if (result.SyncStatus == SyncStatus.Success && !string.IsNullOrWhiteSpace(request.ResultEventId) && capPublisher != null)
        {
            await capPublisher.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken);
            return true;
        }
        // This returns true only when a result was published, so a successful write with no
        // ResultEventId or no publisher returns false.
        return false;
    }

    /// <summary>
    /// 删除费用报销订单信息
    /// </summary>
    /// <param name="request">关键字参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("删除费用报销订单信息"), ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyCostApplyOrderRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        // An unknown Id throws RecordNotFound rather than returning false.
        if (!item.HasVal()) throw Oops.Oh(ErrorCode.RecordNotFound);
        return await _repository.FakeDeleteUserAsync(item, cancellationToken) > 0;
    }

    /// <summary>
    /// 按唯一键（租户、病人、业务流水号）取订单Id；没有业务流水号或没有匹配时为 0
    /// </summary>
    private async Task<long> FindIdByKeyAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken) =>
        !request.BusinessNo.HasVal() ? 0 : await _repository.AsQueryable()
            .Where(x => x.TenantId == request.TenantId && x.PatientId == request.PatientId && x.BusinessNo == request.BusinessNo)
            .Select(x => x.Id)
            .FirstAsync(cancellationToken);

    /// <summary>
    /// 只写入 setValue 所改的列；Id 不存在时不写入并返回 true
    /// </summary>
    private async Task<(bool IsOk, CostApplyOrder? Item)> SetColumnsAsync(long id, Action<CostApplyOrder> setValue, CancellationToken cancellationToken)
    {
        // Loading the entity first lets the delegate see current values, which SetOrderStatusAsync
        // relies on to capture the previous status.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == id, cancellationToken);
        if (!item.HasVal()) return (true, null);
        // ReSetValue applies the delegate to the loaded entity, and null columns are left out of
        // the update so their stored values remain.
        var result = await _repository.AsUpdateable(item)
            .ReSetValue(setValue)
            .IgnoreColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0;
        // The entity is returned so callers can read Id and TenantId to build follow-up records.
        return (result, item);
    }

    /// <summary>
    /// 添加费用报销订单信息
    /// </summary>
    private async Task<(bool IsOk, long BusinessId)> AddAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken = default)
    {
        // Mapster creates a new order entity from the request.
        var item = request.Adapt<CostApplyOrder>();
        // A positive Id after the insert is required for success, because SyncAsync reports it as
        // BusinessId.
        var result = await _repository.InsertAsync(item, cancellationToken) && item.Id > 0;
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 更新费用报销订单信息：请求映射到已存的行上，请求不带的列保留原值
    /// </summary>
    private async Task<bool> UpdateAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken = default)
    {
        // This is reached only after the Id was confirmed to exist, so the request's mapped
        // properties overwrite those of a stored row.
        var item = request.Adapt(await _repository.GetByIdAsync(request.Id, cancellationToken));
        return await _repository.AsUpdateable(item)
            .IgnoreColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0;
    }
}
