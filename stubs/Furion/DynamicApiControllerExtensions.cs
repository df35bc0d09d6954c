// Stand-in for the part of the Furion framework that turns every IDynamicApiController class into an
// HTTP controller, with routes api/{Module}/{class less "Service"}/{Name or method less "Async"}, and
// that answers an AppFriendlyException with HTTP 400.
using System.Reflection;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Microsoft.Extensions.DependencyInjection;

/// <summary>
/// 动态 API 控制器注册
/// </summary>
public static class DynamicApiControllerExtensions
{
    /// <summary>
    /// 把入口程序集中所有 IDynamicApiController 类注册为控制器
    /// </summary>
    public static IMvcBuilder AddDynamicApiControllers(this IMvcBuilder builder)
    {
        builder.ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(new DynamicApiControllerFeatureProvider()));
        return builder.AddMvcOptions(options =>
        {
            options.Conventions.Add(new DynamicApiControllerConvention());
            options.Filters.Add(new FriendlyExceptionFilter());
        });
    }

    private class DynamicApiControllerFeatureProvider : ControllerFeatureProvider
    {
        protected override bool IsController(TypeInfo typeInfo) =>
            base.IsController(typeInfo) || (typeInfo.IsClass && typeInfo.IsPublic && !typeInfo.IsAbstract
                && !typeInfo.ContainsGenericParameters && typeof(IDynamicApiController).IsAssignableFrom(typeInfo));
    }

    private class DynamicApiControllerConvention : IApplicationModelConvention
    {
        public void Apply(ApplicationModel application)
        {
            foreach (var controller in application.Controllers.Where(c => typeof(IDynamicApiController).IsAssignableFrom(c.ControllerType)))
            {
                var module = controller.ControllerType.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Module;
                // Only a Service suffix is trimmed here; Furion by default also trims others, such
                // as AppService and Controller.
                controller.ControllerName = Trim(controller.ControllerType.Name, "Service");
                foreach (var action in controller.Actions)
                {
                    // The name keeps its case and any verb prefix, whereas Furion by default drops
                    // prefixes such as Get and writes route parts in lower-case kebab form.
                    var name = action.ActionMethod.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Name ?? Trim(action.ActionMethod.Name, "Async");
                    var template = string.Join('/', new[] { "api", module, controller.ControllerName, name }.Where(x => !string.IsNullOrEmpty(x)));
                    // Furion also maps Update or Put to PUT and Delete or Remove to DELETE; this
                    // stub sends those to POST.
                    var hasVerb = action.Selectors.Any(s => s.ActionConstraints.OfType<HttpMethodActionConstraint>().Any());
                    foreach (var selector in action.Selectors)
                    {
                        selector.AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(template));
                        // Without an Http* attribute the verb follows the method name: Get… is GET, else POST.
                        if (!hasVerb)
                            selector.ActionConstraints.Add(new HttpMethodActionConstraint([name.StartsWith("Get") ? "GET" : "POST"]));
                    }
                    foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null && IsComplex(p.ParameterType)))
                        parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
                }
            }
        }

        private static string Trim(string name, string suffix) =>
            name.EndsWith(suffix) && name.Length > suffix.Length ? name[..^suffix.Length] : name;

        private static bool IsComplex(Type type) => type != typeof(CancellationToken)
            && !TypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string));
    }

    private class FriendlyExceptionFilter : IExceptionFilter
    {
        public void OnException(ExceptionContext context)
        {
            if (context.Exception is not AppFriendlyException exception) return;
            context.Result = new BadRequestObjectResult(new { code = exception.ErrorCode.ToString(), message = exception.Message });
            context.ExceptionHandled = true;
        }
    }
}
