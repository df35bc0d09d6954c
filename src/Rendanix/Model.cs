namespace Rendanix.Model;

/// <summary>
/// 数据实体（主键、创建/更新时间、软删除）
/// </summary>
public interface IDataEntity
{
    long Id { get; set; }
    DateTime? CreateTime { get; set; }
    DateTime? ModifyTime { get; set; }
    bool IsDeleted { get; set; }
}

/// <summary>
/// 含检索码
/// </summary>
public interface IRetrieval;

/// <summary>
/// 含备注
/// </summary>
public interface IRemark;

/// <summary>
/// 含排序
/// </summary>
public interface IOrder;

/// <summary>
/// 含启/禁用状态
/// </summary>
public interface IBaseStatus;

/// <summary>
/// 含租户Id
/// </summary>
public interface ITenantId;

/// <summary>
/// 含机构Id
/// </summary>
public interface IOrgId;

/// <summary>
/// 含性别
/// </summary>
public interface IGender;

/// <summary>
/// 可从外部同步
/// </summary>
public interface ISynchronousItem;

/// <summary>
/// 含费用来源
/// </summary>
public interface ICostsRootIn;

/// <summary>
/// 含医保类别
/// </summary>
public interface IMedicareType;

/// <summary>
/// 系统表标记
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SysTableAttribute : Attribute;

/// <summary>
/// 实体基类
/// </summary>
public abstract class BaseEntity
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public virtual long Id { get; set; }
}

/// <summary>
/// 系统用户
/// </summary>
public class User : BaseEntity;

/// <summary>
/// 分页列表
/// </summary>
public interface IPagedList<T>
{
    /// <summary>
    /// 当前页数据
    /// </summary>
    IList<T> Items { get; }
    /// <summary>
    /// 全部匹配的行数
    /// </summary>
    int Total { get; }
    /// <summary>
    /// 页码（从 1 开始）
    /// </summary>
    int Page { get; }
    /// <summary>
    /// 每页行数
    /// </summary>
    int Size { get; }
}

/// <summary>
/// 分页列表
/// </summary>
public class PagedList<T>(IEnumerable<T> items, int total, int page, int size) : IPagedList<T>
{
    public IList<T> Items { get; } = items.ToList();
    public int Total { get; } = total;
    public int Page { get; } = page;
    public int Size { get; } = size;
}
