/*
 * Builds the web host. It registers controllers with dynamic API controllers, one shared
 * SqlSugarScope, a generic repository per entity type, a process-wide in-memory cache, an
 * in-process patient client, and transient business and subscriber services. It then configures
 * CAP with PostgreSQL storage and an in-process broker, maps controllers and runs.
 */
using Rendanix.Reimbursement;
using Rendanix.Reimbursement.Service;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers().AddDynamicApiControllers();
builder.Services.AddSingleton<SqlSugarScope>();
// Open generic registration: each ISqlSugarRepository<T> request gets a new SqlSugarRepository<T>,
// and all of them share the singleton SqlSugarScope registered above.
builder.Services.AddTransient(typeof(ISqlSugarRepository<>), typeof(SqlSugarRepository<>));
// A singleton, so every request and subscriber sees the same cached entries for the life of the
// process.
builder.Services.AddSingleton<ICacheService, MemoryCacheService>();
builder.Services.AddSingleton<IPatientClient, InProcessPatientClient>();
builder.Services.AddTransient<IApplyProjectService, ApplyProjectService>();
builder.Services.AddTransient<IApplyUserService, ApplyUserService>();
builder.Services.AddTransient<ICostApplyOrderStatusLogService, CostApplyOrderStatusLogService>();
builder.Services.AddTransient<ICostApplyOrderService, CostApplyOrderService>();
builder.Services.AddTransient<ICostApplyOrderDetailService, CostApplyOrderDetailService>();
builder.Services.AddTransient<IApplyProjectSubscriberService, ApplyProjectSubscriberService>();
builder.Services.AddTransient<IApplyUserSubscriberService, ApplyUserSubscriberService>();
builder.Services.AddTransient<ICostApplyOrderStatusLogSubscriberService, CostApplyOrderStatusLogSubscriberService>();
builder.Services.AddTransient<ICostApplyOrderSubscriberService, CostApplyOrderSubscriberService>();
builder.Services.AddTransient<ICostApplyOrderDetailSubscriberService, CostApplyOrderDetailSubscriberService>();
builder.Services.AddCap(options =>
{
    // Reads the "Cap" entry under ConnectionStrings.
    options.UsePostgreSql(builder.Configuration.GetConnectionString("Cap")!);
    options.UseInProcessBroker();
});

var app = builder.Build();
app.MapControllers();
app.Run();

/// <summary>
/// 程序入口（测试经由 WebApplicationFactory 启动）
/// </summary>
public partial class Program;
