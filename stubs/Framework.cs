/*
 * Stand-in for the application framework that hosts the tool: the application, its work items with
 * their services, items, child work items and shared state, and the object builder that creates
 * items with constructor, property and state injection. Only the members that the tool calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Torderel.Framework.BusinessParts.TaxNumberManager;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Environment;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Tool.KSt.Interfaces;

namespace Torderel.Framework.ConfigurationModel
{
  /// <summary>The settings of the program's config file (appSettings), as a copy that a run may change.</summary>
  public class AppConfigProfile
  {
    public NameValueCollection Settings { get; } = new NameValueCollection(ConfigurationManager.AppSettings);
  }
}

namespace Torderel.Framework.ApplicationModel
{
  public abstract class Application<TWorkItem> where TWorkItem : WorkItem, new()
  {
    public AppConfigProfile ConfigurationProfile { get; set; }

    public TWorkItem RootWorkItem { get; private set; }

    /// <summary>Creates the root work item with the host's services, then starts the application.</summary>
    public void Run()
    {
      RootWorkItem = new TWorkItem();
      var settings = ConfigurationProfile.Settings;
      var services = RootWorkItem.Services;
      services.Add(ConfigurationProfile);
      services.Add<IEnvironmentManager>(new EnvironmentManager(settings));
      services.Add<IAuthorizationService>(new AuthorizationService(settings));
      services.Add<ITypeCatalog>(new TypeCatalog());
      services.Add<ISkinningManager>(new SkinningManager());
      services.Add<IPlugInManager>(new PlugInManager(RootWorkItem));
      services.Add<IMessageManager>(new MessageManager());
      services.Add<ITaxNumberManager>(new TaxNumberManager());
      services.Add<IDataService>(new FileDataService(settings));
      Start();
    }

    protected abstract void Start();
  }
}

namespace Torderel.Framework.Security
{
  public class ApplicationAccessDeniedException : Exception
  {
  }
}

namespace Torderel.Framework.Collections
{
  public sealed class ServiceCollection
  {
    private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    private readonly WorkItem owner;

    internal ServiceCollection(WorkItem owner)
    {
      this.owner = owner;
    }

    public void Add<T>(T service)
    {
      services[typeof(T)] = service;
    }

    /// <summary>Looks in this work item, then in its parents; null when absent unless ensureExists.</summary>
    public T Get<T>(bool ensureExists = false)
    {
      return (T)Get(typeof(T), ensureExists);
    }

    internal object Get(Type type, bool ensureExists)
    {
      if (services.TryGetValue(type, out var service)) return service;
      if (owner.Parent != null) return owner.Parent.Services.Get(type, ensureExists);
      if (ensureExists) throw new InvalidOperationException($"Der Dienst {type} ist nicht vorhanden.");
      return null;
    }
  }

  /// <summary>The items or child work items of a work item; AddNew builds a new one in the owner.</summary>
  public sealed class ManagedObjectCollection
  {
    private readonly WorkItem owner;

    internal ManagedObjectCollection(WorkItem owner)
    {
      this.owner = owner;
    }

    public T AddNew<T>()
    {
      return (T)AddNew(typeof(T));
    }

    internal object AddNew(Type type)
    {
      var item = owner.Build(type);
      if (item is WorkItem child) child.Parent = owner;
      return item;
    }
  }

  public sealed class StateCollection
  {
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();
    private readonly Dictionary<string, EventHandler<StateChangedEventArgs>> handlers =
      new Dictionary<string, EventHandler<StateChangedEventArgs>>();

    public object this[string key]
    {
      get { return values.TryGetValue(key, out var value) ? value : null; }
      set
      {
        values[key] = value;
        if (handlers.TryGetValue(key, out var handler)) handler(this, new StateChangedEventArgs(value));
      }
    }

    internal void Subscribe(string key, EventHandler<StateChangedEventArgs> handler)
    {
      handlers.TryGetValue(key, out var existing);
      handlers[key] = existing + handler;
    }
  }
}

namespace Torderel.Framework.WorkItemModel
{
  public class WorkItem
  {
    public WorkItem()
    {
      Services = new ServiceCollection(this);
      Items = new ManagedObjectCollection(this);
      WorkItems = new ManagedObjectCollection(this);
    }

    public WorkItem Parent { get; internal set; }

    public WorkItem RootWorkItem => Parent == null ? this : Parent.RootWorkItem;

    public ServiceCollection Services { get; }

    public ManagedObjectCollection Items { get; }

    public ManagedObjectCollection WorkItems { get; }

    public StateCollection State { get; } = new StateCollection();

    public void Run()
    {
      OnRunStarted();
    }

    protected virtual void OnRunStarted()
    {
    }

    /// <summary>
    /// The object builder: the [InjectionConstructor], else the one public constructor, gets its
    /// parameters from the services (a WorkItem parameter is this work item); then [CreateNew],
    /// [ServiceDependency] and [State] properties are set and [StateChanged] methods subscribed.
    /// </summary>
    internal object Build(Type type)
    {
      var constructors = type.GetConstructors();
      var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute))) ??
                        constructors.Single();
      var item = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
      foreach (var property in type.GetProperties())
      {
        if (property.IsDefined(typeof(CreateNewAttribute))) property.SetValue(item, Items.AddNew(property.PropertyType));
        if (property.IsDefined(typeof(ServiceDependencyAttribute))) property.SetValue(item, Resolve(property.PropertyType));
        var state = property.GetCustomAttribute<StateAttribute>();
        if (state != null) property.SetValue(item, State[state.Key]);
      }

      foreach (var method in type.GetMethods())
      {
        var stateChanged = method.GetCustomAttribute<StateChangedAttribute>();
        if (stateChanged != null)
          State.Subscribe(stateChanged.Key, (sender, args) => method.Invoke(item, new[] { sender, args }));
      }

      return item;
    }

    private object Resolve(Type type)
    {
      return type.IsInstanceOfType(this) ? this : Services.Get(type, true);
    }
  }
}

namespace Torderel.Framework.PresentationModel
{
  public class UIWorkItem : WorkItem
  {
  }

  public abstract class Controller
  {
    [ServiceDependency]
    public WorkItem WorkItem { get; set; }
  }
}

namespace Torderel.Framework.ObjectBuilder
{
  [AttributeUsage(AttributeTargets.Constructor)]
  public sealed class InjectionConstructorAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Property)]
  public sealed class CreateNewAttribute : Attribute
  {
  }
}

namespace Torderel.Framework.ServiceModel
{
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public sealed class ServiceDependencyAttribute : Attribute
  {
  }
}

namespace Torderel.Framework.EventModel
{
  public enum ThreadOption
  {
    UserInterface
  }
}

namespace Torderel.Framework.StateModel
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class StateAttribute : Attribute
  {
    public StateAttribute(string key)
    {
      Key = key;
    }

    public string Key { get; }
  }

  /// <summary>The method is called whenever the state entry is set; the stand-in always calls it on the setter's thread.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class StateChangedAttribute : Attribute
  {
    public StateChangedAttribute(string key, EventModel.ThreadOption threadOption)
    {
      Key = key;
    }

    public string Key { get; }
  }

  public sealed class StateChangedEventArgs : EventArgs
  {
    public StateChangedEventArgs(object newValue)
    {
      NewValue = newValue;
    }

    public object NewValue { get; }
  }
}
