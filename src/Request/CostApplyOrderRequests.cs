namespace Rendanix.Reimbursement.Request;

/// <summary>
/// 设置费用报销订单信息请求
/// </summary>
[Description("设置费用报销订单信息请求"), DisplayName("设置费用报销订单信息请求")]
public class SetCostApplyOrderRequest
{
    /// <summary>
    /// 主键Id（0：新增，或按租户、病人与业务流水号匹配）
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 租户Id
    /// </summary>
    public long TenantId { get; set; }

    /// <summary>
    /// 报销对象Id
    /// </summary>
    public long ApplyUserId { get; set; }

    /// <summary>
    /// 费用报销订单编号
    /// </summary>
    public string? OrderCode { get; set; }

    /// <summary>
    /// 住院病人或门诊病人数据ID
    /// </summary>
    public long PatientId { get; set; }

    /// <summary>
    /// 病人姓名
    /// </summary>
    public string? PatientName { get; set; }

    /// <summary>
    /// 床位名称
    /// </summary>
    public string? BedName { get; set; }

    /// <summary>
    /// 病人年龄
    /// </summary>
    public string? Age { get; set; }

    /// <summary>
    /// 出生日期
    /// </summary>
    public DateTime BirthDate { get; set; }

    /// <summary>
    /// 病人性别（0：其他；1：男；2：女）
    /// </summary>
    public Gender Gender { get; set; }

    /// <summary>
    /// 诊断结果
    /// </summary>
    public string? Diagenose { get; set; }

    /// <summary>
    /// 办理入院时间
    /// </summary>
    public DateTime InHospatilDate { get; set; }

    /// <summary>
    /// 出院时间
    /// </summary>
    public DateTime OutHospatilDate { get; set; }

    /// <summary>
    /// 报销对象所属机构ID
    /// </summary>
    public long OrgId { get; set; }

    /// <summary>
    /// 就诊/住院科室名称
    /// </summary>
    public string? OrgName { get; set; }

    /// <summary>
    /// 费用来源（0：住院；1：门诊；99：其他）
    /// </summary>
    public CostsRootIn CostsRootIn { get; set; }

    /// <summary>
    /// 业务流水号
    /// </summary>
    public string? BusinessNo { get; set; }

    /// <summary>
    /// 医疗机构类型
    /// </summary>
    public string? MedicalInstitutionsType { get; set; }

    /// <summary>
    /// 医疗机构名称
    /// </summary>
    public string? MedicalInstitutionsName { get; set; }

    /// <summary>
    /// 医疗保险类型
    /// </summary>
    public string? MedicalInsuranceType { get; set; }

    /// <summary>
    /// 总金额
    /// </summary>
    public decimal TotalMoney { get; set; }

    /// <summary>
    /// 统筹基金支付金额
    /// </summary>
    public decimal ConsolidatedFundPay { get; set; }

    /// <summary>
    /// 其他支付金额
    /// </summary>
    public decimal OtherPay { get; set; }

    /// <summary>
    /// 个人现金支付金额
    /// </summary>
    public decimal OneSelfCashPay { get; set; }

    /// <summary>
    /// 个人自费金额
    /// </summary>
    public decimal OneSelfPay { get; set; }

    /// <summary>
    /// 复核人
    /// </summary>
    public string? Reviewer { get; set; }

    /// <summary>
    /// 收款人
    /// </summary>
    public string? Payee { get; set; }

    /// <summary>
    /// 结算时间
    /// </summary>
    public DateTime CutoffTime { get; set; }

    /// <summary>
    /// 报销订单创建时间
    /// </summary>
    public DateTime ApplyCreateDate { get; set; }

    /// <summary>
    /// 报销时间
    /// </summary>
    public DateTime ApplyDate { get; set; }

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
/// 费用报销订单信息主键请求
/// </summary>
[Description("费用报销订单信息主键请求"), DisplayName("费用报销订单信息主键请求")]
public class KeyCostApplyOrderRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }
}

/// <summary>
/// 设置性别请求
/// </summary>
[Description("设置性别请求"), DisplayName("设置性别请求")]
public class SetGenderRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 性别（0：其他；1：男；2：女）
    /// </summary>
    public Gender Gender { get; set; }
}

/// <summary>
/// 设置费用来源请求
/// </summary>
[Description("设置费用来源请求"), DisplayName("设置费用来源请求")]
public class SetCostsRootInRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 费用来源（0：住院；1：门诊；99：其他）
    /// </summary>
    public CostsRootIn CostsRootIn { get; set; }
}

/// <summary>
/// 更改报销单流程状态请求：订单的状态与一条状态日志
/// </summary>
[Description("更改报销单流程状态请求"), DisplayName("更改报销单流程状态请求")]
public class ChangeOrderStatusRequest
{
    /// <summary>
    /// 费用报销订单Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 流程状态（0：待报销；1：申请中；2：审核中；3：审核通过；4：审核失败；5：撤销申请；6：已报销）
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
    /// 审核意见
    /// </summary>
    public string? AuditOpinion { get; set; }
}
