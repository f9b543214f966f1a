/*
 * Creates objects through a Microsoft.Extensions.DependencyInjection service provider. Create
 * builds any type and fills its constructor parameters from the provider, while Resolve returns a
 * registered service.
 */
using RALDATIA.Devices.Domain;
using System;

using Microsoft.Extensions.DependencyInjection;

namespace RALDATIA.Devices.Domain
{
    public class NetCoreClassFactory : IClassFactory
    {
        private readonly IServiceProvider _provider;

        public NetCoreClassFactory(IServiceProvider provider)
        {
            _provider = provider;
        }

        public object Create(Type type) => ActivatorUtilities.CreateInstance(_provider, type);

        /// <summary>
        /// Throws when T is not registered.
        /// </summary>
        public T Resolve<T>() => _provider.GetRequiredService<T>();
    }
    
    public interface IClassFactory
    {
        object Create(Type type);
        T Resolve<T>();
    }
}
