// Stand-in for the SqlSugar ORM's client (not served by this machine's NuGet registry). It keeps every
// table in this process, one set shared by the whole program, and stores copies of rows so that a
// caller's object is never the stored row. Queries are compiled expressions run over those rows.
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using Mapster;

namespace SqlSugar;

/// <summary>
/// 进程内数据库客户端
/// </summary>
public class SqlSugarScope
{
    private static readonly ConcurrentDictionary<Type, List<object>> Tables = new();

    private static List<object> TableOf<T>() => Tables.GetOrAdd(typeof(T), _ => []);

    /// <summary>
    /// MemberwiseClone copies shallowly, so a list or other reference-type property stays shared
    /// between the stored row and each copy, unlike SqlSugar, which builds new objects from the
    /// database on every query.
    /// </summary>
    internal static T Copy<T>(T row) => (T)CloneMethod.Invoke(row, null)!;

    private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!;

    /// <summary>
    /// 查询
    /// </summary>
    public ISugarQueryable<T> Queryable<T>() where T : class
    {
        var table = TableOf<T>();
        return new SugarQueryable<T>(() =>
        {
            lock (table) return table.Select(row => Copy((T)row)).ToList();
        });
    }

    /// <summary>
    /// 插入
    /// </summary>
    public IInsertable<T> Insertable<T>(T entity) where T : class => new Insertable<T>(TableOf<T>(), entity);

    /// <summary>
    /// 按主键更新
    /// </summary>
    public IUpdateable<T> Updateable<T>(T entity) where T : class => new Updateable<T>(TableOf<T>(), entity);

    internal static PropertyInfo PrimaryKey(Type type) =>
        type.GetProperties().First(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true);
}

/// <summary>
/// 查询对象
/// </summary>
public interface ISugarQueryable<T>
{
    ISugarQueryable<T> Where(Expression<Func<T, bool>> expression);
    ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
    /// <summary>
    /// 排序；new { a, b } 按多列排序
    /// </summary>
    ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc);
    /// <summary>
    /// 按列名排序，如 "Id desc"
    /// </summary>
    ISugarQueryable<T> OrderBy(string orderByFields);
    ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression);
    /// <summary>
    /// 按同名属性映射为结果类型
    /// </summary>
    ISugarQueryable<TResult> Select<TResult>();
    ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);
    Task<bool> AnyAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default);
    Task<T> FirstAsync(CancellationToken cancellationToken = default);
    Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default);
    Task<List<T>> ToListAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// 分页查询（页码从 1 开始），total 为全部匹配行数
    /// </summary>
    Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> total, CancellationToken cancellationToken = default);
}

internal class SugarQueryable<T>(Func<IEnumerable<T>> source) : ISugarQueryable<T>
{
    private readonly List<Func<T, bool>> _filters = [];
    private readonly List<(Func<T, object> Key, bool Desc)> _orders = [];

    public ISugarQueryable<T> Where(Expression<Func<T, bool>> expression)
    {
        // Filters run as compiled code, so one that calls a method on a null property, such as
        // Name.Contains, throws NullReferenceException, where SqlSugar's SQL just leaves that row
        // out.
        _filters.Add(expression.Compile());
        return this;
    }

    public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression) => isWhere ? Where(expression) : this;

    public ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc)
    {
        var body = expression.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : expression.Body;
        IEnumerable<Expression> keys = body is NewExpression columns ? columns.Arguments : [body];
        foreach (var key in keys)
        {
            var selector = Expression.Lambda<Func<T, object>>(Expression.Convert(key, typeof(object)), expression.Parameters);
            _orders.Add((selector.Compile(), type == OrderByType.Desc));
        }
        return this;
    }

    public ISugarQueryable<T> OrderBy(string orderByFields)
    {
        foreach (var part in orderByFields.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var words = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var property = typeof(T).GetProperty(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? throw new ArgumentException($"No column {words[0]} in {typeof(T).Name}");
            var desc = words.Length > 1 && words[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
            _orders.Add((row => property.GetValue(row)!, desc));
        }
        return this;
    }

    public ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression) => OrderBy(expression, OrderByType.Desc);

    public ISugarQueryable<TResult> Select<TResult>() => new SugarQueryable<TResult>(() => Rows().Select(row => row.Adapt<TResult>()));

    public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression)
    {
        var selector = expression.Compile();
        return new SugarQueryable<TResult>(() => Rows().Select(selector));
    }

    public Task<bool> AnyAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default) =>
        Task.FromResult(Rows().Any(expression.Compile()));

    public Task<T> FirstAsync(CancellationToken cancellationToken = default) => Task.FromResult(Rows().FirstOrDefault()!);

    public Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default) =>
        Task.FromResult(Rows().FirstOrDefault(expression.Compile())!);

    public Task<List<T>> ToListAsync(CancellationToken cancellationToken = default) => Task.FromResult(Rows().ToList());

    public Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> total, CancellationToken cancellationToken = default)
    {
        var rows = Rows().ToList();
        total.Value = rows.Count;
        return Task.FromResult(rows.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize).ToList());
    }

    private IEnumerable<T> Rows()
    {
        var rows = source().Where(row => _filters.All(filter => filter(row)));
        if (_orders.Count == 0) return rows;
        var sorted = _orders[0].Desc ? rows.OrderByDescending(_orders[0].Key) : rows.OrderBy(_orders[0].Key);
        foreach (var (key, desc) in _orders.Skip(1))
            sorted = desc ? sorted.ThenByDescending(key) : sorted.ThenBy(key);
        return sorted;
    }
}

/// <summary>
/// 插入对象
/// </summary>
public interface IInsertable<T>
{
    /// <summary>
    /// 执行插入，返回写入的行数
    /// </summary>
    Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default);
}

internal class Insertable<T>(List<object> table, T entity) : IInsertable<T>
{
    public Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default)
    {
        // Nothing checks the primary key or unique SugarIndex columns, so a repeated key adds a
        // second row, where a database table with that key or index refuses the insert.
        lock (table) table.Add(SqlSugarScope.Copy(entity)!);
        return Task.FromResult(1);
    }
}

/// <summary>
/// 更新对象
/// </summary>
public interface IUpdateable<T>
{
    /// <summary>
    /// 写入前修改实体的值
    /// </summary>
    IUpdateable<T> ReSetValue(Action<T> setValue);
    /// <summary>
    /// 为 true 时不写入值为 null 的属性
    /// </summary>
    IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns);
    /// <summary>
    /// 按主键写入，返回写入的行数；IsOnlyIgnoreUpdate 的列从不写入
    /// </summary>
    Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default);
}

internal class Updateable<T>(List<object> table, T entity) : IUpdateable<T>
{
    private bool _ignoreNulls;

    public IUpdateable<T> ReSetValue(Action<T> setValue)
    {
        setValue(entity);
        return this;
    }

    public IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns)
    {
        _ignoreNulls = ignoreAllNullColumns;
        return this;
    }

    public Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default)
    {
        var key = SqlSugarScope.PrimaryKey(typeof(T));
        var columns = typeof(T).GetProperties().Where(p => p.CanWrite && p != key
            && p.GetCustomAttribute<Navigate>() == null
            && p.GetCustomAttribute<SugarColumn>()?.IsOnlyIgnoreUpdate != true);
        lock (table)
        {
            var row = table.FirstOrDefault(r => Equals(key.GetValue(r), key.GetValue(entity)));
            if (row == null) return Task.FromResult(0);
            foreach (var column in columns)
            {
                var value = column.GetValue(entity);
                if (value != null || !_ignoreNulls) column.SetValue(row, value);
            }
        }
        return Task.FromResult(1);
    }
}
