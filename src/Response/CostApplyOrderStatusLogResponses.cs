namespace Rendanix.Reimbursement.Response;

/// <summary>
/// 费用报销订单状态更改日志记录信息列表项
/// </summary>
[Description("费用报销订单状态更改日志记录信息列表项"), DisplayName("费用报销订单状态更改日志记录信息列表项")]
public class CostApplyOrderStatusLogItemResponse
{
    /// <summary>
    /// 主键Id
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
    /// 排序
    /// </summary>
    public int OrderNo { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string? Remark { get; set; }

    /// <summary>
    /// 状态（1：启用；2：停用）
    /// </summary>
    public BaseStatus Status { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTime? CreateTime { get; set; }
}

/// <summary>
/// 费用报销订单状态更改日志记录信息
/// </summary>
[Description("费用报销订单状态更改日志记录信息"), DisplayName("费用报销订单状态更改日志记录信息")]
public class CostApplyOrderStatusLogResponse : CostApplyOrderStatusLogItemResponse
{
    /// <summary>
    /// 检索码
    /// </summary>
    public string? RetrievalCode { get; set; }

    /// <summary>
    /// 更新时间
    /// </summary>
    public DateTime? ModifyTime { get; set; }
}
