/*
 * Maintains the cost-detail rows of reimbursement orders through a SqlSugar repository. It offers
 * a whole-record set, single-column setters, a sync entry point driven by messages, and a delete.
 * SetAsync and SyncAsync both choose between UpdateAsync and AddAsync by checking whether the Id
 * names a stored row, so a zero or unknown Id creates a new row. The column setters share
 * SetColumnsAsync, which loads the row, lets a delegate change it and writes back only the
 * non-null columns. After a twice-ratio change, and after a successful sync, a CAP publisher
 * resolved from the service provider announces the result; nothing is sent when no publisher is
 * registered.
 */
namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单费用明细信息服务类
/// </summary>
[Description("费用报销订单费用明细信息服务类"), DisplayName("费用报销订单费用明细信息服务类"), ApiDescriptionSettings(nameof(Reimbursement), Module = "reimb", Order = 630)]
public class CostApplyOrderDetailService : ICostApplyOrderDetailService
{
    /// <summary>
    /// 刷新订单二次报销费用的主题
    /// </summary>
    private const string RefreshTwiceApplyCostTopic = "Rendanix.Reimbursement.CostApplyOrder:RefreshTwiceApplyCost";

    /// <summary>
    /// Resolved per call for the CAP publisher.
    /// </summary>
    private readonly IServiceProvider _provider;

    /// <summary>
    /// Repository of detail rows; every read and write in this class goes through it.
    /// </summary>
    private readonly ISqlSugarRepository<CostApplyOrderDetail> _repository;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    public CostApplyOrderDetailService(IServiceProvider provider,
        ISqlSugarRepository<CostApplyOrderDetail> repository)
    {
        _provider = provider;
        _repository = repository;
    }

    /// <summary>
    /// 设置费用报销订单费用明细信息
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单费用明细信息"), ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    public virtual async Task<bool> SetAsync(SetCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default)
    {
        // A null request fails at once with D3000, before any database call is made.
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // An Id with no stored row is added as a new record.
        if (request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
            return await UpdateAsync(request, cancellationToken);
        // Only the success flag of AddAsync is returned here, so the new row's Id is dropped,
        // whereas SyncAsync reports it back as BusinessId.
        return (await AddAsync(request, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单费用明细信息医保类别
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单费用明细信息医保类别"), ApiDescriptionSettings(Name = "SetMedicareType")]
    [HttpPost]
    public virtual async Task<bool> SetMedicareTypeAsync(SetMedicareTypeRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Enum.IsDefined rejects numeric values that have no named member, such as a raw 99 cast
        // to the enum, before the row is read.
        if (!Enum.IsDefined(request.MedicareType)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.MedicareType = request.MedicareType, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单费用明细信息费用来源
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单费用明细信息费用来源"), ApiDescriptionSettings(Name = "SetCostsRootIn")]
    [HttpPost]
    public virtual async Task<bool> SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(request.CostsRootIn)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.CostsRootIn = request.CostsRootIn, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 设置费用报销订单项目二次报销比例
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单项目二次报销比例"), ApiDescriptionSettings(Name = "SetTwiceRatio")]
    [HttpPost]
    public virtual async Task<bool> SetTwiceRatioAsync(SetTwiceRatioRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Both ends are allowed: 0 and 100 pass, while -1 or 100.5 raise InvalidParameter.
        if (request.TwiceRatio < 0 || request.TwiceRatio > 100) throw Oops.Oh(ErrorCode.InvalidParameter);
        // The twice cost follows from the unreimbursed money, and the mark records a manual change.
        var (result, item) = await SetColumnsAsync(request.Id, x =>
        {
            x.TwiceRatio = request.TwiceRatio;
            // Worked example: NotBackMoney 200 at a ratio of 30 gives 200 * 30 / 100 = 60, and
            // that becomes the detail's TwiceCost.
            x.TwiceCost = x.NotBackMoney * request.TwiceRatio / 100;
            x.SignType = ReimbSignType.Manual;
        }, cancellationToken);
        // The order's twice apply cost is the sum over its details, so it is refreshed after a write.
        var capPublisher = _provider.GetService<ICapPublisher>();
        // The message needs a written row. An unknown Id gives a null item and a failed update
        // gives false, and in both cases nothing is sent. The message body is the owning order's
        // Id, taken from the loaded row.
        if (result && item.HasVal() && capPublisher != null)
            await capPublisher.PublishAsync(RefreshTwiceApplyCostTopic, item.CostOrderId, cancellationToken: cancellationToken);
        return result;
    }

    /// <summary>
    /// 设置费用报销订单费用明细信息启/禁用状态
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单费用明细信息启/禁用状态"), ApiDescriptionSettings(Name = "SetStatus")]
    [HttpPost]
    public virtual async Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(request.Status)) throw Oops.Oh(ErrorCode.D1505);
        return (await SetColumnsAsync(request.Id, x => x.Status = request.Status, cancellationToken)).IsOk;
    }

    /// <summary>
    /// 同步费用报销订单费用明细信息
    /// </summary>
    /// <param name="request">同步参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步费用报销订单费用明细信息"), NonAction]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderDetailRequest> request, CancellationToken cancellationToken = default)
    {
        // The result starts as a failure, so a request that is neither a delete with a positive
        // BusinessId nor carries Data stays unpublished and returns false.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws RecordNotFound for an unknown BusinessId, so that case leaves
            // this method as an exception rather than as a Fail result.
            result = await DeleteAsync(new KeyCostApplyOrderDetailRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (request.Data.HasVal())
        {
            // A positive BusinessId names the record to act on.
            if (request.BusinessId > 0) request.Data.Id = request.BusinessId;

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
        // The return value tells whether a result was published. A successful write with no
        // ResultEventId, or with no registered publisher, still returns false.
        return false;
    }

    /// <summary>
    /// 删除费用报销订单费用明细信息
    /// </summary>
    /// <param name="request">关键字参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("删除费用报销订单费用明细信息"), ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // SqlSugar's FirstAsync yields null when no row matches, and the next line turns that into
        // RecordNotFound.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (!item.HasVal()) throw Oops.Oh(ErrorCode.RecordNotFound);
        // Success means FakeDeleteUserAsync reported more than zero affected rows.
        return await _repository.FakeDeleteUserAsync(item, cancellationToken) > 0;
    }

    /// <summary>
    /// 只写入 setValue 所改的列；Id 不存在时不写入并返回 true
    /// </summary>
    private async Task<(bool IsOk, CostApplyOrderDetail? Item)> SetColumnsAsync(long id, Action<CostApplyOrderDetail> setValue, CancellationToken cancellationToken)
    {
        // Loading the whole entity first lets setValue read current columns, as SetTwiceRatioAsync
        // does with NotBackMoney.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == id, cancellationToken);
        if (!item.HasVal()) return (true, null);
        // ReSetValue applies the delegate to the loaded entity. Ignoring null columns keeps null
        // properties on the entity from overwriting stored values.
        var result = await _repository.AsUpdateable(item)
            .ReSetValue(setValue)
            .IgnoreColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0;
        // The loaded entity is handed back so callers can use its keys, such as CostOrderId, after
        // the write.
        return (result, item);
    }

    /// <summary>
    /// 添加费用报销订单费用明细信息
    /// </summary>
    private async Task<(bool IsOk, long BusinessId)> AddAsync(SetCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default)
    {
        // Mapster builds a fresh entity from the request's properties.
        var item = request.Adapt<CostApplyOrderDetail>();
        // Success also needs a positive Id on the entity after the insert, because that Id is what
        // SyncAsync reports as BusinessId.
        var result = await _repository.InsertAsync(item, cancellationToken) && item.Id > 0;
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 更新费用报销订单费用明细信息：请求映射到已存的行上，请求不带的列保留原值
    /// </summary>
    private async Task<bool> UpdateAsync(SetCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default)
    {
        // This runs only after IsAnyAsync has found the row, so the request is mapped onto a
        // stored entity fetched by the same Id.
        var item = request.Adapt(await _repository.GetByIdAsync(request.Id, cancellationToken));
        return await _repository.AsUpdateable(item)
            .IgnoreColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0;
    }
}
