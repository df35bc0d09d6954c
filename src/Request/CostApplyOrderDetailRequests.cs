namespace Rendanix.Reimbursement.Request;

/// <summary>
/// 设置费用报销订单费用明细信息请求
/// </summary>
[Description("设置费用报销订单费用明细信息请求"), DisplayName("设置费用报销订单费用明细信息请求")]
public class SetCostApplyOrderDetailRequest
{
    /// <summary>
    /// 主键Id（0：新增）
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 费用报销订单Id
    /// </summary>
    public long CostOrderId { get; set; }

    /// <summary>
    /// 费用产生科室ID
    /// </summary>
    public long OrgId { get; set; }

    /// <summary>
    /// 费用产生科室名称
    /// </summary>
    public string? OrgName { get; set; }

    /// <summary>
    /// 项目 ID
    /// </summary>
    public long ProjectId { get; set; }

    /// <summary>
    /// 费用类别
    /// </summary>
    public string? CostType { get; set; }

    /// <summary>
    /// 费用编码
    /// </summary>
    public string? CostCode { get; set; }

    /// <summary>
    /// 费用名称
    /// </summary>
    public string? CostName { get; set; }

    /// <summary>
    /// 费用医保编码
    /// </summary>
    public string? MedicareCode { get; set; }

    /// <summary>
    /// 费用医保名称
    /// </summary>
    public string? MedicareName { get; set; }

    /// <summary>
    /// 单价
    /// </summary>
    public decimal UnitPrice { get; set; }

    /// <summary>
    /// 单位（项、次、日、支等）
    /// </summary>
    public string? Unit { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// 总金额
    /// </summary>
    public decimal TotalMoney { get; set; }

    /// <summary>
    /// 医保类别（0：无；1：可报销；2：自费；99：其他）
    /// </summary>
    public MedicareType MedicareType { get; set; }

    /// <summary>
    /// 已经报销金额
    /// </summary>
    public decimal YetBackMoney { get; set; }

    /// <summary>
    /// 未报销金额
    /// </summary>
    public decimal NotBackMoney { get; set; }

    /// <summary>
    /// 收费时间
    /// </summary>
    public DateTime CostDate { get; set; }

    /// <summary>
    /// 收费人员名称
    /// </summary>
    public string? CostUserName { get; set; }

    /// <summary>
    /// 费用来源（0：住院；1：门诊；99：其他）
    /// </summary>
    public CostsRootIn CostsRootIn { get; set; }

    /// <summary>
    /// 二次报销比例（0-100）
    /// </summary>
    public decimal TwiceRatio { get; set; } = 100;

    /// <summary>
    /// 是否为从外部同步过来的数据
    /// </summary>
    public bool IsSynchronous { get; set; }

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

/// <summary>
/// 费用报销订单费用明细信息主键请求
/// </summary>
[Description("费用报销订单费用明细信息主键请求"), DisplayName("费用报销订单费用明细信息主键请求")]
public class KeyCostApplyOrderDetailRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }
}

/// <summary>
/// 设置医保类别请求
/// </summary>
[Description("设置医保类别请求"), DisplayName("设置医保类别请求")]
public class SetMedicareTypeRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 医保类别（0：无；1：可报销；2：自费；99：其他）
    /// </summary>
    public MedicareType MedicareType { get; set; }
}

/// <summary>
/// 设置二次报销比例请求
/// </summary>
[Description("设置二次报销比例请求"), DisplayName("设置二次报销比例请求")]
public class SetTwiceRatioRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 二次报销比例（0-100）
    /// </summary>
    public decimal TwiceRatio { get; set; }
}
