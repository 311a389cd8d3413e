/*
 * Contract for registering, looking up and removing IService instances, keyed by generic type,
 * runtime Type or string name, plus Clear for the whole set.
 */
using System;

namespace PelveTec.Services
{
    public interface IServiceLocator
    {
        IService Add<T>(IService service) where T : IService;
        IService Get<T>() where T : IService;

        IService Get(Type type);


        IService Add(string name, IService service);
        IService Get(string name);
        IService Add<T>(string name, IService service) where T : IService;
        
        void Remove(string name);

        void Remove(IService service);

        void Clear();
    }
}
