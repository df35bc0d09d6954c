// Stand-in for the SqlSugar ORM (not served by this machine's NuGet registry): the mapping attributes,
// enums and RefAsync<T> that the entities and services name. Written from its callers here.
namespace SqlSugar;

/// <summary>
/// 排序方式
/// </summary>
public enum OrderByType
{
    Asc = 0,
    Desc = 1,
}

/// <summary>
/// 导航类型
/// </summary>
public enum NavigateType
{
    OneToOne = 0,
}

/// <summary>
/// 表映射
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SugarTable(string tableName, string tableDescription) : Attribute
{
    public string TableName { get; } = tableName;
    public string TableDescription { get; } = tableDescription;
}

/// <summary>
/// 列映射
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class SugarColumn : Attribute
{
    public string ColumnDescription { get; set; }
    public bool IsPrimaryKey { get; set; }
    public string DefaultValue { get; set; }
    public int Length { get; set; }
    public int DecimalDigits { get; set; }
    /// <summary>
    /// 更新时从不写入该列
    /// </summary>
    public bool IsOnlyIgnoreUpdate { get; set; }
}

/// <summary>
/// 索引（一到三列）
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SugarIndex : Attribute
{
    public string IndexName { get; }
    public IReadOnlyList<(string Field, OrderByType Type)> Fields { get; }
    public bool IsUnique { get; }

    public SugarIndex(string indexName, string field, OrderByType type, bool isUnique = false)
        : this(indexName, [(field, type)], isUnique) { }

    public SugarIndex(string indexName, string field1, OrderByType type1, string field2, OrderByType type2, bool isUnique = false)
        : this(indexName, [(field1, type1), (field2, type2)], isUnique) { }

    public SugarIndex(string indexName, string field1, OrderByType type1, string field2, OrderByType type2, string field3, OrderByType type3, bool isUnique = false)
        : this(indexName, [(field1, type1), (field2, type2), (field3, type3)], isUnique) { }

    private SugarIndex(string indexName, (string, OrderByType)[] fields, bool isUnique)
    {
        IndexName = indexName;
        Fields = fields;
        IsUnique = isUnique;
    }
}

/// <summary>
/// 导航属性（不是表的列）
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class Navigate(NavigateType navigateType, string name) : Attribute
{
    public NavigateType NavigateType { get; } = navigateType;
    public string Name { get; } = name;
}

/// <summary>
/// 可在异步方法中回传的值
/// </summary>
public class RefAsync<T>
{
    public T Value { get; set; }

    public static implicit operator RefAsync<T>(T value) => new() { Value = value };

    public static implicit operator T(RefAsync<T> value) => value.Value;
}
