// Stand-in for ABP's Ddd.Domain, Ddd.Application(.Contracts) and AutoMapper, not served here; entities kept in memory.
// No sign-in service: every call is granted, policy names kept for a host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey>
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate);
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> InsertAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }

    public abstract class MemoryRepository<TEntity, TKey> : IRepository<TEntity, TKey>, ISingletonDependency
        where TEntity : Entity<TKey>
    {
        private readonly ConcurrentDictionary<TKey, TEntity> _entities = new();

        public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult(_entities.Values.AsQueryable());
        public Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate) => Task.FromResult(_entities.Values.AsQueryable().Any(predicate));
        /// <summary>
        /// A missing id throws KeyNotFoundException here, whereas ABP's repositories throw
        /// EntityNotFoundException.
        /// </summary>
        public Task<TEntity> GetAsync(TKey id) => Task.FromResult(_entities[id]);
        public Task DeleteAsync(TKey id) => Task.FromResult(_entities.TryRemove(id, out _));

        public Task<TEntity> InsertAsync(TEntity entity) =>
            _entities.TryAdd(entity.Id, entity) ? Task.FromResult(entity) : throw new ArgumentException($"Id {entity.Id} is taken.");
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class PagedResultDto<T>
    {
        public long TotalCount { get; set; }
        public IReadOnlyList<T> Items { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface ICrudAppService<TGetOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    {
        Task<TGetOutputDto> GetAsync(TKey id);
        Task<PagedResultDto<TGetOutputDto>> GetListAsync(TGetListInput input);
        Task<TGetOutputDto> CreateAsync(TCreateInput input);
        Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);
        Task DeleteAsync(TKey id);
    }

    public abstract class ApplicationService : ITransientDependency
    {
        public IServiceProvider ServiceProvider { get; set; }
        protected Type LocalizationResource { get; set; }
        protected Type ObjectMapperContext { get; set; }
        protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
    }

    public abstract class CrudAppService<TEntity, TGetOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : ApplicationService, ICrudAppService<TGetOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    {
        protected IRepository<TEntity, TKey> Repository { get; }
        /// <summary>
        /// These policy names are never checked here, so every call proceeds, while ABP's
        /// CrudAppService authorizes each operation against them.
        /// </summary>
        protected virtual string GetPolicyName { get; set; }
        protected virtual string GetListPolicyName { get; set; }
        protected virtual string CreatePolicyName { get; set; }
        protected virtual string UpdatePolicyName { get; set; }
        protected virtual string DeletePolicyName { get; set; }

        protected CrudAppService(IRepository<TEntity, TKey> repository) => Repository = repository;

        public virtual async Task<TGetOutputDto> GetAsync(TKey id) => await MapToGetOutputDtoAsync(await Repository.GetAsync(id));

        public virtual async Task<PagedResultDto<TGetOutputDto>> GetListAsync(TGetListInput input)
        {
            var items = await Task.WhenAll((await CreateFilteredQueryAsync(input)).ToList().Select(MapToGetOutputDtoAsync));
            return new PagedResultDto<TGetOutputDto> { TotalCount = items.Length, Items = items };
        }

        public virtual async Task<TGetOutputDto> CreateAsync(TCreateInput input) =>
            await MapToGetOutputDtoAsync(await Repository.InsertAsync(ObjectMapper.Map<TCreateInput, TEntity>(input)));

        /// <summary>
        /// Unlike ABP, no repository UpdateAsync follows. The change persists only because Map
        /// writes into the very object the dictionary holds.
        /// </summary>
        public virtual async Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input) =>
            await MapToGetOutputDtoAsync(ObjectMapper.Map(input, await Repository.GetAsync(id)));

        public virtual Task DeleteAsync(TKey id) => Repository.DeleteAsync(id);

        protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => Repository.GetQueryableAsync();

        protected virtual Task<TGetOutputDto> MapToGetOutputDtoAsync(TEntity entity) => Task.FromResult(ObjectMapper.Map<TEntity, TGetOutputDto>(entity));
    }
}

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            foreach (var service in context.Services.Where(s => typeof(ApplicationService).IsAssignableFrom(s.ImplementationType)).ToList())
                context.Services.Replace(ServiceDescriptor.Describe(service.ServiceType, provider =>
                {
                    var applicationService = (ApplicationService)ActivatorUtilities.CreateInstance(provider, service.ImplementationType);
                    applicationService.ServiceProvider = provider;
                    return applicationService;
                }, service.Lifetime));
        }
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = new();
        public bool Validate { get; set; }

        /// <summary>
        /// Any one validating call here validates every added assembly's maps, whereas ABP
        /// validates only that module's profiles.
        /// </summary>
        public void AddMaps<TModule>(bool validate = false)
        {
            Assemblies.Add(typeof(TModule).Assembly);
            Validate |= validate;
        }
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        /// <summary>
        /// TContext is ignored here, while ABP registers an IObjectMapper&lt;TContext&gt; for it.
        /// </summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
            services.AddSingleton<IMapper>(provider =>
            {
                var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
                var configuration = new MapperConfiguration(expression => expression.AddMaps(options.Assemblies));
                if (options.Validate)
                    configuration.AssertConfigurationIsValid();
                return configuration.CreateMapper();
            });
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
            context.ServiceProvider.GetRequiredService<IMapper>();
    }
}
