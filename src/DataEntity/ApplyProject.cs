using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Rendanix.Model;
using SqlSugar;

namespace Rendanix.Reimbursement.DataEntity;

/// <summary>
/// 报销项目信息数据模型实体类
/// </summary>
[Description("报销项目信息数据模型实体类")]
[DisplayName("报销项目信息数据模型实体类")]
[Serializable]
[SugarIndex("index_{table}_cc", nameof(ApplyProject.ClassificationCode), OrderByType.Asc)]
[SugarIndex("index_{table}_cn", nameof(ApplyProject.ClassificationName), OrderByType.Asc)]
[SugarIndex("index_{table}_ic", nameof(ApplyProject.ItemCoding), OrderByType.Asc)]
[SugarIndex("index_{table}_in", nameof(ApplyProject.ItemName), OrderByType.Asc, true)]
[SugarIndex("index_{table}_CT", nameof(ApplyProject.CreateTime), OrderByType.Asc)]
[SugarTable("ApplyProject", "报销项目信息表")]
[Table("ApplyProject")]
[SysTable]
public class ApplyProject : IDataEntity
{
    /// <summary>
    /// 主键Id
    /// </summary>
    [Display(Name = "主键Id")]
    [DisplayName("主键Id")]
    [SugarColumn(ColumnDescription = "主键Id", IsPrimaryKey = true)]
    [Key, Required]
    public virtual long Id { get; set; }

    /// <summary>
    /// 分类编码
    /// </summary>
    [Display(Name = "分类编码")]
    [DisplayName("分类编码")]
    [SugarColumn(ColumnDescription = "分类编码", DefaultValue = "", Length = 64)]
    [System.ComponentModel.DataAnnotations.MaxLength(64)]
    public virtual string ClassificationCode { get; set; }

    /// <summary>
    /// 分类名称
    /// </summary>
    [Display(Name = "分类名称")]
    [DisplayName("分类名称")]
    [SugarColumn(ColumnDescription = "分类名称", DefaultValue = "", Length = 512)]
    [System.ComponentModel.DataAnnotations.MaxLength(512)]
    public virtual string ClassificationName { get; set; }

    /// <summary>
    /// 药品类别
    /// </summary>
    [Display(Name = "药品类别")]
    [DisplayName("药品类别")]
    [SugarColumn(ColumnDescription = "药品类别（甲类、乙类【当医保项目是药品是，该字段不能为空】 ）", DefaultValue = "", Length = 8)]
    [System.ComponentModel.DataAnnotations.MaxLength(8)]
    public virtual string DrugType { get; set; }

    /// <summary>
    /// 项目编码
    /// </summary>
    [Display(Name = "项目编码")]
    [DisplayName("项目编码")]
    [SugarColumn(ColumnDescription = "项目编码", DefaultValue = "", Length = 64)]
    [System.ComponentModel.DataAnnotations.MaxLength(64)]
    public virtual string ItemCoding { get; set; }

    /// <summary>
    /// 项目名称
    /// </summary>
    [Display(Name = "项目名称")]
    [DisplayName("项目名称")]
    [SugarColumn(ColumnDescription = "项目名称", DefaultValue = "", Length = 512)]
    [System.ComponentModel.DataAnnotations.MaxLength(512)]
    public virtual string ItemName { get; set; }
    /// <summary>
    /// 报销比例
    /// </summary>
    [Display(Name = "报销比例")]
    [DisplayName("报销比例")]
    [SugarColumn(ColumnDescription = "报销比例", DefaultValue = "0", Length = 10, DecimalDigits = 4)]
    public virtual decimal Ratio { get; set; }

    /// <summary>
    /// 二次报销比例
    /// </summary>
    [Display(Name = "二次报销比例")]
    [DisplayName("二次报销比例")]
    [SugarColumn(ColumnDescription = "二次报销比例（0-100）", DefaultValue = "100", Length = 10, DecimalDigits = 4)]
    public virtual decimal TwiceRatio { get; set; }

    /// <summary>
    /// 启用时间
    /// </summary>
    [Display(Name = "启用时间")]
    [DisplayName("启用时间")]
    [SugarColumn(ColumnDescription = "启用时间", DefaultValue = "1753-01-01 00:00:00")]
    public virtual DateTime ActiveTime { get; set; }

    /// <summary>
    /// 是否为从外部同步过来的数据
    /// </summary>
    [Display(Name = "是否为从外部同步过来的数据")]
    [DisplayName("是否为从外部同步过来的数据")]
    [SugarColumn(ColumnDescription = "是否为从外部同步过来的数据", DefaultValue = "0")]
    public virtual bool IsSynchronous { get; set; } = default;

    /// <summary>
    /// 检索码
    /// </summary>
    [Display(Name = "检索码")]
    [DisplayName("检索码")]
    [SugarColumn(ColumnDescription = "检索码", DefaultValue = "", Length = 16)]
    [System.ComponentModel.DataAnnotations.MaxLength(16)]
    public virtual string RetrievalCode { get; set; } = default;
    /// <summary>
    /// 排序
    /// </summary>
    [Display(Name = "排序")]
    [DisplayName("排序")]
    [SugarColumn(ColumnDescription = "排序", DefaultValue = "100")]
    public virtual int OrderNo { get; set; } = default;
    /// <summary>
    /// 备注
    /// </summary>
    [Display(Name = "备注")]
    [DisplayName("备注")]
    [SugarColumn(ColumnDescription = "备注", DefaultValue = "", Length = 128)]
    [System.ComponentModel.DataAnnotations.MaxLength(128)]
    public virtual string? Remark { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [Display(Name = "状态")]
    [DisplayName("状态")]
    [SugarColumn(ColumnDescription = "状态（1：启用；2：停用）", DefaultValue = "1")]
    public virtual BaseStatus Status { get; set; }

    /// <summary>
    /// 创建者姓名
    /// </summary>
    [Display(Name = "创建者姓名")]
    [DisplayName("创建者姓名")]
    [SugarColumn(ColumnDescription = "创建者姓名", DefaultValue = "", Length = 64, IsOnlyIgnoreUpdate = true)]
    [System.ComponentModel.DataAnnotations.MaxLength(64)]
    public virtual string? CreateUserName { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    [Display(Name = "创建时间")]
    [DisplayName("创建时间")]
    [SugarColumn(ColumnDescription = "创建时间", IsOnlyIgnoreUpdate = true)]
    public virtual DateTime? CreateTime { get; set; }

    /// <summary>
    /// 创建者Id
    /// </summary>
    [Display(Name = "创建者Id")]
    [DisplayName("创建者Id")]
    [SugarColumn(ColumnDescription = "创建者Id", DefaultValue = "0", IsOnlyIgnoreUpdate = true)]
    public virtual long CreateBy { get; set; } = default;

    /// <summary>
    /// 创建者
    /// </summary>
    [Display(Name = "创建者")]
    [DisplayName("创建者")]
    [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    [Navigate(NavigateType.OneToOne, nameof(CreateBy))]
    public virtual User? CreateUser { get; set; }

    /// <summary>
    /// 修改者姓名
    /// </summary>
    [Display(Name = "修改者姓名")]
    [DisplayName("修改者姓名")]
    [SugarColumn(ColumnDescription = "修改者姓名", DefaultValue = "", Length = 64)]
    [System.ComponentModel.DataAnnotations.MaxLength(64)]
    public virtual string? ModifyUserName { get; set; }

    /// <summary>
    /// 修改者Id
    /// </summary>
    [Display(Name = "修改者Id")]
    [DisplayName("修改者Id")]
    [SugarColumn(ColumnDescription = "修改者Id", DefaultValue = "0")]
    public virtual long ModifyBy { get; set; } = default;

    /// <summary>
    /// 修改者
    /// </summary>
    [Display(Name = "修改者")]
    [DisplayName("修改者")]
    [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    [Navigate(NavigateType.OneToOne, nameof(ModifyBy))]
    public virtual User? ModifyUser { get; set; }

    /// <summary>
    /// 更新时间
    /// </summary>
    [Display(Name = "更新时间")]
    [DisplayName("更新时间")]
    [SugarColumn(ColumnDescription = "更新时间")]
    public virtual DateTime? ModifyTime { get; set; }

    /// <summary>
    /// 软删除
    /// </summary>
    [Display(Name = "软删除")]
    [DisplayName("软删除")]
    [SugarColumn(ColumnDescription = "软删除", DefaultValue = "0")]
    public virtual bool IsDeleted { get; set; } = default;
}
