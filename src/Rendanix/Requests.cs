namespace Rendanix.Model.Request;

/// <summary>
/// 分页请求：页码从 1 开始；OrderField 为空时按服务的默认排序
/// </summary>
public class PageRequest
{
    /// <summary>
    /// 页码
    /// </summary>
    public int Page { get; set; } = 1;
    /// <summary>
    /// 每页行数
    /// </summary>
    public int Size { get; set; } = 20;
    /// <summary>
    /// 排序字段
    /// </summary>
    public string? OrderField { get; set; }
    /// <summary>
    /// 是否倒序
    /// </summary>
    public bool IsDesc { get; set; }
}

/// <summary>
/// 设置启/禁用状态请求
/// </summary>
public class SetStatusRequest
{
    public long Id { get; set; }
    public BaseStatus Status { get; set; }
}

/// <summary>
/// 同步请求
/// </summary>
public class SyncRequest<T>
{
    /// <summary>
    /// 来源表名
    /// </summary>
    public string? TableName { get; set; }
    /// <summary>
    /// 来源记录Id
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// 本系统的业务Id
    /// </summary>
    public long BusinessId { get; set; }
    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; }
    /// <summary>
    /// 同步数据
    /// </summary>
    public T? Data { get; set; }
    /// <summary>
    /// 同步结果发布到的事件名
    /// </summary>
    public string? ResultEventId { get; set; }
}

/// <summary>
/// 同步状态
/// </summary>
public enum SyncStatus
{
    [Description("失败")] Fail = 0,
    [Description("成功")] Success = 1,
}

/// <summary>
/// 同步结果
/// </summary>
public class SyncResult
{
    public string? TableName { get; set; }
    public long Id { get; set; }
    public long BusinessId { get; set; }
    public SyncStatus SyncStatus { get; set; }

    public static SyncResult Success(string? tableName, long id, long businessId) =>
        new() { TableName = tableName, Id = id, BusinessId = businessId, SyncStatus = SyncStatus.Success };

    public static SyncResult Fail(string? tableName, long id, long businessId) =>
        new() { TableName = tableName, Id = id, BusinessId = businessId, SyncStatus = SyncStatus.Fail };
}
