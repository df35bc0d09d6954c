using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Rendanix.Core;

/// <summary>
/// 通用扩展
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// 是否有值：字符串非空白，集合非空，其他非 null
    /// </summary>
    public static bool HasVal([NotNullWhen(true)] this object? value) => value switch
    {
        null => false,
        string text => !string.IsNullOrWhiteSpace(text),
        IEnumerable items => items.GetEnumerator().MoveNext(),
        _ => true,
    };
}
