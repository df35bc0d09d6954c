/*
 * Receives CAP messages on five ApplyUser topics and forwards each one to the method of the same
 * name on IApplyUserService. It follows the same pattern as the ApplyProject subscriber and adds
 * one topic for the concern level. Each handler passes its request and cancellation token into
 * ExecuteAsync. That method comes from the base class, which is built from the injected scope
 * factory, and it gives the lambda an IApplyUserService. The handlers hold no state of their own,
 * so calls on different topics do not depend on each other or on their order.
 */
using DotNetCore.CAP;
using System.ComponentModel;
using System.Threading;

namespace Rendanix.Reimbursement.Service;

/// <summary>
/// 报销对象信息订阅服务类
/// </summary>
[Description("报销对象信息订阅服务类"), DisplayName("报销对象信息订阅服务类")]
public class ApplyUserSubscriberService : BaseCapSubscribe<IApplyUserService>, IApplyUserSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public ApplyUserSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置报销对象信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("设置报销对象信息"), CapSubscribe("Rendanix.Reimbursement.ApplyUser:Set"), Produces(typeof(SetApplyUserRequest))]
    public virtual Task SetAsync(SetApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // The Set payload is forwarded as is; all checks on it belong to
        // IApplyUserService.SetAsync, and this handler adds no checks of its own.
        return ExecuteAsync(service => service.SetAsync(request, cancellationToken));
    }

    /// <summary>
    /// 设置报销对象信息关注级别
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("设置报销对象信息关注级别"), CapSubscribe("Rendanix.Reimbursement.ApplyUser:SetConcernLevel"), Produces(typeof(SetConcernLevelRequest))]
    public virtual Task SetConcernLevelAsync(SetConcernLevelRequest request, CancellationToken cancellationToken = default)
    {
        // Unlike the ApplyProject subscriber, this one also listens for a SetConcernLevel topic;
        // the request is forwarded without change and its meaning is left entirely to the service.
        return ExecuteAsync(service => service.SetConcernLevelAsync(request, cancellationToken));
    }

    /// <summary>
    /// 设置报销对象信息启/禁用状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("设置报销对象信息启/禁用状态"), CapSubscribe("Rendanix.Reimbursement.ApplyUser:SetStatus"), Produces(typeof(SetStatusRequest))]
    public virtual Task SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
    {
        // Takes the shared SetStatusRequest, so the same message shape serves both subscribers;
        // only the topic name routes it to the ApplyUser service rather than the ApplyProject one.
        return ExecuteAsync(service => service.SetStatusAsync(request, cancellationToken));
    }

    /// <summary>
    /// 同步报销对象信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步报销对象信息"), CapSubscribe("Rendanix.Reimbursement.ApplyUser:Sync"), Produces(typeof(SyncRequest<SetApplyUserRequest>))]
    public virtual Task SyncAsync(SyncRequest<SetApplyUserRequest> request, CancellationToken cancellationToken = default)
    {
        // Sync messages wrap the same SetApplyUserRequest that Set messages carry; whether the
        // sync adds, updates or deletes is decided inside the service's SyncAsync.
        return ExecuteAsync(service => service.SyncAsync(request, cancellationToken));
    }

    /// <summary>
    /// 删除报销对象信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [Description("删除报销对象信息"), CapSubscribe("Rendanix.Reimbursement.ApplyUser:Delete"), Produces(typeof(KeyApplyUserRequest))]
    public virtual Task DeleteAsync(KeyApplyUserRequest request, CancellationToken cancellationToken = default)
    {
        // Deletion is keyed by KeyApplyUserRequest, and the service's task is returned directly,
        // so the handler's outcome is exactly what that call yields.
        return ExecuteAsync(service => service.DeleteAsync(request, cancellationToken));
    }

}
