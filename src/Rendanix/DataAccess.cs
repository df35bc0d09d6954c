/*
 * Wraps SqlSugar for entities that implement IDataEntity. Reads go through a query that hides
 * soft-deleted rows, inserts assign an Id and a creation time, updates stamp a modification time,
 * and soft delete is an update that sets IsDeleted. Extension methods add request-driven ordering
 * and paging to any SqlSugar query.
 */
using System.Linq.Expressions;
using System.Reflection;
using SqlSugar;

namespace Rendanix.DataAccess.SqlSugar;

/// <summary>
/// 仓储
/// </summary>
public interface ISqlSugarRepository<T> where T : class, IDataEntity, new()
{
    /// <summary>
    /// 查询（不含已软删除的行）
    /// </summary>
    ISugarQueryable<T> AsQueryable();
    Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default);
    Task<T> GetByIdAsync(long id, CancellationToken cancellationToken = default);
    /// <summary>
    /// 插入：Id 为 0 时生成新 Id，并写入创建时间
    /// </summary>
    Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default);
    /// <summary>
    /// 按主键更新，并写入更新时间
    /// </summary>
    IUpdateable<T> AsUpdateable(T entity);
    /// <summary>
    /// 软删除，返回写入的行数
    /// </summary>
    Task<int> FakeDeleteUserAsync(T entity, CancellationToken cancellationToken = default);
}

/// <summary>
/// 仓储
/// </summary>
public class SqlSugarRepository<T>(SqlSugarScope db) : ISqlSugarRepository<T> where T : class, IDataEntity, new()
{
    /// <summary>
    /// Every read in this class starts here, so rows with IsDeleted set are invisible to IsAnyAsync
    /// and GetByIdAsync.
    /// </summary>
    public ISugarQueryable<T> AsQueryable() => db.Queryable<T>().Where(x => !x.IsDeleted);

    public Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default) =>
        AsQueryable().AnyAsync(whereExpression, cancellationToken);

    public Task<T> GetByIdAsync(long id, CancellationToken cancellationToken = default) =>
        AsQueryable().FirstAsync(x => x.Id == id, cancellationToken);

    public async Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default)
    {
        // A nonzero Id set by the caller is kept; only 0 gets a fresh Id from the Yitter
        // generator.
        if (entity.Id == 0) entity.Id = Yitter.IdGenerator.YitIdHelper.NextId();
        // Local server time, overwriting any value the caller set.
        entity.CreateTime = DateTime.Now;
        return await db.Insertable(entity).ExecuteCommandAsync(cancellationToken) > 0;
    }

    public IUpdateable<T> AsUpdateable(T entity)
    {
        // The timestamp is set on the entity before the updateable is built, so it is written with
        // the other columns; the caller still has to execute the returned updateable.
        entity.ModifyTime = DateTime.Now;
        return db.Updateable(entity);
    }

    public Task<int> FakeDeleteUserAsync(T entity, CancellationToken cancellationToken = default) =>
        AsUpdateable(entity).ReSetValue(x => x.IsDeleted = true).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken);
}

/// <summary>
/// 查询扩展
/// </summary>
public static class SugarQueryableExtensions
{
    /// <summary>
    /// 按分页请求所指的字段与方向排序，请求未指定（或字段不存在）时按 orderField 与 defaultIsDesc
    /// </summary>
    /// <param name="query">查询</param>
    /// <param name="request">分页请求</param>
    /// <param name="prefix">SQL 中的表别名前缀（进程内查询不用）</param>
    /// <param name="orderField">默认排序字段</param>
    /// <param name="defaultIsDesc">默认是否倒序</param>
    public static ISugarQueryable<T> OrderBuilder<T>(this ISugarQueryable<T> query, PageRequest? request, string prefix = "", string orderField = "Id", bool defaultIsDesc = true)
    {
        // The requested field is used only if T has a public instance property of that name,
        // ignoring case; e.g. "name" passes on a type with Name, while "foo" falls back to
        // orderField.
        var requested = request?.OrderField.HasVal() == true
            && typeof(T).GetProperty(request.OrderField!, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
        // IsDesc is taken from the request only together with its field; otherwise both defaults
        // apply, e.g. a null request orders by "Id desc".
        var (field, isDesc) = requested ? (request!.OrderField, request.IsDesc) : (orderField, defaultIsDesc);
        return query.OrderBy($"{field} {(isDesc ? "desc" : "asc")}");
    }

    /// <summary>
    /// 按请求的页码（从 1 开始）与每页行数分页，总数为全部匹配的行数
    /// </summary>
    public static async Task<IPagedList<TResult>> ToPagedListAsync<TEntity, TResult>(this ISugarQueryable<TEntity> query, PageRequest? request, CancellationToken cancellationToken = default)
    {
        // A null request pages with the PageRequest defaults, page 1 and 20 rows.
        request ??= new PageRequest();
        // RefAsync lets the async paging call write back the count of all matching rows, which is
        // read after the await.
        RefAsync<int> total = 0;
        var items = await query.Select<TResult>().ToPageListAsync(request.Page, request.Size, total, cancellationToken);
        return new PagedList<TResult>(items, total, request.Page, request.Size);
    }
}
