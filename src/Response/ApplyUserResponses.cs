namespace Rendanix.Reimbursement.Response;

/// <summary>
/// 报销对象信息列表项：本地列与病人库的个人信息
/// </summary>
[Description("报销对象信息列表项"), DisplayName("报销对象信息列表项")]
public class ApplyUserItemResponse
{
    /// <summary>
    /// 主键Id（0：尚未保存）
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 病人Id
    /// </summary>
    public long PatientId { get; set; }

    /// <summary>
    /// 病人姓名
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 证件类型
    /// </summary>
    public CardType CardType { get; set; }

    /// <summary>
    /// 证件号码
    /// </summary>
    public string? IdCardNum { get; set; }

    /// <summary>
    /// 关注级别（0：未关注；1：一般对象；2：重点对象）
    /// </summary>
    public ConcernLevel ConcernLevel { get; set; }

    /// <summary>
    /// 开户银行
    /// </summary>
    public string? OpeningBank { get; set; }

    /// <summary>
    /// 银行卡号
    /// </summary>
    public string? BankCardNo { get; set; }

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

    /// <summary>
    /// 出生日期
    /// </summary>
    public DateTime? BirthDate { get; set; }

    /// <summary>
    /// 性别
    /// </summary>
    public Gender Gender { get; set; }

    /// <summary>
    /// 电子邮箱
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// 手机号码
    /// </summary>
    public string? Phone { get; set; }

    /// <summary>
    /// 住址
    /// </summary>
    public string? Address { get; set; }

    /// <summary>
    /// 单位名称
    /// </summary>
    public string? CompanyName { get; set; }

    /// <summary>
    /// 职级
    /// </summary>
    public string? Rank { get; set; }

    /// <summary>
    /// 在职状态
    /// </summary>
    public int? EmploymentStatus { get; set; }

    /// <summary>
    /// 文化程度
    /// </summary>
    public string? CultureLevel { get; set; }

    /// <summary>
    /// 政治面貌
    /// </summary>
    public string? PoliticalStatus { get; set; }

    /// <summary>
    /// 毕业院校
    /// </summary>
    public string? College { get; set; }

    /// <summary>
    /// 紧急联系人
    /// </summary>
    public string? EmergencyContact { get; set; }

    /// <summary>
    /// 紧急联系电话
    /// </summary>
    public string? EmergencyPhone { get; set; }

    /// <summary>
    /// 紧急联系地址
    /// </summary>
    public string? EmergencyAddress { get; set; }

    /// <summary>
    /// 个人简介
    /// </summary>
    public string? Introduction { get; set; }
}

/// <summary>
/// 报销对象信息
/// </summary>
[Description("报销对象信息"), DisplayName("报销对象信息")]
public class ApplyUserResponse : ApplyUserItemResponse;

/// <summary>
/// 病人基础信息（是否为报销对象）
/// </summary>
[Description("病人基础信息"), DisplayName("病人基础信息")]
public class SimpleApplyUserResponse
{
    /// <summary>
    /// 病人Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 病人姓名
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 证件类型
    /// </summary>
    public CardType CardType { get; set; }

    /// <summary>
    /// 证件号码
    /// </summary>
    public string? IdCardNum { get; set; }

    /// <summary>
    /// 报销对象Id（0：不是报销对象）
    /// </summary>
    public long ApplyUserId { get; set; }

    /// <summary>
    /// 是否为报销对象
    /// </summary>
    public bool IsReimbTarget { get; set; }
}
