namespace Rendanix.Reimbursement.DataEntity;

/// <summary>
/// 费用报销订单费用明细信息数据模型实体类
/// </summary>
[Table("CostApplyOrderDetail")]
[SugarTable("CostApplyOrderDetail", "费用报销订单费用明细信息表")]
[SugarIndex("index_{table}_oid", nameof(CostOrderId), OrderByType.Asc, "CreateTime", OrderByType.Asc), SugarIndex("index_{table}_pid", nameof(ProjectId), OrderByType.Asc), SugarIndex("index_{table}_CT", "CreateTime", SqlSugar.OrderByType.Asc)]
[SysTable]
[Serializable]
[Description("费用报销订单费用明细信息数据模型实体类")]
[DisplayName("费用报销订单费用明细信息数据模型实体类")]
public class CostApplyOrderDetail : IDataEntity, ISynchronousItem, ICostsRootIn, IRetrieval, IMedicareType, IRemark, IOrder, IBaseStatus, IOrgId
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
    /// 费用报销订单Id
    /// </summary>
    [SugarColumn(ColumnDescription = "费用报销订单Id", DefaultValue = "0"), Display(Name = "费用报销订单Id")]
    [DisplayName("费用报销订单Id")]
    [ForeignKey(nameof(CostApplyOrder), nameof(CostApplyOrder.Id), Update = ForeignKeyRule.NoAction, Delete = ForeignKeyRule.NoAction, IsCheck = false, IsReplication = false)]
    public virtual long CostOrderId { get; set; }

    /// <summary>
    /// 费用产生科室ID，三方厂家数据机构数据唯一标识
    /// </summary>
    [SugarColumn(ColumnDescription = "费用产生科室ID，三方厂家数据机构数据唯一标识", DefaultValue = "0"), Display(Name = "费用产生科室ID，三方厂家数据机构数据唯一标识")]
    [DisplayName("费用产生科室ID，三方厂家数据机构数据唯一标识")]
    public virtual long OrgId { get; set; }

    /// <summary>
    ///  费用产生科室名称
    /// </summary>
    [SugarColumn(ColumnDescription = "费用产生科室名称", DefaultValue = "", Length = 32), Display(Name = "费用产生科室名称"), MaxLength(32)]
    [DisplayName("费用产生科室名称")]
    public virtual string? OrgName { get; set; }

    /// <summary>
    /// 项目 ID
    /// </summary>
    [SugarColumn(ColumnDescription = "项目 ID", DefaultValue = "0"), Display(Name = "项目 ID")]
    [DisplayName("项目 ID")]
    [ForeignKey(nameof(ApplyProject), nameof(ApplyProject.Id), Update = ForeignKeyRule.NoAction, Delete = ForeignKeyRule.NoAction, IsCheck = false, IsReplication = false)]
    public virtual long ProjectId { get; set; }

    /// <summary>
    /// 费用类别
    /// </summary>
    [SugarColumn(ColumnDescription = "费用类别", DefaultValue = "", Length = 16), Display(Name = "费用类别"), MaxLength(16)]
    [DisplayName("费用类别")]
    public virtual string? CostType { get; set; }

    /// <summary>
    /// 费用编码
    /// </summary>
    [SugarColumn(ColumnDescription = "费用编码", DefaultValue = "", Length = 32), Display(Name = "费用编码"), MaxLength(32)]
    [DisplayName("费用编码")]
    public virtual string? CostCode { get; set; }

    /// <summary>
    /// 费用名称
    /// </summary>
    [SugarColumn(ColumnDescription = "费用名称", DefaultValue = "", Length = 256), Display(Name = "费用名称"), MaxLength(256)]
    [DisplayName("费用名称")]
    public virtual string? CostName { get; set; }

    /// <summary>
    /// 费用医保编码
    /// </summary>
    [SugarColumn(ColumnDescription = "费用医保编码", DefaultValue = "", Length = 128), Display(Name = "费用医保编码"), MaxLength(128)]
    [DisplayName("费用医保编码")]
    public virtual string? MedicareCode { get; set; }

    /// <summary>
    /// 费用医保名称
    /// </summary>
    [SugarColumn(ColumnDescription = "费用医保名称", DefaultValue = "", Length = 256), Display(Name = "费用医保名称"), MaxLength(256)]
    [DisplayName("费用医保名称")]
    public virtual string? MedicareName { get; set; }

    /// <summary>
    /// 单价
    /// </summary>
    [SugarColumn(ColumnDescription = "单价", DefaultValue = "0", Length = 18, DecimalDigits = 4), Display(Name = "单价")]
    [DisplayName("单价")]
    public virtual decimal UnitPrice { get; set; }
    /// <summary>
    /// 单位
    /// </summary>
    [SugarColumn(ColumnDescription = "单位（项、次、日、支等）", DefaultValue = "", Length = 8), Display(Name = "单位"), MaxLength(8)]
    [DisplayName("单位")]
    public virtual string? Unit { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    [SugarColumn(ColumnDescription = "数量", DefaultValue = "0", Length = 18, DecimalDigits = 4), Display(Name = "数量")]
    [DisplayName("数量")]
    public virtual decimal Quantity { get; set; }

    /// <summary>
    /// 总金额
    /// </summary>
    [SugarColumn(ColumnDescription = "总金额", DefaultValue = "0", Length = 18, DecimalDigits = 4), Display(Name = "总金额")]
    [DisplayName("总金额")]
    public virtual decimal TotalMoney { get; set; }

    /// <summary>
    /// 医保类别
    /// </summary>
    [SugarColumn(ColumnDescription = "医保类别（0：无；1：可报销；2：自费；99：其他）", DefaultValue = "0"), Display(Name = "医保类别")]
    [DisplayName("医保类别")]
    public virtual MedicareType MedicareType { get; set; }

    /// <summary>
    /// 已经报销金额
    /// </summary>
    [SugarColumn(ColumnDescription = "已经报销金额", DefaultValue = "0", Length = 18, DecimalDigits = 4), Display(Name = "已经报销金额")]
    [DisplayName("已经报销金额")]
    public virtual decimal YetBackMoney { get; set; }

    /// <summary>
    /// 未报销金额
    /// </summary>
    [SugarColumn(ColumnDescription = "未报销金额", DefaultValue = "0", Length = 18, DecimalDigits = 4), Display(Name = "未报销金额")]
    [DisplayName("未报销金额")]
    public virtual decimal NotBackMoney { get; set; }

    /// <summary>
    /// 收费时间
    /// </summary>
    [SugarColumn(ColumnDescription = "收费时间", DefaultValue = "1753-01-01 00:00:00"), Display(Name = "收费时间")]
    [DisplayName("收费时间")]
    public virtual DateTime CostDate { get; set; }

    /// <summary>
    /// 收费人员名称
    /// </summary>
    [SugarColumn(ColumnDescription = "收费人员名称", DefaultValue = "", Length = 16), Display(Name = "收费人员名称"), MaxLength(16)]
    [DisplayName("收费人员名称")]
    public virtual string? CostUserName { get; set; }

    /// <summary>
    /// 费用来源
    /// </summary>
    [SugarColumn(ColumnDescription = "费用来源（0：住院；1：门诊；99：其他）", DefaultValue = "0"), Display(Name = "费用来源")]
    [DisplayName("费用来源")]
    public virtual CostsRootIn CostsRootIn { get; set; }

    /// <summary>
    /// 二次报销比例
    /// </summary>
    [SugarColumn(ColumnDescription = "二次报销比例（0-100）", DefaultValue = "100", Length = 10, DecimalDigits = 4), Display(Name = "二次报销比例")]
    [DisplayName("二次报销比例")]
    public virtual decimal TwiceRatio { get; set; }

    /// <summary>
    /// 二次报销费用
    /// </summary>
    [SugarColumn(ColumnDescription = "二次报销费用", DefaultValue = "100", Length = 10, DecimalDigits = 4), Display(Name = "二次报销费用")]
    [DisplayName("二次报销费用")]
    public virtual decimal TwiceCost { get; set; }

    /// <summary>
    /// 二次报销标记类型
    /// </summary>
    [SugarColumn(ColumnDescription = "二次报销标记类型（0：无标记；1：自动标记；2：手动标记）", DefaultValue = "0"), Display(Name = "二次报销标记类型")]
    [DisplayName("二次报销标记类型")]
    public virtual ReimbSignType SignType { get; set; }

    /// <summary>
    /// 是否为从外部同步过来的数据
    /// </summary>
    [SugarColumn(ColumnDescription = "是否为从外部同步过来的数据", DefaultValue = "0"), Display(Name = "是否为从外部同步过来的数据")]
    [DisplayName("是否为从外部同步过来的数据")]
    public virtual bool IsSynchronous { get; set; }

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
    /// 项目 
    /// </summary>
    [SqlSugar.Navigate(SqlSugar.NavigateType.OneToOne, nameof(ProjectId)), Display(Name = "项目 ")]
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    [DisplayName("项目 ")]
    public virtual ApplyProject? Project { get; set; }

    /// <summary>
    /// 费用报销订单
    /// </summary>
    [SqlSugar.Navigate(SqlSugar.NavigateType.OneToOne, nameof(CostOrderId)), Display(Name = "费用报销订单")]
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    [DisplayName("费用报销订单")]
    public virtual CostApplyOrder? CostOrder { get; set; }
}
