using System.ComponentModel;
using Rendanix.Model.Request;
using Rendanix.Reimbursement.Request;
using Rendanix.Service;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单信息订阅服务类
/// </summary>
[Description("费用报销订单信息订阅服务类")]
[DisplayName("费用报销订单信息订阅服务类")]
public class CostApplyOrderSubscriberService : BaseCapSubscribe<ICostApplyOrderService>, ICostApplyOrderSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public CostApplyOrderSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置费用报销订单信息
    /// </summary>
    [Description("设置费用报销订单信息")]
    [Produces(typeof(SetCostApplyOrderRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:Set", false)]
    public virtual Task SetAsync(SetCostApplyOrderRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单信息性别
    /// </summary>
    [Description("设置费用报销订单信息性别")]
    [Produces(typeof(SetGenderRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:SetGender", false)]
    public virtual Task SetGenderAsync(SetGenderRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SetGenderAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单信息费用来源
    /// </summary>
    [Description("设置费用报销订单信息费用来源")]
    [Produces(typeof(SetCostsRootInRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:SetCostsRootIn", false)]
    public virtual Task SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SetCostsRootInAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单信息报销单流程状态
    /// </summary>
    [Description("设置费用报销订单信息报销单流程状态")]
    [Produces(typeof(ChangeOrderStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:SetOrderStatus", false)]
    public virtual Task SetOrderStatusAsync(ChangeOrderStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SetOrderStatusAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单信息启/禁用状态
    /// </summary>
    [Description("设置费用报销订单信息启/禁用状态")]
    [Produces(typeof(SetStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:SetStatus", false)]
    public virtual Task SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步费用报销订单信息
    /// </summary>
    [DisplayName("同步费用报销订单信息")]
    [Produces(typeof(SyncRequest<SetCostApplyOrderRequest>))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:Sync", false)]
    public virtual Task SyncAsync(SyncRequest<SetCostApplyOrderRequest> request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除费用报销订单信息
    /// </summary>
    [Description("删除费用报销订单信息")]
    [Produces(typeof(KeyCostApplyOrderRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:Delete", false)]
    public virtual Task DeleteAsync(KeyCostApplyOrderRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.DeleteAsync(request, cancellationToken));

    /// <summary>
    /// 刷新二次报销费用
    /// </summary>
    [Description("刷新二次报销费用")]
    [Produces(typeof(long))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrder:RefreshTwiceApplyCost", false)]
    public virtual Task RefreshTwiceApplyCostAsync(long id, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderService service) => service.RefreshTwiceApplyCostAsync(id, cancellationToken));
}
