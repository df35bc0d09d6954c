/*
 * Defines the enums for enable state, order workflow, document type, gender, concern level,
 * medicare category, cost source, re-reimbursement marking and error codes. Every enum but
 * CardType attaches a Description display text to its members. Request comments in this program
 * quote the numeric values, e.g. OrderStatus 0 to 6.
 */
namespace Rendanix.Model;

/// <summary>
/// 启/禁用状态
/// </summary>
public enum BaseStatus
{
    [Description("启用")] Enable = 1,
    [Description("停用")] Disable = 2,
}

/// <summary>
/// 报销单流程状态
/// </summary>
public enum OrderStatus
{
    /// <summary>
    /// Pending is 0, so an OrderStatus that is never set reads as Pending.
    /// </summary>
    [Description("待报销")] Pending = 0,
    [Description("申请中")] Applying = 1,
    [Description("审核中")] Auditing = 2,
    [Description("审核通过")] Approved = 3,
    [Description("审核失败")] Rejected = 4,
    [Description("撤销申请")] Withdrawn = 5,
    [Description("已报销")] Reimbursed = 6,
}

/// <summary>
/// 证件类型
/// </summary>
public enum CardType
{
    /// <summary>
    /// CardType's members have no Description attribute; 0 is also the default that
    /// SetApplyUserRequest uses.
    /// </summary>
    身份证 = 0,
    护照 = 1,
    出生证 = 2,
    港澳台通行证 = 3,
    外国人居留证 = 4,
    营业执行 = 5,
    户口簿 = 6,
    其他 = 99,
}

/// <summary>
/// 性别
/// </summary>
public enum Gender
{
    /// <summary>
    /// Other is 0, so a Gender that is never set reads as Other.
    /// </summary>
    [Description("其他")] Other = 0,
    [Description("男")] Male = 1,
    [Description("女")] Female = 2,
}

/// <summary>
/// 关注级别
/// </summary>
public enum ConcernLevel
{
    [Description("未关注")] None = 0,
    [Description("一般对象")] GeneralObject = 1,
    [Description("重点对象")] KeyObject = 2,
}

/// <summary>
/// 医保类别
/// </summary>
public enum MedicareType
{
    [Description("无")] None = 0,
    [Description("可报销")] Reimbursable = 1,
    [Description("自费")] SelfPaid = 2,
    /// <summary>
    /// Other is 99, leaving a gap after the numbered members.
    /// </summary>
    [Description("其他")] Other = 99,
}

/// <summary>
/// 费用来源
/// </summary>
public enum CostsRootIn
{
    [Description("住院")] InHospital = 0,
    [Description("门诊")] Outpatient = 1,
    [Description("其他")] Other = 99,
}

/// <summary>
/// 二次报销标记类型
/// </summary>
public enum ReimbSignType
{
    [Description("无标记")] None = 0,
    [Description("自动标记")] Auto = 1,
    [Description("手动标记")] Manual = 2,
}

/// <summary>
/// 错误码（消息见 Description）
/// </summary>
public enum ErrorCode
{
    /// <summary>
    /// ErrorCode values are implicit, counting from 0 in declaration order, so inserting a member
    /// shifts every later number.
    /// </summary>
    [Description("参数无效")] InvalidParameter,
    [Description("状态值无效")] Custom,
    [Description("记录不存在")] RecordNotFound,
    [Description("报销对象不存在")] D1002,
    [Description("状态值无效")] D1505,
    [Description("请求参数不能为空")] D3000,
    [Description("日志记录不存在")] D3016,
    [Description("请求参数无效")] D4000,
    [Description("日志的流程状态不能更改")] D5001,
    [Description("枚举值无效")] D9000,
}
