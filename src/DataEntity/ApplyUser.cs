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
    /// 报销对象信息数据模型实体类
    /// </summary>
    [Serializable]
    [SugarTable("ApplyUser", "报销对象信息表")]
    [Table("ApplyUser")]
    [SysTable]
    [Description("报销对象信息数据模型实体类")]
    [DisplayName("报销对象信息数据模型实体类")]
    [SugarIndex("index_{table}_pid", nameof(PatientId), OrderByType.Asc, true)]
    [SugarIndex("index_{table}_ci", nameof(CardType), OrderByType.Asc, nameof(IdCardNum), OrderByType.Asc, true)]
    [SugarIndex("index_{table}_CT", nameof(CreateTime), OrderByType.Asc, false)]
    public class ApplyUser : IDataEntity, IRetrieval, IRemark, IOrder, IBaseStatus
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
        /// 病人姓名
        /// </summary>
		[DisplayName("病人姓名")]
        [Display(Name = "病人姓名")]
        [MaxLength(64)]
        [SugarColumn(ColumnDescription = "病人姓名（生成检索码）", Length = 64, DefaultValue = "")]
		public virtual string Name { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
		[DisplayName("证件号码")]
        [Display(Name = "证件号码")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "证件号码", Length = 32, DefaultValue = "")]
		public virtual string IdCardNum { get; set; }

        /// <summary>
        /// 病人Id
        /// </summary>
		[DisplayName("病人Id")]
        [Display(Name = "病人Id")]
        [SugarColumn(ColumnDescription = "病人Id", DefaultValue = "0")]
		public virtual long PatientId { get; set; }

        /// <summary>
        /// 证件类型（0：身份证；1：护照；2：出生证；3：港澳台通行证；4：外国人居留证；5：营业执行；6：户口簿；99：其他）
        /// </summary>
		[DisplayName("证件类型")]
        [Display(Name = "证件类型")]
        [SugarColumn(ColumnDescription = "证件类型（0：身份证；1：护照；2：出生证；3：港澳台通行证；4：外国人居留证；5：营业执行；6：户口簿；99：其他）", DefaultValue = "0")]
		public virtual Model.CardType CardType { get; set; } = Model.CardType.身份证;

        /// <summary>
        /// 关注级别（0：未关注；1：一般对象；2：重点对象）
        /// </summary>
		[DisplayName("关注级别")]
        [Display(Name = "关注级别")]
        [SugarColumn(ColumnDescription = "关注级别（0：未关注；1：一般对象；2：重点对象）", DefaultValue = "1")]
		public virtual ConcernLevel ConcernLevel { get; set; } = ConcernLevel.GeneralObject;

        /// <summary>
        /// 开户银行
        /// </summary>
		[DisplayName("开户银行")]
        [Display(Name = "开户银行")]
        [MaxLength(128)]
        [SugarColumn(ColumnDescription = "开户银行", Length = 128, DefaultValue = "")]
		public virtual string OpeningBank { get; set; }

        /// <summary>
        /// 银行卡号
        /// </summary>
		[DisplayName("银行卡号")]
        [Display(Name = "银行卡号")]
        [MaxLength(32)]
        [SugarColumn(ColumnDescription = "银行卡号", Length = 32, DefaultValue = "")]
		public virtual string BankCardNo { get; set; }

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
		public virtual Model.BaseStatus Status { get; set; } = Model.BaseStatus.Enable;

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
		public virtual DateTime? CreateTime { get; set; } = DateTime.Now;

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
        /// 更新时间
        /// </summary>
		[DisplayName("更新时间")]
        [Display(Name = "更新时间")]
        [SugarColumn(ColumnDescription = "更新时间")]
		public virtual DateTime? ModifyTime { get; set; } = DateTime.Now;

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
        /// 软删除
        /// </summary>
		[DisplayName("软删除")]
        [Display(Name = "软删除")]
        [SugarColumn(ColumnDescription = "软删除", DefaultValue = "0")]
		public virtual bool IsDeleted { get; set; }
	}
}
