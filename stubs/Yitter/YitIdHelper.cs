// Stand-in for Yitter.IdGenerator (not served by this machine's NuGet registry): increasing, unique ids
// for this process, from the milliseconds since 2020 shifted left 12 bits plus a counter.
namespace Yitter.IdGenerator;

/// <summary>
/// 雪花 Id 生成
/// </summary>
public static class YitIdHelper
{
    private static long _last = (long)(DateTime.UtcNow - new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds << 12;

    /// <summary>
    /// 下一个 Id
    /// </summary>
    public static long NextId() => Interlocked.Increment(ref _last);
}
