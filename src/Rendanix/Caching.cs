/*
 * Keeps a process-wide key/value cache in a thread-safe dictionary that stores values as object
 * and casts them back on read.
 */
using System.Collections.Concurrent;

namespace Rendanix.Caching;

/// <summary>
/// 缓存服务
/// </summary>
public interface ICacheService
{
    bool ExistKey(string key);
    T Get<T>(string key);
    bool Set<T>(string key, T value);
    bool Remove(string key);
}

/// <summary>
/// 进程内缓存，整个程序一份
/// </summary>
public class MemoryCacheService : ICacheService
{
    private readonly ConcurrentDictionary<string, object?> _items = new();

    public bool ExistKey(string key) => _items.ContainsKey(key);

    /// <summary>
    /// Returns default both for a missing key and for a value of another type, e.g. an int read as
    /// string gives null.
    /// </summary>
    public T Get<T>(string key) => _items.TryGetValue(key, out var value) && value is T item ? item : default!;

    public bool Set<T>(string key, T value)
    {
        _items[key] = value;
        return true;
    }

    public bool Remove(string key) => _items.TryRemove(key, out _);
}
