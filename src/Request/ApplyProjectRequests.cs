namespace Rendanix.Reimbursement.Request;

/// <summary>
/// 报销项目信息分页请求
/// </summary>
[Description("报销项目信息分页请求"), DisplayName("报销项目信息分页请求")]
public class PageApplyProjectRequest : PageRequest
{
    /// <summary>
    /// 项目编码（精确匹配）
    /// </summary>
    public string? ItemCoding { get; set; }

    /// <summary>
    /// 项目名称（精确匹配）
    /// </summary>
    public string? ItemName { get; set; }
}

/// <summary>
/// 报销项目信息列表请求
/// </summary>
[Description("报销项目信息列表请求"), DisplayName("报销项目信息列表请求")]
public class ListApplyProjectRequest
{
    /// <summary>
    /// 项目编码（精确匹配）
    /// </summary>
    public string? ItemCoding { get; set; }

    /// <summary>
    /// 项目名称（精确匹配）
    /// </summary>
    public string? ItemName { get; set; }
}

/// <summary>
/// 报销项目信息主键请求
/// </summary>
[Description("报销项目信息主键请求"), DisplayName("报销项目信息主键请求")]
public class KeyApplyProjectRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }
}

/// <summary>
/// 设置报销项目信息请求
/// </summary>
[Description("设置报销项目信息请求"), DisplayName("设置报销项目信息请求")]
public class SetApplyProjectRequest
{
    /// <summary>
    /// 主键Id（0：新增）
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
