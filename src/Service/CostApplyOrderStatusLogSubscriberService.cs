using System.ComponentModel;
using Rendanix.Model.Request;
using Rendanix.Reimbursement.Request;
using Rendanix.Service;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单状态更改日志记录信息订阅服务类
/// </summary>
[Description("费用报销订单状态更改日志记录信息订阅服务类")]
[DisplayName("费用报销订单状态更改日志记录信息订阅服务类")]
public class CostApplyOrderStatusLogSubscriberService : BaseCapSubscribe<ICostApplyOrderStatusLogService>, ICostApplyOrderStatusLogSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public CostApplyOrderStatusLogSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息
    /// </summary>
    [Description("设置费用报销订单状态更改日志记录信息")]
    [Produces(typeof(SetCostApplyOrderStatusLogRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:Set", false)]
    public virtual Task SetAsync(SetCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息报销单流程状态变化前状态
    /// </summary>
    [Description("设置费用报销订单状态更改日志记录信息报销单流程状态变化前状态")]
    [Produces(typeof(SetOrderStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:SetBeforOrderStatus", false)]
    public virtual Task SetBeforOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.SetBeforOrderStatusAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息报销单流程状态
    /// </summary>
    [Description("设置费用报销订单状态更改日志记录信息报销单流程状态")]
    [Produces(typeof(SetOrderStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:SetOrderStatus", false)]
    public virtual Task SetOrderStatusAsync(SetOrderStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.SetOrderStatusAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单状态更改日志记录信息启/禁用状态
    /// </summary>
    [Description("设置费用报销订单状态更改日志记录信息启/禁用状态")]
    [Produces(typeof(SetStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:SetStatus", false)]
    public virtual Task SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步费用报销订单状态更改日志记录信息
    /// </summary>
    [DisplayName("同步费用报销订单状态更改日志记录信息")]
    [Produces(typeof(SyncRequest<SetCostApplyOrderStatusLogRequest>))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:Sync", false)]
    public virtual Task SyncAsync(SyncRequest<SetCostApplyOrderStatusLogRequest> request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除费用报销订单状态更改日志记录信息
    /// </summary>
    [Description("删除费用报销订单状态更改日志记录信息")]
    [Produces(typeof(KeyCostApplyOrderStatusLogRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderStatusLog:Delete", false)]
    public virtual Task DeleteAsync(KeyCostApplyOrderStatusLogRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderStatusLogService service) => service.DeleteAsync(request, cancellationToken));
}
