/*
 * Manages reimbursement project records through HTTP endpoints for paging, listing, fetching,
 * creating or updating, toggling status and deleting, plus a non-HTTP sync entry point driven by
 * incoming sync requests. Queries and writes go through the SqlSugar repository, while a cached
 * simple list (id/name-style projections ordered by status then name) is kept under one fixed key.
 * Every successful write (add, update, status change, delete) rebuilds that cache by calling
 * GetSimplesFromCacheAsync with the force flag, so readers of GetSimplesAsync see fresh data. Both
 * SetAsync and SyncAsync match incoming data to an existing row by item name before choosing
 * between update and insert.
 */
using Rendanix.DataAccess.SqlSugar;
using Rendanix.Reimbursement.Request;
using Rendanix.Reimbursement.Response;
using Rendanix.Service;
using Furion.DependencyInjection;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;
using Rendanix.Reimbursement.DataEntity;
using Furion.DynamicApiController;
using SqlSugar;
using Rendanix.Model;
using Furion.FriendlyException;
using Rendanix.Caching;
using Rendanix.Model.Request;
using Rendanix.Core;
using Mapster;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Reimbursement.Service
{
    /// <summary>
    /// 报销项目信息服务类
    /// </summary>
    [ApiDescriptionSettings("Reimbursement", Module = "reimb", Order = 610)]
    [Description("报销项目信息服务类")]
    [DisplayName("报销项目信息服务类")]
    public class ApplyProjectService : IDynamicApiController, IApplyProjectService, IService, ITransient, IPrivateDependency
    {
        /// <summary>
        /// 服务提供器
        /// </summary>
        private readonly IServiceProvider _provider;
        /// <summary>
        /// 报销项目信息仓储
        /// </summary>
        private readonly ISqlSugarRepository<ApplyProject> _repository;
        /// <summary>
        /// Built entirely from nameof, this resolves to
        /// "Rendanix.Reimbursement.Service:ApplyProject:SimpleList", so renaming the namespace
        /// parts or the entity changes the cache key.
        /// </summary>
        private const string SimpleListCacheKey = $"{nameof(Rendanix)}.{nameof(Reimbursement)}.{nameof(Service)}:{nameof(ApplyProject)}:SimpleList";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="repository"></param>
        public ApplyProjectService(IServiceProvider provider
            , ISqlSugarRepository<ApplyProject> repository)
        {
            // The provider is kept so the cache service and the CAP publisher are resolved on
            // demand inside each call rather than injected.
            _provider = provider;
            _repository = repository;
        }
        #region [ PageAsync方法 ]
        /// <summary>
        /// 获取报销项目信息分页列表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [ApiDescriptionSettings(Name = "page")]
        [DisplayName("获取报销项目信息分页列表")]
        [HttpGet]
        public virtual async Task<IPagedList<ApplyProjectItemResponse>> PageAsync([FromQuery] PageApplyProjectRequest request, CancellationToken cancellationToken = default)
        {
            // Both filters are exact-equality matches and apply only when the request is non-null
            // and the value is present; without sort input the order falls back to Id descending.
            return await _repository.AsQueryable()
                .WhereIF(request != null && request.ItemCoding.HasVal(), x => x.ItemCoding == request.ItemCoding)
                .WhereIF(request != null && request.ItemName.HasVal(), x => x.ItemName == request.ItemName)
                .OrderBuilder(request, orderField: nameof(Model.BaseEntity.Id), defaultIsDesc: true)
                .ToPagedListAsync<ApplyProject, ApplyProjectItemResponse>(request, cancellationToken);
        }
        #endregion

        #region [ ListAsync方法 ]
        /// <summary>
        /// 获取报销项目信息列表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DisplayName("获取报销项目信息列表")]
        public virtual async Task<IEnumerable<ApplyProjectItemResponse>> GetListAsync([FromQuery] ListApplyProjectRequest request, CancellationToken cancellationToken = default)
        {
            // Unlike PageAsync this returns every matching row unpaged, ordered by Status then
            // ActiveTime.
            return await _repository.AsQueryable()
                .WhereIF(request != null && request.ItemCoding.HasVal(), x => x.ItemCoding == request.ItemCoding)
                .WhereIF(request != null && request.ItemName.HasVal(), x => x.ItemName == request.ItemName)
                .OrderBy(x => new { x.Status, x.ActiveTime })
                .Select<ApplyProjectItemResponse>()
                .ToListAsync(cancellationToken);
        }
        #endregion

        #region [ GetAsync方法 ]
        /// <summary>
        /// 根据主键获取报销项目信息
        /// </summary>
        /// <param name="request">项目报销主键请求对象</param>
        /// <param name="cancellationToken"></param>
        /// <returns>项目报销响应对象</returns>
        [ApiDescriptionSettings(Name = "Get")]
        [DisplayName("获取单条报销项目信息对象实例")]
        [HttpGet]
        public virtual Task<ApplyProjectResponse> GetAsync([FromQuery] KeyApplyProjectRequest request, CancellationToken cancellationToken = default)
        {
            // A null request is rejected up front because the Where lambda below dereferences
            // request.Id.
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);

            // The entity is projected straight to the response type in the query; the result is
            // whatever FirstAsync yields when no row has this Id.
            return _repository.AsQueryable()
                .Where(x => x.Id == request.Id)
                .Select<ApplyProjectResponse>()
                .FirstAsync(cancellationToken);
        }
        #endregion

        #region [ SetAsync方法 ]
        /// <summary>
        /// 设置报销项目信息
        /// </summary>
        /// <param name="request">报销项目请求对象</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [ApiDescriptionSettings(Name = "Set")]
        [DisplayName("设置报销项目信息")]
        [HttpPost]
        public virtual async Task<bool> SetAsync(SetApplyProjectRequest request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);

            bool result = false;

            #region [ 编号不一致时获取表对应编号 ]
            // A request without an Id but with a name is matched to an existing row of the same
            // name, so re-submitting a known name updates that row instead of inserting a
            // duplicate.
            if (request.Id == 0 && request.ItemName.HasVal())
            {
                request.Id = await _repository.AsQueryable()
                    .Where(x => x.ItemName == request.ItemName)
                    .Select(x => x.Id)
                    .FirstAsync(cancellationToken);
            }
            #endregion
            // A positive Id alone is not enough for an update; the row must also exist, so a
            // caller-supplied Id absent from the table leads to an insert.
            bool isUpdate = request.Id > 0;
            if (isUpdate)
                isUpdate = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);

            if (isUpdate)
            {
                result = await UpdateAsync(request, cancellationToken: cancellationToken);
            }
            else
            {
                (result, _) = await AddAsync(request, cancellationToken: cancellationToken);
            }

            return result;
        }
        #endregion

        #region [ SetStatusAsync方法 ]
        /// <summary>
        /// 设置报销项目信息启/禁用状态
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [ApiDescriptionSettings(Name = "SetStatus")]
        [DisplayName("设置报销项目信息启/禁用状态")]
        [HttpPost]
        public virtual async Task<bool> SetStatusAsync(SetStatusRequest request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);
            // Status values outside the BaseStatus enum are rejected before anything is read from
            // the database.
            if (!Enum.IsDefined(typeof(BaseStatus), request.Status))
                throw Oops.Oh(ErrorCode.Custom);

            // Starting at true means an Id with no matching row performs no update yet still
            // reports success and still rebuilds the cache below.
            bool result = true;
            var item = await _repository.AsQueryable()
                .FirstAsync(x => x.Id == request.Id, cancellationToken);
            if (item.HasVal())
            {
                // ReSetValue changes only the status, and the activation time only when enabling;
                // IgnoreColumns(true) keeps null-valued properties out of the UPDATE statement.
                result = await _repository.AsUpdateable(item)
                    .ReSetValue(x =>
                    {
                        x.Status = request.Status;
                        if (request.Status == BaseStatus.Enable)
                        {
                            // Disabling leaves ActiveTime untouched, so it keeps recording the
                            // most recent enable.
                            x.ActiveTime = DateTime.Now;
                        }
                    })
                    .IgnoreColumns(true)
                    .ExecuteCommandAsync(cancellationToken) > 0;
            }
            if (result)
            {
                // Passing true drops the cached simple list and reloads it from the database.
                await GetSimplesFromCacheAsync(true, cancellationToken);
            }
            return result;
        }
        #endregion

        #region [ SyncAsync ]
        /// <summary>
        /// 同步报销项目信息
        /// </summary>
        [NonAction]
        [DisplayName("同步报销项目信息")]
        public virtual async Task<bool> SyncAsync(SyncRequest<SetApplyProjectRequest> request, CancellationToken cancellationToken = default)
        {
            // The result starts as a failure, so a request that is neither a delete with a
            // BusinessId nor carries Data ends as a failure and publishes nothing.
            var result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

            if (request.IsDeleted && request.BusinessId > 0)
            {
                // DeleteAsync throws RecordNotFound when the row is absent, so that exception
                // leaves this method instead of producing a Fail result.
                result = (await DeleteAsync(new KeyApplyProjectRequest { Id = request.BusinessId }, cancellationToken))
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else if (request.Data.HasVal())
            {
                if (request.BusinessId > 0)
                {
                    // A positive BusinessId is first taken as the target row id, but the name
                    // match below can still replace it.
                    request.Data.Id = request.BusinessId;
                }

                // 关键项是否一致，获取系统ID
                {
                    // The item name is the key field: when a row with this name exists, its Id
                    // wins over any BusinessId, e.g. BusinessId 0 with a name already stored under
                    // Id 7 sets Data.Id and BusinessId to 7 and takes the update path.
                    if (request.Data.ItemName.HasVal())
                    {
                        if(await _repository.IsAnyAsync(x=> x.ItemName == request.Data.ItemName,cancellationToken))
                        {
                            request.Data.Id = await _repository.AsQueryable()
                            .Where(x => x.ItemName == request.Data.ItemName)
                            .Select(x => x.Id)
                            .FirstAsync(cancellationToken);

                            if (request.Data.Id > 0)
                            {
                                request.BusinessId = request.Data.Id;
                            }
                        }
                    }
                }
                bool isUpdate = request.Data.Id > 0;

                // As in SetAsync, an update needs both a positive Id and an existing row;
                // otherwise the data is inserted.
                isUpdate = isUpdate && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);

                if (isUpdate)
                {
                    // isSync true makes UpdateAsync keep the stored TwiceRatio, Status and
                    // ActiveTime, so sync only changes the other mapped fields.
                    result = await UpdateAsync(request.Data, true, cancellationToken)
                        ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                        : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
                }
                else
                {
                    var addResult = await AddAsync(request.Data, true, cancellationToken);
                    if (addResult.result)
                    {
                        // BusinessId is set to the new row id before the Success result is built,
                        // so the published result carries the local id for the sender.
                        request.BusinessId = addResult.id;
                    }
                    result = addResult.result
                        ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                        : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
                }
            }

            // Only a successful sync with a non-blank event name is published; a success without
            // an event name still returns false.
            if (result?.SyncStatus == SyncStatus.Success && !string.IsNullOrWhiteSpace(request.ResultEventId))
            {
                // When no ICapPublisher is registered the null-conditional falls back to a
                // completed task, so nothing is published but the method still returns true.
                await (_provider.GetService<ICapPublisher>()?.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken) ?? Task.CompletedTask);
                return true;
            }
            return false;
        }
        #endregion

        #region [ DeleteAsync方法 ]
        /// <summary>
        /// 删除报销项目信息
        /// </summary>
        /// <param name="request">项目报销主键请求对象</param>
        /// <param name="cancellationToken"></param>
        /// <returns>成功/失败</returns>
        [ApiDescriptionSettings(Name = "Delete")]
        [DisplayName("删除报销项目信息")]
        [HttpDelete]
        public virtual async Task<bool> DeleteAsync([FromQuery] KeyApplyProjectRequest request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);

            // A missing row is reported as RecordNotFound rather than as a false result.
            var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
            if (!model.HasVal())
            {
                throw Oops.Oh(ErrorCode.RecordNotFound);
            }
            // Success is judged by the repository call affecting at least one row; the row is
            // passed as loaded, not re-queried.
            bool result = await _repository.FakeDeleteUserAsync(model, cancellationToken) > 0;
            if (result)
            {
                await GetSimplesFromCacheAsync(true, cancellationToken);
            }
            return result;
        }
        #endregion

        #region [ GetSimplesAsync ]
        /// <summary>
        /// 获取报销项目基础信息
        /// </summary>
        /// <returns></returns>
        [ApiDescriptionSettings(Name = "Simples")]
        [DisplayName("获取报销项目基础信息")]
        [HttpGet]
        public virtual Task<IEnumerable<SimpleApplyProjectResponse>> GetSimplesAsync(CancellationToken cancellationToken = default)
        {
            // Passing false reads the cache first and touches the database only when the key is
            // absent.
            return GetSimplesFromCacheAsync(false, cancellationToken);
        }
        #endregion

        #region [ 内部方法 ]
        #region [ AddAsync ]
        /// <summary>
        /// 添加报销项目信息
        /// </summary>
        /// <param name="request">项目报销请求对象</param>
        /// <param name="isSync">添加方式是否为同步</param>
        /// <param name="cancellationToken"></param>
        /// <returns>成功/失败</returns>
        private async Task<(bool result, long id)> AddAsync(SetApplyProjectRequest request, bool isSync = false, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);

            // Mapster maps the request onto a new entity; the sync path then overrides two fields
            // with fixed defaults.
            ApplyProject item = request.Adapt<ApplyProject>();
            if (isSync)
            {
                // Synced records always start with TwiceRatio 100 and enabled status, whatever the
                // incoming data holds.
                item.TwiceRatio = 100;
                item.Status = BaseStatus.Enable; // 同步默认为“启用”
            }
            bool result = false;
            if (item.HasVal())
            {
                // Any record inserted as enabled gets its activation time stamped at creation.
                if (item.Status == BaseStatus.Enable) item.ActiveTime = DateTime.Now;
                if (await _repository.InsertAsync(item, cancellationToken))
                {
                    // Success requires both the insert call to succeed and the entity to hold a
                    // positive Id afterwards.
                    result = item.Id > 0;
                }
            }
            if (result)
            {
                await GetSimplesFromCacheAsync(true, cancellationToken);
            }
            // On failure the id is reported as 0, which callers such as SyncAsync use only when
            // the flag is true.
            return (result, result ? item.Id : 0);
        }
        #endregion

        #region [ UpdateAsync ]
        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="request">项目报销请求对象</param>
        /// <param name="isSync">添加方式是否为同步</param>
        /// <param name="cancellationToken"></param>
        /// <returns>成功/失败</returns>
        private async Task<bool> UpdateAsync(SetApplyProjectRequest request, bool isSync = false, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw Oops.Oh(ErrorCode.InvalidParameter);

            // The stored row is loaded first so its current values can be kept and then overlaid
            // by the request.
            ApplyProject item = await _repository.GetByIdAsync(request.Id, cancellationToken);
            // These three values are captured before mapping so the sync path can restore them
            // afterwards.
            var twiceRatio = item.TwiceRatio;
            var status = item.Status;
            var activeTime = item.ActiveTime;
            // Outside sync, a Disable-to-Enable transition stamps ActiveTime; this is done on the
            // loaded entity before the request is mapped onto it.
            if (!isSync && item.Status == BaseStatus.Disable && request.Status == BaseStatus.Enable)
            {
                item.ActiveTime = DateTime.Now;
            }
            // Mapster copies the request onto the existing entity instance rather than creating a
            // new one.
            item = request.Adapt(item);

            if (isSync)
            {
                // Restoring the captured values means a sync update can never change the ratio,
                // the status or the activation time.
                item.TwiceRatio = twiceRatio;
                item.Status = status;
                item.ActiveTime = activeTime;
            }
            bool result = false;
            if (item.HasVal())
            {
                // Null properties are left out of the UPDATE, and success means at least one row
                // was affected.
                result = await _repository.AsUpdateable(item)
                  .IgnoreColumns(true)
                  .ExecuteCommandAsync(cancellationToken) > 0;
            }
            if (result)
            {
                await GetSimplesFromCacheAsync(true, cancellationToken);
            }
            return result;
        }
        #endregion

        #region [ GetSimplesFromCacheAsync ]
        /// <summary>
        /// 获取报销项目简易集合
        /// </summary>
        /// <param name="isDirectlyFromDatabase">是否强制从数据库中获取</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<IEnumerable<SimpleApplyProjectResponse>> GetSimplesFromCacheAsync(bool isDirectlyFromDatabase = false, CancellationToken cancellationToken = default)
        {
            var cache = _provider.GetService<ICacheService>();
            // Removing the key when forced guarantees the lookups below miss, so the list is
            // rebuilt from the database.
            if (isDirectlyFromDatabase && cache.ExistKey(SimpleListCacheKey)) cache.Remove(SimpleListCacheKey);

            #region [ 缓存获取 ]
            var items = cache.Get<IEnumerable<SimpleApplyProjectResponse>>(SimpleListCacheKey);
            if (items.HasVal())
                return items;
            // An existing key whose value holds no items is returned as-is, so an empty cached
            // list is served without querying the database again.
            if (cache.ExistKey(SimpleListCacheKey))
                return items;
            #endregion

            #region [ 数据库获取 ]

            // The full table is projected to the simple response, ordered by Status then ItemName.
            items = await _repository.AsQueryable()
                .OrderBy(x => new { x.Status, x.ItemName })
                .Select<SimpleApplyProjectResponse>()
                .ToListAsync(cancellationToken);

            // When storing fails, the cache is read once more, which may return whatever another
            // writer stored or nothing.
            if (cache.Set(SimpleListCacheKey, items))
                return items;

            return cache.Get<IEnumerable<SimpleApplyProjectResponse>>(SimpleListCacheKey);
            #endregion
        }
        #endregion

        #region [ RemoveSimplesCache ]
        /// <summary>
        /// 移除缓存
        /// </summary>
        private void RemoveSimplesCache(CancellationToken cancellationToken = default)
        {
            // Drops the cached simple list without reloading it, leaving the next
            // GetSimplesFromCacheAsync call to rebuild it.
            var cache = _provider.GetService<ICacheService>();
            if (cache.ExistKey(SimpleListCacheKey))
                cache.Remove(SimpleListCacheKey);
        }
        #endregion

        #endregion
    }
}
