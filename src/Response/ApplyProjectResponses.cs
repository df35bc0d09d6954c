namespace Rendanix.Reimbursement.Response;

/// <summary>
/// 报销项目信息列表项
/// </summary>
[Description("报销项目信息列表项"), DisplayName("报销项目信息列表项")]
public class ApplyProjectItemResponse
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 分类编码
    /// </summary>
    public string? ClassificationCode { get; set; }

    /// <summary>
    /// 分类名称
    /// </summary>
    public string? ClassificationName { get; set; }

    /// <summary>
    /// 药品类别
    /// </summary>
    public string? DrugType { get; set; }

    /// <summary>
    /// 项目编码
    /// </summary>
    public string? ItemCoding { get; set; }

    /// <summary>
    /// 项目名称
    /// </summary>
    public string? ItemName { get; set; }

    /// <summary>
    /// 报销比例
    /// </summary>
    public decimal Ratio { get; set; }

    /// <summary>
    /// 二次报销比例（0-100）
    /// </summary>
    public decimal TwiceRatio { get; set; }

    /// <summary>
    /// 启用时间
    /// </summary>
    public DateTime ActiveTime { get; set; }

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

    /// <summary>
    /// 更新时间
    /// </summary>
    public DateTime? ModifyTime { get; set; }
}

/// <summary>
/// 报销项目信息
/// </summary>
[Description("报销项目信息"), DisplayName("报销项目信息")]
public class ApplyProjectResponse : ApplyProjectItemResponse
{
    /// <summary>
    /// 创建者姓名
    /// </summary>
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 修改者姓名
    /// </summary>
    public string? ModifyUserName { get; set; }
}

/// <summary>
/// 报销项目基础信息
/// </summary>
[Description("报销项目基础信息"), DisplayName("报销项目基础信息")]
public class SimpleApplyProjectResponse
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 项目编码
    /// </summary>
    public string? ItemCoding { get; set; }

    /// <summary>
    /// 项目名称
    /// </summary>
    public string? ItemName { get; set; }

    /// <summary>
    /// 二次报销比例（0-100）
    /// </summary>
    public decimal TwiceRatio { get; set; }

    /// <summary>
    /// 状态（1：启用；2：停用）
    /// </summary>
    public BaseStatus Status { get; set; }
}
