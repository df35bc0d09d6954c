namespace Rendanix.Reimbursement.Request;

/// <summary>
/// 费用报销订单状态更改日志记录信息分页请求
/// </summary>
[Description("费用报销订单状态更改日志记录信息分页请求"), DisplayName("费用报销订单状态更改日志记录信息分页请求")]
public class PageCostApplyOrderStatusLogRequest : PageRequest;

/// <summary>
/// 费用报销订单状态更改日志记录信息列表请求
/// </summary>
[Description("费用报销订单状态更改日志记录信息列表请求"), DisplayName("费用报销订单状态更改日志记录信息列表请求")]
public class ListCostApplyOrderStatusLogRequest;

/// <summary>
/// 费用报销订单状态更改日志记录信息主键请求
/// </summary>
[Description("费用报销订单状态更改日志记录信息主键请求"), DisplayName("费用报销订单状态更改日志记录信息主键请求")]
public class KeyCostApplyOrderStatusLogRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }
}

/// <summary>
/// 设置流程状态请求
/// </summary>
[Description("设置流程状态请求"), DisplayName("设置流程状态请求")]
public class SetOrderStatusRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 流程状态（0：待报销；1：申请中；2：审核中；3：审核通过；4：审核失败；5：撤销申请；6：已报销）
    /// </summary>
    public OrderStatus OrderStatus { get; set; }
}

/// <summary>
/// 设置费用报销订单状态更改日志记录信息请求
/// </summary>
[Description("设置费用报销订单状态更改日志记录信息请求"), DisplayName("设置费用报销订单状态更改日志记录信息请求")]
public class SetCostApplyOrderStatusLogRequest
{
    /// <summary>
    /// 主键Id（0：新增）
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 租户Id
    /// </summary>
    public long TenantId { get; set; }

    /// <summary>
    /// 费用报销订单Id
    /// </summary>
    public long CostOrderId { get; set; }

    /// <summary>
    /// 变化前状态值
    /// </summary>
    public OrderStatus BeforOrderStatus { get; set; }

    /// <summary>
    /// 当前状态值
    /// </summary>
    public OrderStatus OrderStatus { get; set; }

    /// <summary>
    /// 审核人员账号
    /// </summary>
    public string? AudioAccount { get; set; }

    /// <summary>
    /// 审核人员真实姓名
    /// </summary>
    public string? AudioName { get; set; }

    /// <summary>
    /// 审核时间
    /// </summary>
    public DateTime AudioDate { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    public string? AuditOpinion { get; set; }

    /// <summary>
    /// 检索码
    /// </summary>
    public string? RetrievalCode { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int OrderNo { get; set; } = 100;

    /// <summary>
    /// 备注
    /// </summary>
    public string? Remark { get; set; }

    /// <summary>
    /// 状态（1：启用；2：停用）
    /// </summary>
    public BaseStatus Status { get; set; } = BaseStatus.Enable;
}
