namespace Rendanix.Reimbursement.DataEntity;

/// <summary>
/// 费用报销订单状态更改日志记录信息数据模型实体类
/// </summary>
[Table("CostApplyOrderStatusLog")]
[SugarTable("CostApplyOrderStatusLog", "费用报销订单状态更改日志记录信息表")]
[SugarIndex("index_{table}_tid", nameof(TenantId), OrderByType.Asc), SugarIndex("index_{table}_oid", nameof(CostOrderId), OrderByType.Asc, "CreateTime", OrderByType.Asc), SugarIndex("index_{table}_CT", "CreateTime", SqlSugar.OrderByType.Asc)]
[SysTable]
[Serializable]
[Description("费用报销订单状态更改日志记录信息数据模型实体类")]
[DisplayName("费用报销订单状态更改日志记录信息数据模型实体类")]
public class CostApplyOrderStatusLog : IDataEntity, IRetrieval, IRemark, IOrder, IBaseStatus, ITenantId
{
    /// <summary>
    /// 主键Id
    /// </summary>
    [Key]
    [Required]
    [SugarColumn(ColumnDescription = "主键Id", IsPrimaryKey = true), Display(Name = "主键Id")]
    [DisplayName("主键Id")]
    public virtual long Id { get; set; }

    /// <summary>
    /// 租户Id
    /// </summary>
    [SugarColumn(ColumnDescription = "租户Id", DefaultValue = "0", IsOnlyIgnoreUpdate = true), Display(Name = "租户Id")]
    [DisplayName("租户Id")]
    public virtual long TenantId { get; set; }

    /// <summary>
    /// 费用报销订单Id
    /// </summary>
    [SugarColumn(ColumnDescription = "费用报销订单Id", DefaultValue = "0"), Display(Name = "费用报销订单Id")]
    [DisplayName("费用报销订单Id")]
    [ForeignKey(nameof(CostApplyOrder), nameof(CostApplyOrder.Id), Update = ForeignKeyRule.NoAction, Delete = ForeignKeyRule.NoAction, IsCheck = false, IsReplication = false)]
    public virtual long CostOrderId { get; set; }

    /// <summary>
    /// 变化前状态值
    /// </summary>
    [SugarColumn(ColumnDescription = "变化前状态值", DefaultValue = "0"), Display(Name = "变化前状态值")]
    [DisplayName("变化前状态值")]
    public virtual OrderStatus BeforOrderStatus { get; set; }

    /// <summary>
    /// 当前状态值
    /// </summary>
    [SugarColumn(ColumnDescription = "当前状态值", DefaultValue = "0"), Display(Name = "当前状态值")]
    [DisplayName("当前状态值")]
    public virtual OrderStatus OrderStatus { get; set; }

    /// <summary>
    /// 审核人员账号
    /// </summary>
    [SugarColumn(ColumnDescription = "审核人员账号", DefaultValue = "", Length = 16), Display(Name = "审核人员账号"), MaxLength(16)]
    [DisplayName("审核人员账号")]
    public virtual string? AudioAccount { get; set; }

    /// <summary>
    /// 审核人员真实姓名
    /// </summary>
    [SugarColumn(ColumnDescription = "审核人员真实姓名", DefaultValue = "", Length = 8), Display(Name = "审核人员真实姓名"), MaxLength(8)]
    [DisplayName("审核人员真实姓名")]
    public virtual string? AudioName { get; set; }

    /// <summary>
    /// 审核时间
    /// </summary>
    [SugarColumn(ColumnDescription = "审核时间", DefaultValue = "1753-01-01 00:00:00"), Display(Name = "审核时间")]
    [DisplayName("审核时间")]
    public virtual DateTime AudioDate { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    [SugarColumn(ColumnDescription = "审核意见", DefaultValue = "", Length = 512), Display(Name = "审核意见"), MaxLength(512)]
    [DisplayName("审核意见")]
    public virtual string? AuditOpinion { get; set; }

    /// <summary>
    /// 检索码
    /// </summary>
    [SugarColumn(ColumnDescription = "检索码", DefaultValue = "", Length = 16), Display(Name = "检索码"), MaxLength(16)]
    [DisplayName("检索码")]
    public virtual string? RetrievalCode { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    [SugarColumn(ColumnDescription = "排序", DefaultValue = "100"), Display(Name = "排序")]
    [DisplayName("排序")]
    public virtual int OrderNo { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    [SugarColumn(ColumnDescription = "备注", DefaultValue = "", Length = 128), Display(Name = "备注"), MaxLength(128)]
    [DisplayName("备注")]
    public virtual string? Remark { get; set; }

    /// <summary>
    /// 状态（1：启用；2：停用）
    /// </summary>
    [SugarColumn(ColumnDescription = "状态（1：启用；2：停用）", DefaultValue = "1"), Display(Name = "状态")]
    [DisplayName("状态")]
    public virtual BaseStatus Status { get; set; }

    /// <summary>
    /// 创建者姓名
    /// </summary>
    [SugarColumn(ColumnDescription = "创建者姓名", DefaultValue = "", Length = 64, IsOnlyIgnoreUpdate = true), Display(Name = "创建者姓名"), MaxLength(64)]
    [DisplayName("创建者姓名")]
    public virtual string? CreateUserName { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    [SugarColumn(ColumnDescription = "创建时间", IsOnlyIgnoreUpdate = true), Display(Name = "创建时间")]
    [DisplayName("创建时间")]
    public virtual DateTime? CreateTime { get; set; }

    /// <summary>
    /// 创建者Id
    /// </summary>
    [SugarColumn(ColumnDescription = "创建者Id", DefaultValue = "0", IsOnlyIgnoreUpdate = true), Display(Name = "创建者Id")]
    [DisplayName("创建者Id")]
    public virtual long CreateBy { get; set; }

    /// <summary>
    /// 创建者
    /// </summary>
    [SqlSugar.Navigate(SqlSugar.NavigateType.OneToOne, nameof(CreateBy)), Display(Name = "创建者")]
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    [DisplayName("创建者")]
    public virtual User CreateUser { get; set; }

    /// <summary>
    /// 修改者姓名
    /// </summary>
    [SugarColumn(ColumnDescription = "修改者姓名", DefaultValue = "", Length = 64), Display(Name = "修改者姓名"), MaxLength(64)]
    [DisplayName("修改者姓名")]
    public virtual string? ModifyUserName { get; set; }

    /// <summary>
    /// 修改者Id
    /// </summary>
    [SugarColumn(ColumnDescription = "修改者Id", DefaultValue = "0"), Display(Name = "修改者Id")]
    [DisplayName("修改者Id")]
    public virtual long ModifyBy { get; set; }

    /// <summary>
    /// 修改者
    /// </summary>
    [SqlSugar.Navigate(SqlSugar.NavigateType.OneToOne, nameof(ModifyBy)), Display(Name = "修改者")]
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    [DisplayName("修改者")]
    public virtual User? ModifyUser { get; set; }

    /// <summary>
    /// 更新时间
    /// </summary>
    [SugarColumn(ColumnDescription = "更新时间"), Display(Name = "更新时间")]
    [DisplayName("更新时间")]
    public virtual DateTime? ModifyTime { get; set; }

    /// <summary>
    /// 软删除
    /// </summary>
    [SugarColumn(ColumnDescription = "软删除", DefaultValue = "0"), Display(Name = "软删除")]
    [DisplayName("软删除")]
    public virtual bool IsDeleted { get; set; }

    /// <summary>
    /// 费用报销订单
    /// </summary>
    [SqlSugar.Navigate(SqlSugar.NavigateType.OneToOne, nameof(CostOrderId)), Display(Name = "费用报销订单")]
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    [DisplayName("费用报销订单")]
    public virtual CostApplyOrder? CostOrder { get; set; }
}
