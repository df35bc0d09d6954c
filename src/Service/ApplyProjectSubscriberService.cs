/*
 * Receives CAP messages on four ApplyProject topics and forwards each one to the method of the
 * same name on IApplyProjectService. Every handler has the same shape: the message arrives as the
 * method's request parameter, and the handler passes it with the cancellation token into
 * ExecuteAsync. ExecuteAsync comes from the base class, which is built from the scope factory
 * given to the constructor, and it hands the lambda an IApplyProjectService. The handlers keep no
 * state of their own.
 */
using DotNetCore.CAP;
using System.ComponentModel;
using System.Threading;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 报销项目信息订阅服务类
/// </summary>
[Description("报销项目信息订阅服务类"), DisplayName("报销项目信息订阅服务类")]
public class ApplyProjectSubscriberService : BaseCapSubscribe<IApplyProjectService>, IApplyProjectSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public ApplyProjectSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置报销项目信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("设置报销项目信息"), CapSubscribe("Rendanix.Reimbursement.ApplyProject:Set"), Produces(typeof(SetApplyProjectRequest))]
    public virtual Task SetAsync(SetApplyProjectRequest request, CancellationToken cancellationToken = default)
    {
        // The Set payload is passed on unchanged, so any checking of it happens inside
        // IApplyProjectService.SetAsync and not here.
        return ExecuteAsync(service => service.SetAsync(request, cancellationToken));
    }

    /// <summary>
    /// 设置报销项目信息启/禁用状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("设置报销项目信息启/禁用状态"), CapSubscribe("Rendanix.Reimbursement.ApplyProject:SetStatus"), Produces(typeof(SetStatusRequest))]
    public virtual Task SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        // Status messages use the shared SetStatusRequest type, the same one the ApplyUser
        // subscriber takes, so only the topic name decides which entity's status changes.
        return ExecuteAsync(service => service.SetStatusAsync(request, cancellationToken));
    }

    /// <summary>
    /// 同步报销项目信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步报销项目信息"), CapSubscribe("Rendanix.Reimbursement.ApplyProject:Sync"), Produces(typeof(SyncRequest<SetApplyProjectRequest>))]
    public virtual Task SyncAsync(SyncRequest<SetApplyProjectRequest> request, CancellationToken cancellationToken = default)
    {
        // A sync message wraps the same SetApplyProjectRequest that a Set message carries; how
        // that payload is merged or deleted is left to the service's SyncAsync.
        return ExecuteAsync(service => service.SyncAsync(request, cancellationToken));
    }

    /// <summary>
    /// 删除报销项目信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("删除报销项目信息"), CapSubscribe("Rendanix.Reimbursement.ApplyProject:Delete"), Produces(typeof(KeyApplyProjectRequest))]
    public virtual Task DeleteAsync(KeyApplyProjectRequest request, CancellationToken cancellationToken = default)
    {
        // Deletion is keyed by KeyApplyProjectRequest, and the service call's task is returned
        // directly, so this handler's outcome is whatever that call yields.
        return ExecuteAsync(service => service.DeleteAsync(request, cancellationToken));
    }

}
