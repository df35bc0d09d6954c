using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Service;

/// <summary>
/// 服务标记
/// </summary>
public interface IService;

/// <summary>
/// CAP 订阅基类：每条消息在新的 DI 作用域里取得 TService 并执行
/// </summary>
public abstract class BaseCapSubscribe<TService>(IServiceScopeFactory scopeFactory) : ICapSubscribe where TService : notnull
{
    /// <summary>
    /// 在新的作用域里执行对服务的调用
    /// </summary>
    protected async Task ExecuteAsync(Func<TService, Task> call)
    {
        await using var scope = scopeFactory.CreateAsyncScope();
        await call(scope.ServiceProvider.GetRequiredService<TService>());
    }
}
