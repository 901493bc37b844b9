// Stand-in for Splat.Microsoft.Extensions.DependencyInjection's MicrosoftDependencyResolver: a Splat resolver over an IServiceCollection and the provider built from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Splat.Microsoft.Extensions.DependencyInjection
{
    public class MicrosoftDependencyResolver : IDependencyResolver
    {
        [ThreadStatic]
        private static bool _resolvingFromSnapshot;

        private readonly object _lock = new object();
        private readonly IServiceCollection _services;
        private readonly Dictionary<(Type, string), List<Func<object>>> _lateRegistrations = new Dictionary<(Type, string), List<Func<object>>>();
        private readonly List<(Type Type, string Contract, Action<IDisposable> Callback)> _callbacks = new List<(Type, string, Action<IDisposable>)>();
        private IServiceProvider _provider;
        private ServiceProvider _snapshot;
        private int _snapshotCount = -1;

        public MicrosoftDependencyResolver(IServiceCollection services)
        {
            _services = services ?? throw new ArgumentNullException(nameof(services));
        }

        public object GetService(Type serviceType, string contract = null)
        {
            serviceType ??= typeof(NullServiceType);
            lock (_lock)
            {
                if (_lateRegistrations.TryGetValue((serviceType, contract), out var late) && late.Count > 0)
                {
                    return late[late.Count - 1]();
                }
            }

            return Resolve(provider => contract == null
                ? provider.GetService(serviceType)
                : ((IKeyedServiceProvider)provider).GetKeyedService(serviceType, contract));
        }

        public IEnumerable<object> GetServices(Type serviceType, string contract = null)
        {
            serviceType ??= typeof(NullServiceType);
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            var fromContainer = (IEnumerable)Resolve(provider => contract == null
                ? provider.GetService(enumerableType)
                : ((IKeyedServiceProvider)provider).GetKeyedService(enumerableType, contract));
            var result = fromContainer?.Cast<object>().ToList() ?? new List<object>();
            lock (_lock)
            {
                if (_lateRegistrations.TryGetValue((serviceType, contract), out var late))
                {
                    result.AddRange(late.Select(x => x()));
                }
            }

            return result;
        }

        public bool HasRegistration(Type serviceType, string contract = null)
        {
            serviceType ??= typeof(NullServiceType);
            lock (_lock)
            {
                return (_lateRegistrations.TryGetValue((serviceType, contract), out var late) && late.Count > 0)
                    || _services.Any(x => Matches(x, serviceType, contract));
            }
        }

        public void Register(Func<object> factory, Type serviceType, string contract = null)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            serviceType ??= typeof(NullServiceType);
            List<Action<IDisposable>> toNotify;
            lock (_lock)
            {
                // Splat's resolver throws InvalidOperationException on Register once its container
                // is built; this stub instead keeps the factory in _lateRegistrations, which
                // GetService answers from before the container (newest first) and GetServices
                // appends after the container's results. The container counts as built here once a
                // registered factory has run under a provider other than the stub's own snapshot
                // (see Create).
                if (_provider != null)
                {
                    if (!_lateRegistrations.TryGetValue((serviceType, contract), out var late))
                    {
                        late = new List<Func<object>>();
                        _lateRegistrations[(serviceType, contract)] = late;
                    }

                    late.Add(factory);
                }
                else if (contract == null)
                {
                    _services.Add(new ServiceDescriptor(serviceType, sp => Create(sp, factory), ServiceLifetime.Transient));
                }
                else
                {
                    _services.Add(new ServiceDescriptor(serviceType, contract, (sp, _) => Create(sp, factory), ServiceLifetime.Transient));
                }

                toNotify = _callbacks.Where(x => x.Type == serviceType && x.Contract == contract).Select(x => x.Callback).ToList();
            }

            foreach (var callback in toNotify)
            {
                callback(new CallbackRemoval(() => RemoveCallback(callback)));
            }
        }

        public void UnregisterCurrent(Type serviceType, string contract = null)
        {
            Unregister(serviceType ?? typeof(NullServiceType), contract, all: false);
        }

        public void UnregisterAll(Type serviceType, string contract = null)
        {
            Unregister(serviceType ?? typeof(NullServiceType), contract, all: true);
        }

        public IDisposable ServiceRegistrationCallback(Type serviceType, string contract, Action<IDisposable> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            serviceType ??= typeof(NullServiceType);
            var removal = new CallbackRemoval(() => RemoveCallback(callback));
            int existing;
            lock (_lock)
            {
                _callbacks.Add((serviceType, contract, callback));
                existing = _services.Count(x => Matches(x, serviceType, contract))
                    + (_lateRegistrations.TryGetValue((serviceType, contract), out var late) ? late.Count : 0);
            }

            for (var i = 0; i < existing; i++)
            {
                callback(removal);
            }

            return removal;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _snapshot?.Dispose();
                _snapshot = null;
            }
        }

        private object Create(IServiceProvider serviceProvider, Func<object> factory)
        {
            if (!_resolvingFromSnapshot)
            {
                lock (_lock)
                {
                    _provider ??= serviceProvider;
                }
            }

            return factory();
        }

        private object Resolve(Func<IServiceProvider, object> resolve)
        {
            IServiceProvider provider;
            lock (_lock)
            {
                provider = _provider;
                if (provider == null && (_snapshot == null || _snapshotCount != _services.Count))
                {
                    _snapshot?.Dispose();
                    _snapshot = _services.BuildServiceProvider();
                    _snapshotCount = _services.Count;
                }
            }

            if (provider != null)
            {
                return resolve(provider);
            }

            _resolvingFromSnapshot = true;
            try
            {
                return resolve(_snapshot);
            }
            finally
            {
                _resolvingFromSnapshot = false;
            }
        }

        private void Unregister(Type serviceType, string contract, bool all)
        {
            lock (_lock)
            {
                // Splat throws here for any type once the container is built; this stub throws
                // only when no late registration is left to remove, and otherwise removes the
                // newest one or all of them.
                if (_provider != null)
                {
                    if (!_lateRegistrations.TryGetValue((serviceType, contract), out var late) || late.Count == 0)
                    {
                        throw new InvalidOperationException("The container has been built; its registrations can no longer be removed.");
                    }

                    late.RemoveRange(all ? 0 : late.Count - 1, all ? late.Count : 1);
                    return;
                }

                var matching = _services.Where(x => Matches(x, serviceType, contract)).ToList();
                foreach (var descriptor in all ? matching : matching.Skip(Math.Max(0, matching.Count - 1)))
                {
                    _services.Remove(descriptor);
                }
            }
        }

        private void RemoveCallback(Action<IDisposable> callback)
        {
            lock (_lock)
            {
                _callbacks.RemoveAll(x => x.Callback == callback);
            }
        }

        private static bool Matches(ServiceDescriptor descriptor, Type serviceType, string contract)
            => descriptor.ServiceType == serviceType && Equals(descriptor.ServiceKey, contract);

        private sealed class CallbackRemoval : IDisposable
        {
            private Action _remove;

            public CallbackRemoval(Action remove)
            {
                _remove = remove;
            }

            public void Dispose()
            {
                _remove?.Invoke();
                _remove = null;
            }
        }
    }
}
