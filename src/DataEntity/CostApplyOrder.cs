using Furion.DatabaseAccessor;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System;
using Rendanix.Model;
using SqlSugar;

namespace Rendanix.Reimbursement.DataEntity
{
    /// <summary>
    /// 费用报销订单信息数据模型实体类
    /// </summary>
    [Serializable]
    [SugarTable("CostApplyOrder", "费用报销订单信息表")]
    [Table("CostApplyOrder")]
    [SysTable]
    [Description("费用报销订单信息数据模型实体类")]
    [DisplayName("费用报销订单信息数据模型实体类")]
    [SugarIndex("index_{table}_tid", nameof(TenantId), OrderByType.Asc, false)]
    [SugarIndex("index_{table}_uid", nameof(ApplyUserId), OrderByType.Asc, nameof(CreateTime), OrderByType.Asc, false)]
    [SugarIndex("index_{table}_pid", nameof(PatientId), OrderByType.Asc, nameof(CreateTime), OrderByType.Asc, false)]
    [SugarIndex("index_{table}_tpb", nameof(TenantId), OrderByType.Asc, nameof(PatientId), OrderByType.Asc, nameof(BusinessNo), OrderByType.Asc, true)]
    [SugarIndex("index_{table}_CT", nameof(CreateTime), OrderByType.Asc, false)]
    public class CostApplyOrder : IDataEntity, IGender, ISynchronousItem, ICostsRootIn, IRetrieval, IRemark, IOrder, IBaseStatus, IOrgId, ITenantId
    {
        /// <summary>
        /// 主键Id
        /// </summary>
		[Required, Key]
        [DisplayName("主键Id")]
        [Display(Name = "主键Id")]
        [SugarColumn(IsPrimaryKey = true, ColumnDescription = "主键Id")]
		public virtual long Id { get; set; }

        /// <summary>
        /// 租户Id
        /// </summary>
		[DisplayName("租户Id")]
        [Display(Name = "租户Id")]
        [SugarColumn(IsOnlyIgnoreUpdate = true, ColumnDescription = "租户Id", DefaultValue = "0")]
		public virtual long TenantId { get; set; }

        /// <summary>
        /// 报销对象Id
        /// </summary>
		[DisplayName("报销对象Id")]
        [Display(Name = "报销对象Id")]
        [SugarColumn(ColumnDescription = "报销对象Id", DefaultValue = "0")]
		[System.ForeignKey("ApplyUser", "Id")]
		public virtual long ApplyUserId { get; set; }

        /// <summary>
        /// 费用报销订单编号（规则：租户简码-日期年月日-自然数排序；如：YY-202412251、YY-202412252）
        /// </summary>
		[DisplayName("费用报销订单编号")]
        [Display(Name = "费用报销订单编号")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "费用报销订单编号（规则：租户简码-日期年月日-自然数排序；如：YY-202412251、YY-202412252）", Length = 64, DefaultValue = "")]
		public virtual string OrderCode { get; set; }

        /// <summary>
        /// 住院病人或门诊病人数据ID（对应PatientBeHospialized的主键 或者 PatientOutService的主键）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写或可以为空】
        /// </summary>
		[DisplayName("住院病人或门诊病人数据ID")]
        [Display(Name = "住院病人或门诊病人数据ID")]
        [SugarColumn(ColumnDescription = "住院病人或门诊病人数据ID（对应PatientBeHospialized的主键 或者 PatientOutService的主键）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写或可以为空】", DefaultValue = "0")]
		public virtual long PatientId { get; set; }

        /// <summary>
        /// 病人姓名（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("病人姓名")]
        [Display(Name = "病人姓名")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "病人姓名（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 32, DefaultValue = "")]
		public virtual string PatientName { get; set; }

        /// <summary>
        /// 床位名称（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("床位名称")]
        [Display(Name = "床位名称")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "床位名称（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 32, DefaultValue = "")]
		public virtual string BedName { get; set; }

        /// <summary>
        /// 病人年龄（1岁、3天、1岁2月、32）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("病人年龄")]
        [Display(Name = "病人年龄")]
        [MaxLength(16)]
        [SugarColumn(ColumnDescription = "病人年龄（1岁、3天、1岁2月、32）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", Length = 16, DefaultValue = "")]
		public virtual string Age { get; set; }

        /// <summary>
        /// 出生日期（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("出生日期")]
        [Display(Name = "出生日期")]
        [SugarColumn(ColumnDescription = "出生日期（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime BirthDate { get; set; }

        /// <summary>
        /// 病人性别（0：其他；1：男；2：女）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("病人性别")]
        [Display(Name = "病人性别")]
        [SugarColumn(ColumnDescription = "病人性别（0：其他；1：男；2：女）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", DefaultValue = "0")]
		public virtual Gender Gender { get; set; }

        /// <summary>
        /// 诊断结果（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("诊断结果")]
        [Display(Name = "诊断结果")]
        [MaxLength(1024)]
        [SugarColumn(ColumnDescription = "诊断结果（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 1024, DefaultValue = "")]
		public virtual string Diagenose { get; set; }

        /// <summary>
        /// 办理入院时间（大厅入院时间）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("办理入院时间")]
        [Display(Name = "办理入院时间")]
        [SugarColumn(ColumnDescription = "办理入院时间（大厅入院时间）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime InHospatilDate { get; set; }

        /// <summary>
        /// 出院时间（办理出院结算时间）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("出院时间")]
        [Display(Name = "出院时间")]
        [SugarColumn(ColumnDescription = "出院时间（办理出院结算时间）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime OutHospatilDate { get; set; }

        /// <summary>
        /// 报销对象所属机构ID
        /// </summary>
		[DisplayName("报销对象所属机构ID")]
        [Display(Name = "报销对象所属机构ID")]
        [SugarColumn(ColumnDescription = "报销对象所属机构ID", DefaultValue = "0")]
		public virtual long OrgId { get; set; }

        /// <summary>
        /// 就诊/住院科室名称（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("就诊/住院科室名称")]
        [Display(Name = "就诊/住院科室名称")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "就诊/住院科室名称（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 64, DefaultValue = "")]
		public virtual string OrgName { get; set; }

        /// <summary>
        /// 费用来源（0：住院；1：门诊；99：其他）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("费用来源")]
        [Display(Name = "费用来源")]
        [SugarColumn(ColumnDescription = "费用来源（0：住院；1：门诊；99：其他）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", DefaultValue = "0")]
		public virtual CostsRootIn CostsRootIn { get; set; }

        /// <summary>
        /// 业务流水号（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("业务流水号")]
        [Display(Name = "业务流水号")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "业务流水号（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 64, DefaultValue = "")]
		public virtual string BusinessNo { get; set; }

        /// <summary>
        /// 医疗机构类型（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("医疗机构类型")]
        [Display(Name = "医疗机构类型")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "医疗机构类型（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 64, DefaultValue = "")]
		public virtual string MedicalInstitutionsType { get; set; }

        /// <summary>
        /// 医疗机构名称（收款单位）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("医疗机构名称")]
        [Display(Name = "医疗机构名称")]
        [MaxLength(128)]
        [SugarColumn(ColumnDescription = "医疗机构名称（收款单位）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", Length = 128, DefaultValue = "")]
		public virtual string MedicalInstitutionsName { get; set; }

        /// <summary>
        /// 医疗保险类型（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("医疗保险类型")]
        [Display(Name = "医疗保险类型")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "医疗保险类型（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 64, DefaultValue = "")]
		public virtual string MedicalInsuranceType { get; set; }

        /// <summary>
        /// 总金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("总金额")]
        [Display(Name = "总金额")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "总金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 18, DefaultValue = "0")]
		public virtual decimal TotalMoney { get; set; }

        /// <summary>
        /// 统筹基金支付金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("统筹基金支付金额")]
        [Display(Name = "统筹基金支付金额")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "统筹基金支付金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 18, DefaultValue = "0")]
		public virtual decimal ConsolidatedFundPay { get; set; }

        /// <summary>
        /// 其他支付金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("其他支付金额")]
        [Display(Name = "其他支付金额")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "其他支付金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 18, DefaultValue = "0")]
		public virtual decimal OtherPay { get; set; }

        /// <summary>
        /// 个人现金支付金额（只要涉及到个人支付了钱出去，该字段不能为0；同时，二次报销的依据也是根据该字段不为0）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】
        /// </summary>
		[DisplayName("个人现金支付金额")]
        [Display(Name = "个人现金支付金额")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "个人现金支付金额（只要涉及到个人支付了钱出去，该字段不能为0；同时，二次报销的依据也是根据该字段不为0）【从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写】", Length = 18, DefaultValue = "0")]
		public virtual decimal OneSelfCashPay { get; set; }

        /// <summary>
        /// 个人自费金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("个人自费金额")]
        [Display(Name = "个人自费金额")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "个人自费金额（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 18, DefaultValue = "0")]
		public virtual decimal OneSelfPay { get; set; }

        /// <summary>
        /// 复核人（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("复核人")]
        [Display(Name = "复核人")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "复核人（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 32, DefaultValue = "")]
		public virtual string Reviewer { get; set; }

        /// <summary>
        /// 收款人（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("收款人")]
        [Display(Name = "收款人")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "收款人（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", Length = 32, DefaultValue = "")]
		public virtual string Payee { get; set; }

        /// <summary>
        /// 结算时间（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）
        /// </summary>
		[DisplayName("结算时间")]
        [Display(Name = "结算时间")]
        [SugarColumn(ColumnDescription = "结算时间（从数据中心同步来的，如果是同步的不允许修改，外市的由经办人填写）", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime CutoffTime { get; set; }

        /// <summary>
        /// 二次报销费用
        /// </summary>
		[DisplayName("二次报销费用")]
        [Display(Name = "二次报销费用")]
        [SugarColumn(DecimalDigits = 4, ColumnDescription = "二次报销费用", Length = 18, DefaultValue = "0")]
		public virtual decimal TwiceApplyCost { get; set; }

        /// <summary>
        /// 报销订单创建时间
        /// </summary>
		[DisplayName("报销订单创建时间")]
        [Display(Name = "报销订单创建时间")]
        [SugarColumn(ColumnDescription = "报销订单创建时间", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime ApplyCreateDate { get; set; }

        /// <summary>
        /// 报销时间
        /// </summary>
		[DisplayName("报销时间")]
        [Display(Name = "报销时间")]
        [SugarColumn(ColumnDescription = "报销时间", DefaultValue = "1753-01-01 00:00:00")]
		public virtual DateTime ApplyDate { get; set; }

        /// <summary>
        /// 流程状态（0：待报销；1：申请中；2：审核中；3：审核通过；4：审核失败；5：撤销申请；6：已报销）
        /// </summary>
		[DisplayName("流程状态")]
        [Display(Name = "流程状态")]
        [SugarColumn(ColumnDescription = "流程状态（0：待报销；1：申请中；2：审核中；3：审核通过；4：审核失败；5：撤销申请；6：已报销）", DefaultValue = "0")]
		public virtual OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// 是否为从外部同步过来的数据
        /// </summary>
		[DisplayName("是否为从外部同步过来的数据")]
        [Display(Name = "是否为从外部同步过来的数据")]
        [SugarColumn(ColumnDescription = "是否为从外部同步过来的数据", DefaultValue = "0")]
		public virtual bool IsSynchronous { get; set; }

        /// <summary>
        /// 检索码
        /// </summary>
		[DisplayName("检索码")]
        [Display(Name = "检索码")]
        [MaxLength(16)]
        [SugarColumn(ColumnDescription = "检索码", Length = 16, DefaultValue = "")]
		public virtual string RetrievalCode { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
		[DisplayName("排序")]
        [Display(Name = "排序")]
        [SugarColumn(ColumnDescription = "排序", DefaultValue = "100")]
		public virtual int OrderNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
		[DisplayName("备注")]
        [Display(Name = "备注")]
        [MaxLength(128)]
        [SugarColumn(ColumnDescription = "备注", Length = 128, DefaultValue = "")]
		public virtual string Remark { get; set; }

        /// <summary>
        /// 状态（1：启用；2：停用）
        /// </summary>
		[DisplayName("状态")]
        [Display(Name = "状态")]
        [SugarColumn(ColumnDescription = "状态（1：启用；2：停用）", DefaultValue = "1")]
		public virtual Model.BaseStatus Status { get; set; }

        /// <summary>
        /// 创建者姓名
        /// </summary>
		[DisplayName("创建者姓名")]
        [Display(Name = "创建者姓名")]
        [MaxLength(64)]
        [SugarColumn(IsOnlyIgnoreUpdate = true, ColumnDescription = "创建者姓名", Length = 64, DefaultValue = "")]
		public virtual string CreateUserName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
		[DisplayName("创建时间")]
        [Display(Name = "创建时间")]
        [SugarColumn(IsOnlyIgnoreUpdate = true, ColumnDescription = "创建时间")]
		public virtual DateTime? CreateTime { get; set; }

        /// <summary>
        /// 创建者Id
        /// </summary>
		[DisplayName("创建者Id")]
        [Display(Name = "创建者Id")]
        [SugarColumn(IsOnlyIgnoreUpdate = true, ColumnDescription = "创建者Id", DefaultValue = "0")]
		public virtual long CreateBy { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
		[DisplayName("创建者")]
        [Display(Name = "创建者")]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
        [Navigate(NavigateType.OneToOne, nameof(CreateBy))]
		public virtual User CreateUser { get; set; }

        /// <summary>
        /// 修改者姓名
        /// </summary>
		[DisplayName("修改者姓名")]
        [Display(Name = "修改者姓名")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "修改者姓名", Length = 64, DefaultValue = "")]
		public virtual string ModifyUserName { get; set; }

        /// <summary>
        /// 修改者Id
        /// </summary>
		[DisplayName("修改者Id")]
        [Display(Name = "修改者Id")]
        [SugarColumn(ColumnDescription = "修改者Id", DefaultValue = "0")]
		public virtual long ModifyBy { get; set; }

        /// <summary>
        /// 修改者
        /// </summary>
		[DisplayName("修改者")]
        [Display(Name = "修改者")]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
        [Navigate(NavigateType.OneToOne, nameof(ModifyBy))]
		public virtual User ModifyUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
		[DisplayName("更新时间")]
        [Display(Name = "更新时间")]
        [SugarColumn(ColumnDescription = "更新时间")]
		public virtual DateTime? ModifyTime { get; set; }

        /// <summary>
        /// 软删除
        /// </summary>
		[DisplayName("软删除")]
        [Display(Name = "软删除")]
        [SugarColumn(ColumnDescription = "软删除", DefaultValue = "0")]
		public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// 报销对象
        /// </summary>
		[DisplayName("报销对象")]
        [Display(Name = "报销对象")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [Navigate(NavigateType.OneToOne, nameof(ApplyUserId))]
		public virtual ApplyUser ApplyUser { get; set; }
	}
}
