/*
 * Marks a property as a foreign key naming the referenced table and column, plus update and delete
 * rules.
 */
namespace System;

/// <summary>
/// 外键约束规则
/// </summary>
public enum ForeignKeyRule
{
    NoAction = 0,
    Cascade = 1,
}

/// <summary>
/// 外键：本列引用 table 表的 column 列
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ForeignKeyAttribute(string table, string column) : Attribute
{
    public string Table { get; } = table;
    public string Column { get; } = column;
    /// <summary>
    /// Left unset, Update and Delete default to NoAction, the enum's zero value.
    /// </summary>
    public ForeignKeyRule Update { get; set; }
    public ForeignKeyRule Delete { get; set; }
    public bool IsCheck { get; set; }
    public bool IsReplication { get; set; }
}
