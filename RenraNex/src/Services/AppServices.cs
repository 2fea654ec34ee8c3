/*
 * Keeps one process-wide service collection and the provider built from it. Callers add
 * registrations with Register, chaining through the returned builder, and then call Build; before
 * that, Get throws and Find returns null. Registering after a build rebuilds the provider at once
 * and disposes the old one, so later resolutions come from a fresh provider with new singleton
 * instances.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace RenraNex.Services {
    public static class CoreServices {
        /// <summary>
        /// Maps ICommandManager to CommandManager as a singleton and returns the same collection so
        /// calls can be chained.
        /// </summary>
        public static IServiceCollection AddRenraNexCore(this IServiceCollection services) {
            services.AddSingleton<ICommandManager, CommandManager>();

            return services;
        }
    }

    public static class RenraNexServices {
        private static readonly ServiceCollection _services = new ServiceCollection();
        private static readonly object _lock = new object();
        private static IServiceProvider _provider;

        /// <summary>
        /// Runs the callback under the lock, and rebuilds the provider right away if one already
        /// exists so the new registrations take effect.
        /// </summary>
        public static RenraNexServicesBuilder Register(Action<IServiceCollection> configure) {
            lock (_lock) {
                configure(_services);
                if (_provider != null) Rebuild();
            }

            return new RenraNexServicesBuilder();
        }

        public static void Build() {
            lock (_lock) {
                Rebuild();
            }
        }

        public static T Get<T>() {
            if (_provider == null) {
                throw new InvalidOperationException(
                    $"RenraNexServices has not been built. Ensure Build() is called during host initialization before resolving {typeof(T).Name}.");
            }
            return _provider.GetRequiredService<T>();
        }

        /// <summary>
        /// Unlike Get, this returns null both before Build and when T has no registration.
        /// </summary>
        public static T Find<T>() where T : class {
            return _provider?.GetService<T>();
        }

        public static bool IsBuilt => _provider != null;

        /// <summary>
        /// Callers must hold _lock, since this swaps the shared provider.
        /// </summary>
        private static void Rebuild() {
            (_provider as IDisposable)?.Dispose();
            _provider = _services.BuildServiceProvider();
        }
    }

    public class RenraNexServicesBuilder {
        public RenraNexServicesBuilder Register(Action<IServiceCollection> configure) {
            RenraNexServices.Register(configure);
            return this;
        }

        public void Build() => RenraNexServices.Build();
    }
}
