// Stand-in for the Furion framework (not served by this machine's NuGet registry): the marker interfaces,
// attributes and Oops.Oh that the services name. Written from its callers here.
namespace Furion.DependencyInjection
{
    /// <summary>
    /// 瞬时服务标记
    /// </summary>
    public interface ITransient;

    /// <summary>
    /// 私有注册标记
    /// </summary>
    public interface IPrivateDependency;
}

namespace Furion.DynamicApiController
{
    /// <summary>
    /// 实现该接口的类即为 HTTP 控制器（见 DynamicApiControllerExtensions）
    /// </summary>
    public interface IDynamicApiController;

    /// <summary>
    /// 接口描述：类上给出分组、模块与顺序，方法上给出路由名
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ApiDescriptionSettingsAttribute(params string[] groups) : Attribute
    {
        public string[] Groups { get; } = groups;
        public string Name { get; set; }
        public string Module { get; set; }
        public int Order { get; set; }
    }
}

namespace Furion.DatabaseAccessor
{
    /// <summary>
    /// 工作单元标记
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UnitOfWorkAttribute : Attribute;
}

namespace Furion.FriendlyException
{
    /// <summary>
    /// 友好异常：以 HTTP 400 返回给调用方
    /// </summary>
    public class AppFriendlyException(object errorCode, string message) : Exception(message)
    {
        public object ErrorCode { get; } = errorCode;
    }

    /// <summary>
    /// 抛出友好异常
    /// </summary>
    public static class Oops
    {
        /// <summary>
        /// 以错误码创建异常，消息取错误码的 [Description]
        /// </summary>
        public static AppFriendlyException Oh(object errorCode)
        {
            var field = errorCode.GetType().GetField(errorCode.ToString()!);
            var description = field?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                .Cast<System.ComponentModel.DescriptionAttribute>().FirstOrDefault();
            return new AppFriendlyException(errorCode, description?.Description ?? errorCode.ToString()!);
        }
    }
}
