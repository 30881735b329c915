// Stand-in for Prism's container abstraction (IContainerRegistry / IContainerProvider) with a
// small container: registered instances, pages registered for navigation by name,
// and classes built through their public constructor from what is registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>Lets the platform project register its own services.</summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterForNavigation(Type view, Type viewModel, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public static class ContainerExtensions
    {
        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page
            => registry.RegisterForNavigation(typeof(TView), typeof(TViewModel), name ?? typeof(TView).Name);
    }

    public static class ContainerLocator
    {
        public static PrismContainer Current { get; set; }
    }

    public class PrismContainer : IContainerRegistry, IContainerProvider
    {
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        internal readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        public IContainerRegistry RegisterInstance(Type type, object instance) { instances[type] = instance; return this; }

        public IContainerRegistry RegisterForNavigation(Type view, Type viewModel, string name)
        {
            Pages[name] = view;
            if (viewModel != null) ViewModelLocator.Registered[view] = viewModel;
            return this;
        }

        public object Resolve(Type type) => Resolve(type, new Dictionary<Type, object>());

        public object Resolve(Type type, IDictionary<Type, object> overrides)
        {
            if (TryResolve(type, overrides, out var result, out var missing)) return result;
            throw new InvalidOperationException($"{type.FullName} can't be built: nothing is registered for {missing}");
        }

        public bool TryResolve(Type type, IDictionary<Type, object> overrides, out object result)
            => TryResolve(type, overrides, out result, out _);

        bool TryResolve(Type type, IDictionary<Type, object> overrides, out object result, out string missing)
        {
            missing = null;
            if (overrides.TryGetValue(type, out result)) return true;
            if (instances.TryGetValue(type, out result)) return true;
            result = null;
            if (type.IsAbstract || type.IsInterface) { missing = type.FullName; return false; }
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var args = new List<object>();
                foreach (var p in ctor.GetParameters())
                {
                    if (overrides.TryGetValue(p.ParameterType, out var o) || instances.TryGetValue(p.ParameterType, out o)) args.Add(o);
                    else if (p.HasDefaultValue) args.Add(p.DefaultValue);
                    else { missing = p.ParameterType.FullName; args = null; break; }
                }
                if (args == null) continue;
                try { result = ctor.Invoke(args.ToArray()); }
                catch (TargetInvocationException e) { throw e.InnerException; }
                return true;
            }
            return false;
        }
    }
}

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public abstract class EventBase { }

    public class PubSubEvent<TPayload> : EventBase
    {
        readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();
        /// <summary>
        /// Subscribers are kept by strong reference in a plain list, and no token is returned.
        /// Prism's PubSubEvent holds subscribers weakly by default and returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action<TPayload> action) => subscribers.Add(action);
        public void Unsubscribe(Action<TPayload> action) => subscribers.Remove(action);
        public void Publish(TPayload payload) { foreach (var s in subscribers.ToList()) s(payload); }
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            if (!events.TryGetValue(typeof(TEvent), out var e)) events[typeof(TEvent)] = e = new TEvent();
            return (TEvent)e;
        }
    }
}

// Namespaces the app imports without using a type from them.
namespace Prism.AppModel { interface INamespaceOnly { } }
namespace Prism.Common { interface INamespaceOnly { } }
namespace Prism.Logging { interface INamespaceOnly { } }
namespace Prism.Navigation.Xaml { interface INamespaceOnly { } }
