using System.ComponentModel;
using Rendanix.Model.Request;
using Rendanix.Reimbursement.Request;
using Rendanix.Service;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 费用报销订单费用明细信息订阅服务类
/// </summary>
[Description("费用报销订单费用明细信息订阅服务类")]
[DisplayName("费用报销订单费用明细信息订阅服务类")]
public class CostApplyOrderDetailSubscriberService : BaseCapSubscribe<ICostApplyOrderDetailService>, ICostApplyOrderDetailSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public CostApplyOrderDetailSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置费用报销订单费用明细信息
    /// </summary>
    [Description("设置费用报销订单费用明细信息")]
    [Produces(typeof(SetCostApplyOrderDetailRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:Set", false)]
    public virtual Task SetAsync(SetCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单费用明细信息医保类型
    /// </summary>
    [Description("设置费用报销订单费用明细信息医保类型")]
    [Produces(typeof(SetMedicareTypeRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:SetMedicareType", false)]
    public virtual Task SetMedicareTypeAsync(SetMedicareTypeRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SetMedicareTypeAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单费用明细信息费用来源
    /// </summary>
    [Description("设置费用报销订单费用明细信息费用来源")]
    [Produces(typeof(SetCostsRootInRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:SetCostsRootIn", false)]
    public virtual Task SetCostsRootInAsync(SetCostsRootInRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SetCostsRootInAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单项目二次报销比例
    /// </summary>
    [Description("设置费用报销订单项目二次报销比例")]
    [Produces(typeof(SetTwiceRatioRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:SetTwiceRatio", false)]
    public virtual Task SetTwiceRatioAsync(SetTwiceRatioRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SetTwiceRatioAsync(request, cancellationToken));

    /// <summary>
    /// 设置费用报销订单费用明细信息启/禁用状态
    /// </summary>
    [Description("设置费用报销订单费用明细信息启/禁用状态")]
    [Produces(typeof(SetStatusRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:SetStatus", false)]
    public virtual Task SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步费用报销订单费用明细信息
    /// </summary>
    [DisplayName("同步费用报销订单费用明细信息")]
    [Produces(typeof(SyncRequest<SetCostApplyOrderDetailRequest>))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:Sync", false)]
    public virtual Task SyncAsync(SyncRequest<SetCostApplyOrderDetailRequest> request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除费用报销订单费用明细信息
    /// </summary>
    [Description("删除费用报销订单费用明细信息")]
    [Produces(typeof(KeyCostApplyOrderDetailRequest))]
    [CapSubscribe("Rendanix.Reimbursement.CostApplyOrderDetail:Delete", false)]
    public virtual Task DeleteAsync(KeyCostApplyOrderDetailRequest request, CancellationToken cancellationToken = default) => ExecuteAsync((ICostApplyOrderDetailService service) => service.DeleteAsync(request, cancellationToken));
}
