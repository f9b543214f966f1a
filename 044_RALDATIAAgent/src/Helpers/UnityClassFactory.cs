using RALDATIA.Devices.Domain;
using System;
using Unity;

namespace RALDATIA.Agent.Helpers
{
    public class UnityClassFactory : IClassFactory
    {
        private readonly IUnityContainer _container;

        public UnityClassFactory(IUnityContainer container)
        {
            _container = container;
        }

        public object Create(Type type) => _container.Resolve(type);

        public T Resolve<T>() => _container.Resolve<T>();
    }
}
