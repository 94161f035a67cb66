/*
 * Stand-in for the host's services that the tool uses: environment paths, plug-ins, the type
 * catalog, skinning, authorization, messages and diagnostics. Paths and the user's rights come
 * from the program's settings (AppConfigProfile); skins are only registered, not drawn.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.Security.DataObjectLocking;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework
{
  public interface ITypeCatalog
  {
    IEnumerable<Type> FindAll(Func<string, Type, bool> predicate);
  }

  /// <summary>The types of the assemblies loaded into the program, by full name.</summary>
  public sealed class TypeCatalog : ITypeCatalog
  {
    public IEnumerable<Type> FindAll(Func<string, Type, bool> predicate)
    {
      return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetTypes())
        .Where(t => predicate(t.FullName, t)).ToList();
    }
  }
}

namespace Torderel.Framework.Environment
{
  public interface IEnvironmentManager
  {
    ApplicationComponent CurrentApplicationComponent { get; }

    ApplicationComponent GetComponent(string id);
  }

  public sealed class ApplicationComponent
  {
    public string ConfigPath { get; set; }

    public string ProgPath { get; set; }
  }

  /// <summary>The tool's config path is the setting ConfigPath, a component's program path the setting {id}.ProgPath.</summary>
  public sealed class EnvironmentManager : IEnvironmentManager
  {
    private readonly NameValueCollection settings;

    public EnvironmentManager(NameValueCollection settings)
    {
      this.settings = settings;
    }

    public ApplicationComponent CurrentApplicationComponent =>
      new ApplicationComponent { ConfigPath = settings["ConfigPath"] };

    public ApplicationComponent GetComponent(string id)
    {
      return new ApplicationComponent { ProgPath = settings[id + ".ProgPath"] };
    }
  }
}

namespace Torderel.Framework.PlugInModel
{
  public interface IPlugInManager
  {
    bool IsPlugInLoaded(string name);

    void LoadPlugIn(string name);

    void ActivatePlugIns();
  }

  /// <summary>A plug-in is the class whose full name is the plug-in's name; activating it registers its services.</summary>
  public interface IPlugIn
  {
    void Activate(WorkItem rootWorkItem);
  }

  public sealed class PlugInManager : IPlugInManager
  {
    private readonly Dictionary<string, IPlugIn> loaded = new Dictionary<string, IPlugIn>();
    private readonly List<IPlugIn> pending = new List<IPlugIn>();
    private readonly WorkItem rootWorkItem;

    public PlugInManager(WorkItem rootWorkItem)
    {
      this.rootWorkItem = rootWorkItem;
    }

    public bool IsPlugInLoaded(string name)
    {
      return loaded.ContainsKey(name);
    }

    public void LoadPlugIn(string name)
    {
      var type = rootWorkItem.Services.Get<ITypeCatalog>().FindAll((key, t) => key == name).SingleOrDefault() ??
                 throw new ArgumentException($"Das PlugIn {name} ist nicht vorhanden.");
      var plugIn = (IPlugIn)Activator.CreateInstance(type);
      loaded[name] = plugIn;
      pending.Add(plugIn);
    }

    public void ActivatePlugIns()
    {
      pending.ForEach(p => p.Activate(rootWorkItem));
      pending.Clear();
    }
  }
}

namespace Torderel.Framework.PresentationModel.Skinning
{
  public interface ISkinBuilder
  {
  }

  public sealed class Skin
  {
  }

  public interface ISkinningManager
  {
    ICollection<Skin> Skins { get; }

    Skin ActiveSkin { get; set; }

    bool Enabled { get; set; }

    Skin AddNewSkin(string name, Uri location);

    void AddNewSkinBuilder(Type builderType);

    Skin GetSkin(string name);
  }

  public sealed class SkinningManager : ISkinningManager
  {
    private readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

    public ICollection<Skin> Skins => skins.Values;

    public Skin ActiveSkin { get; set; }

    public bool Enabled { get; set; }

    public Skin AddNewSkin(string name, Uri location)
    {
      return skins[name] = new Skin();
    }

    public void AddNewSkinBuilder(Type builderType)
    {
    }

    public Skin GetSkin(string name)
    {
      return skins[name];
    }
  }
}

namespace Torderel.Framework.Security.DataObjectLocking
{
  public sealed class ConsultantClientDescriptor
  {
    public ConsultantClientDescriptor(string role, int consultant, int client)
    {
      Consultant = consultant;
      Client = client;
    }

    public int Consultant { get; }

    public int Client { get; }
  }
}

namespace Torderel.Framework.Security.Authorization
{
  public static class NukoHelper
  {
    public static Uri GenerateResourceUriFromRole(string role)
    {
      return new Uri($"nuko://role/{role}");
    }
  }

  public sealed class ResourceInfo
  {
    private ResourceInfo(ConsultantClientDescriptor consultantClient)
    {
      ConsultantClient = consultantClient;
    }

    /// <summary>The stand-in answers for the tool's one resource, so only the pair is kept.</summary>
    public ConsultantClientDescriptor ConsultantClient { get; }

    public static ResourceInfo CreateResourceInfoForOrdinalResourceRequest(string toolNumber, Uri resource,
      ConsultantClientDescriptor consultantClient)
    {
      return new ResourceInfo(consultantClient);
    }
  }

  public interface IAuthorizationService
  {
    bool IsAllowed(ResourceInfo resourceInfo);
  }

  /// <summary>
  /// The setting IsAdministrator (true/false) grants everything; GrantedClients lists the
  /// consultant/client pairs the user may see, separated by semicolons, such as "7/345;7/346".
  /// </summary>
  public sealed class AuthorizationService : IAuthorizationService
  {
    private readonly NameValueCollection settings;

    public AuthorizationService(NameValueCollection settings)
    {
      this.settings = settings;
    }

    public bool IsAllowed(ResourceInfo resourceInfo)
    {
      if (string.Equals(settings["IsAdministrator"], "true", StringComparison.OrdinalIgnoreCase)) return true;
      var pair = resourceInfo.ConsultantClient;
      return pair != null && (settings["GrantedClients"] ?? "").Split(';').Select(s => s.Trim())
               .Contains($"{pair.Consultant}/{pair.Client}");
    }
  }
}

namespace Torderel.Framework.Messages
{
  public enum MessageResult
  {
    None,
    OK,
    Cancel,
    Yes,
    No
  }

  public interface IMessageManager
  {
    T Show<T>(string id);
  }

  /// <summary>Shows a message of Messages.xml beside the program as a message box and returns the answer.</summary>
  public sealed class MessageManager : IMessageManager
  {
    public T Show<T>(string id)
    {
      var message = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Messages.xml")).Root
        .Elements("Message").Single(m => (string)m.Attribute("Id") == id);
      var result = MessageBox.Show(message.Value.Trim(), Form.ActiveForm?.Text ?? id,
        (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), (string)message.Attribute("Buttons")),
        (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), (string)message.Attribute("Icon")));
      return (T)Enum.Parse(typeof(T), result.ToString());
    }
  }
}

namespace Torderel.Framework.Diagnostics
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class UsedImplicitlyAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.All)]
  public sealed class NotNullAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Method)]
  public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
  {
  }

  public static class ExceptionInfo
  {
    public static void ShowException(string title, Exception exception)
    {
      MessageBox.Show(Form.ActiveForm, exception.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>Shown with the caption of the work item's open window.</summary>
    public static void ShowException(WorkItem workItem, Exception exception)
    {
      ShowException(Form.ActiveForm?.Text, exception);
    }
  }
}

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
  public static class OpCodes
  {
    public static class ToolsErgSteu
    {
      public const string OpenCleanTool = "ToolsErgSteu.OpenCleanTool";
      public const string DeleteCleanTool = "ToolsErgSteu.DeleteCleanTool";
    }
  }

  /// <summary>Writes a trace line when the scope starts and one when it ends, done or not.</summary>
  public sealed class TraceScope : IDisposable
  {
    private readonly string opCode;
    private readonly string name;
    private bool done;

    public TraceScope(string opCode, string name)
    {
      this.opCode = opCode;
      this.name = name;
      Trace.WriteLine($"{opCode} {name}: gestartet");
    }

    public void Done()
    {
      done = true;
    }

    public void Dispose()
    {
      Trace.WriteLine($"{opCode} {name}: {(done ? "erledigt" : "abgebrochen")}");
    }
  }
}
