/*
 * Declares the service contracts for reimbursement projects, reimbursement targets, order status
 * logs, orders and order details. Each contract has a whole-record set, single-field setters, a
 * sync and a delete. Every service interface also extends IService and IDynamicApiController. The
 * subscriber-service interfaces at the end declare no members.
 */
namespace Rendanix.Reimbursement;

/// <summary>
/// 报销项目信息服务
/// </summary>
public interface IApplyProjectService : IService, IDynamicApiController
{
    /// <summary>
    /// SetAsync takes one request for both create and update. In CostApplyOrderService and
    /// CostApplyOrderDetailService, an Id that names no stored row leads to an insert.
    /// </summary>
    Task<bool> SetAsync(SetApplyProjectRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Sync takes a wrapper that carries the data, a delete flag, a BusinessId and an optional
    /// ResultEventId. In the order and detail services, the bool means a result was published.
    /// </summary>
    Task<bool> SyncAsync(SyncRequest<SetApplyProjectRequest> request, CancellationToken cancellationToken = default);
    Task<bool> DeleteAsync(KeyApplyProjectRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// 报销对象信息服务
/// </summary>
public interface IApplyUserService : IService, IDynamicApiController
{
    Task<bool> SetAsync(SetApplyUserRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetConcernLevelAsync(SetConcernLevelRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SyncAsync(SyncRequest<SetApplyUserRequest> request, CancellationToken cancellationToken = default);
    Task<bool> DeleteAsync(KeyApplyUserRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// 费用报销订单状态更改日志记录信息服务
/// </summary>
public interface ICostApplyOrderStatusLogService : IService, IDynamicApiController
{
    /// <summary>
    /// Takes the request that CostApplyOrderService.SetOrderStatusAsync builds after each order
    /// status write.
    /// </summary>
    Task<bool> SetAsync(SetCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both setters take SetOrderStatusRequest. The order service's status change takes
    /// ChangeOrderStatusRequest, which also carries the audit account, name and opinion.
    /// </summary>
    Task<bool> SetBeforOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderStatusLogRequest> request, CancellationToken cancellationToken = default);
    Task<bool> DeleteAsync(KeyCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// 费用报销订单信息服务
/// </summary>
public interface ICostApplyOrderService : IService, IDynamicApiController
{
    Task<bool> SetAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetGenderAsync(SetGenderRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// CostApplyOrderService writes the new status and then adds a log entry through
    /// ICostApplyOrderStatusLogService.
    /// </summary>
    Task<bool> SetOrderStatusAsync(ChangeOrderStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderRequest> request, CancellationToken cancellationToken = default);
    Task<bool> DeleteAsync(KeyCostApplyOrderRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes a bare order Id rather than a request object. The detail service publishes an order Id
    /// on its refresh topic after a twice-ratio change.
    /// </summary>
    Task<bool> RefreshTwiceApplyCostAsync(long id, CancellationToken cancellationToken = default);
}

/// <summary>
/// 费用报销订单费用明细信息服务
/// </summary>
public interface ICostApplyOrderDetailService : IService, IDynamicApiController
{
    Task<bool> SetAsync(SetCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetMedicareTypeAsync(SetMedicareTypeRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// CostApplyOrderDetailService requires the ratio to lie within 0 to 100 and recomputes the
    /// detail's twice cost from it.
    /// </summary>
    Task<bool> SetTwiceRatioAsync(SetTwiceRatioRequest request, CancellationToken cancellationToken = default);
    Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default);
    Task<bool> SyncAsync(SyncRequest<SetCostApplyOrderDetailRequest> request, CancellationToken cancellationToken = default);
    /// <summary>
    /// CostApplyOrderService and CostApplyOrderDetailService throw RecordNotFound here when the Id
    /// matches no row.
    /// </summary>
    Task<bool> DeleteAsync(KeyCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// 报销项目信息订阅服务
/// </summary>
public interface IApplyProjectSubscriberService;

/// <summary>
/// 报销对象信息订阅服务
/// </summary>
public interface IApplyUserSubscriberService;

/// <summary>
/// 费用报销订单状态更改日志记录信息订阅服务
/// </summary>
public interface ICostApplyOrderStatusLogSubscriberService;

/// <summary>
/// 费用报销订单信息订阅服务
/// </summary>
public interface ICostApplyOrderSubscriberService;

/// <summary>
/// 费用报销订单费用明细信息订阅服务
/// </summary>
public interface ICostApplyOrderDetailSubscriberService;
