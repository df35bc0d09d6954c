/*
 * Stores the status-change log of cost reimbursement orders through a SqlSugar repository and
 * exposes it as API endpoints for paging, listing, reading, setting, changing single fields,
 * syncing and deleting. SetAsync and SyncAsync both choose between the private AddAsync and
 * UpdateAsync by whether a row with the given Id already exists. SetAsync also refuses to change
 * the status of an existing row, and it skips adding when the newest log for the same order
 * already has that status. The three single-field setters load the row first and report success
 * without writing when it is missing. SyncAsync publishes its outcome through CAP on the topic the
 * caller names.
 */
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;
using Mapster;
using Yitter.IdGenerator;
using DotNetCore.CAP;
using Furion.FriendlyException;
using SqlSugar;
using System.Threading;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单状态更改日志记录信息服务类
/// </summary>
[Description("费用报销订单状态更改日志记录信息服务类"), DisplayName("费用报销订单状态更改日志记录信息服务类"), ApiDescriptionSettings(nameof(Reimbursement), Module = "reimb", Order = 640)]
public class CostApplyOrderStatusLogService : ICostApplyOrderStatusLogService
{
    /// <summary>
    /// Used only by SyncAsync, to resolve the CAP publisher at the moment a result must be sent.
    /// </summary>
    private readonly IServiceProvider _provider;

    /// <summary>
    /// Every read and write in this class goes through this repository.
    /// </summary>
    private readonly ISqlSugarRepository<CostApplyOrderStatusLog> _repository;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    public CostApplyOrderStatusLogService(IServiceProvider provider,
        ISqlSugarRepository<CostApplyOrderStatusLog> repository)
    {
        _provider = provider;
        _repository = repository;
    }

    /// <summary>
    /// 获取费用报销订单状态更改日志记录信息分页列表
    /// </summary>
    /// <param name="request">查询参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>分页实体</returns>
    [DisplayName("获取费用报销订单状态更改日志记录信息分页列表"), ApiDescriptionSettings(Name = "page")]
    [HttpGet]
    public virtual async Task<IPagedList<CostApplyOrderStatusLogItemResponse>> PageAsync([FromQuery] PageCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        // No filter is built here; the request is only handed to OrderBuilder together with "Id",
        // and then to ToPagedListAsync, which maps each row into an item response.
        return await _repository.AsQueryable()
                    .OrderBuilder(request, "", "Id", true)
                    .ToPagedListAsync<CostApplyOrderStatusLog, CostApplyOrderStatusLogItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取费用报销订单状态更改日志记录信息列表
    /// </summary>
    /// <param name="request">查询参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>列表</returns>
    [DisplayName("获取费用报销订单状态更改日志记录信息列表")]
    public virtual async Task<IEnumerable<CostApplyOrderStatusLogItemResponse>> GetListAsync([FromQuery] ListCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        // No condition from the request is applied: rows are sorted by OrderNo ascending and
        // projected into the item response by the query itself.
        return await _repository.AsQueryable()
                .OrderBy(x => x.OrderNo, OrderByType.Asc)
                .Select<CostApplyOrderStatusLogItemResponse>()
                .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条费用报销订单状态更改日志记录信息对象实例
    /// </summary>
    /// <param name="request">关键字实例</param>
    /// <param name="cancellationToken"></param>
    /// <returns>费用报销订单状态更改日志记录信息实例</returns>
    [DisplayName("获取单条费用报销订单状态更改日志记录信息对象实例"), ApiDescriptionSettings(Name = "Get")]
    [HttpGet]
    public virtual Task<CostApplyOrderStatusLogResponse> GetAsync([FromQuery] KeyCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        // A missing request fails with D3000 before the database is touched.
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // When no row matches, FirstAsync returns no object (the later methods test for this with
        // HasVal), so an unknown Id is not an error here.
        return _repository.AsQueryable()
                .Where(x => x.Id == request.Id)
                .Select<CostApplyOrderStatusLogResponse>()
                .FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单状态更改日志记录信息"), ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    public virtual async Task<bool> SetAsync(SetCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        bool result = false;
        // An Id above zero that matches a stored row means an update; an Id of 0, a negative Id or
        // an Id not in the table means a new row is added.
        if (request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
        {
            //状态不能更改
            OrderStatus? prevOrderStatus = await _repository.AsQueryable().Where(x => x.Id == request.Id).Select(x => x.OrderStatus).FirstAsync(cancellationToken);
            // For example, a stored status X with a requested status Y throws D5001, while X with
            // X passes; a stored status that reads as null never blocks the update.
            if (prevOrderStatus.HasValue && prevOrderStatus != request.OrderStatus)
            {
                throw Oops.Oh(ErrorCode.D5001);
            }

            // UpdateAsync ignores null columns, so any field left null in the request keeps its
            // stored value.
            result = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            //状态不能重复
            OrderStatus? prevOrderStatus = await _repository.AsQueryable().Where(x => x.CostOrderId == request.CostOrderId).OrderByDescending(x => x.CreateTime).Select(x => (OrderStatus?)x.OrderStatus).FirstAsync(cancellationToken);
            // Compared only with the newest record for the same cost order by create time, so A,
            // B, A is logged three times while A, A is logged once. With no log yet the read gives
            // null, so the first log is always added.
            if (prevOrderStatus.HasValue && prevOrderStatus == request.OrderStatus)
            {
                // Repeating the newest status counts as success even though nothing is written.
                return true;
            }

            (result, _) = await AddAsync(request, cancellationToken);
        }
        // False only when AddAsync or UpdateAsync report that no row was written.
        return result;
    }

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息报销单流程状态变化前状态
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单状态更改日志记录信息报销单流程状态变化前状态"), ApiDescriptionSettings(Name = "SetBeforOrderStatus")]
    [HttpPost]
    public virtual async Task<bool> SetBeforOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Enum.IsDefined rejects any number that is not one of the named OrderStatus members, such
        // as an arbitrary int cast to the enum, with D1505.
        if (!Enum.IsDefined(typeof(OrderStatus), request.OrderStatus)) throw Oops.Oh(ErrorCode.D1505);

        // Starts as true, so a log row that is missing counts as success; a write happens only
        // when the Id is found.
        bool result = true;
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            // The new value is set on the loaded entity and null columns are skipped, so the row
            // is written back with only BeforOrderStatus changed; success means at least one row
            // was affected.
            result = await _repository.AsUpdateable(item)
                .ReSetValue(x => { x.BeforOrderStatus = request.OrderStatus; })
                .IgnoreColumns(ignoreAllNullColumns: true)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }


    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息报销单流程状态
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单状态更改日志记录信息报销单流程状态"), ApiDescriptionSettings(Name = "SetOrderStatus")]
    [HttpPost]
    public virtual async Task<bool> SetOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        if (!Enum.IsDefined(typeof(OrderStatus), request.OrderStatus)) throw Oops.Oh(ErrorCode.D1505);

        bool result = true;
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            // Follows the same flow as SetBeforOrderStatusAsync but writes OrderStatus itself;
            // unlike SetAsync, nothing here stops the status of an existing row from changing.
            result = await _repository.AsUpdateable(item)
                .ReSetValue(x => { x.OrderStatus = request.OrderStatus; })
                .IgnoreColumns(ignoreAllNullColumns: true)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }


    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息启/禁用状态
    /// </summary>
    /// <param name="request">设置参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("设置费用报销订单状态更改日志记录信息启/禁用状态"), ApiDescriptionSettings(Name = "SetStatus")]
    [HttpPost]
    public virtual async Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Validated against BaseStatus rather than OrderStatus, because this is the enable/disable
        // flag and not the order's flow status.
        if (!Enum.IsDefined(typeof(BaseStatus), request.Status)) throw Oops.Oh(ErrorCode.D1505);
        // As in the other setters, a missing row returns true without any write.
        bool result = true;
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            result = await _repository.AsUpdateable(item)
                .ReSetValue(x => { x.Status = request.Status; })
                .IgnoreColumns(ignoreAllNullColumns: true)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }

    /// <summary>
    /// 同步费用报销订单状态更改日志记录信息
    /// </summary>
    /// <param name="request">同步参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步费用报销订单状态更改日志记录信息"), NonAction]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderStatusLogRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as a failure, so a request with neither a usable delete nor Data ends as failure
        // and publishes nothing; a delete with BusinessId 0 falls through to the Data branch.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws D3016 when the row is missing, so syncing the delete of an
            // unknown BusinessId raises an exception instead of producing a failure result.
            result = await DeleteAsync(new KeyCostApplyOrderStatusLogRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (request.Data.HasVal())
        {
            if (request.BusinessId > 0)
            {
                // A positive BusinessId overrides Data.Id; for example, BusinessId 42 with Data.Id
                // 7 makes the sync target row 42, updating it if it exists and adding it
                // otherwise.
                request.Data.Id = request.BusinessId;
            }

            // Uses the same existence check as SetAsync but none of its status rules, so a sync
            // can change the status of an existing row or add a duplicate of the newest status.
            if (request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken))
            {
                result = await UpdateAsync(request.Data, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var addResult = await AddAsync(request.Data, cancellationToken);
                if (addResult.IsOk)
                {
                    // The new row's Id goes back into BusinessId, so the published result names
                    // the row that was just created.
                    request.BusinessId = addResult.BusinessId;
                }

                result = addResult.IsOk ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // Only a successful result with a non-blank ResultEventId is published, and true is
        // returned only then; a successful sync without a result topic still returns false.
        if (result?.SyncStatus == SyncStatus.Success && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            var capPublisher = _provider.GetService<ICapPublisher>();
            // If no ICapPublisher is registered, GetService yields null and the await falls back
            // to a completed task, so nothing is sent but true is still returned.
            await (capPublisher?.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken) ?? Task.CompletedTask);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 删除费用报销订单状态更改日志记录信息
    /// </summary>
    /// <param name="request">关键字参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns>true/false</returns>
    [DisplayName("删除费用报销订单状态更改日志记录信息"), ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        // Unlike GetAsync, a missing row is an error here.
        if (!item.HasVal()) throw Oops.Oh(ErrorCode.D3016);
        // True means FakeDeleteUserAsync reported at least one affected row.
        return await _repository.FakeDeleteUserAsync(item, cancellationToken) > 0;
    }

    /// <summary>
    /// 添加费用报销订单状态更改日志记录信息
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<(bool IsOk, long BusinessId)> AddAsync(SetCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // Mapster copies the request onto a new entity; if the mapping yields no value, nothing is
        // inserted and (false, 0) is returned.
        var item = request.Adapt<CostApplyOrderStatusLog>();
        bool result = false;
        if (item.HasVal())
        {
            result = await _repository.InsertAsync(item, cancellationToken);
            if (result)
            {
                // An insert counts only when the entity ends up with a positive Id, which is the
                // BusinessId that SyncAsync publishes; on failure the Id is reported as 0.
                result = item.Id > 0;
            }
        }
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 更新费用报销订单状态更改日志记录信息
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D3000);
        // The update is built from the mapped request, not from a loaded row.
        var item = request.Adapt<CostApplyOrderStatusLog>();
        bool result = false;
        if (item.HasVal())
        {
            // With null columns ignored, non-null request fields overwrite stored values and null
            // ones leave them as they were; success means at least one row was affected.
            result = await _repository.AsUpdateable(item)
                .IgnoreColumns(ignoreAllNullColumns: true)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }

}
