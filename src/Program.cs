/*
 * Entry point that starts the application host and runs the delete tool's work item under the root
 * work item.
 */
using System;
using Torderel.Framework.ApplicationModel;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.Security;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  internal sealed class Program : Application<UIWorkItem>
  {
    public Program()
    {
      ConfigurationProfile = new AppConfigProfile();
    }

    [STAThread]
    private static void Main()
    {
      // Access denied ends the program quietly. Any other exception is shown with the tool's
      // title.
      try
      {
        new Program().Run();
      }
      catch (ApplicationAccessDeniedException)
      {
      }
      catch (Exception e)
      {
        ExceptionInfo.ShowException("Tool Ergänzende Steuerformulare - Löschtool", e);
      }
    }

    protected override void Start()
    {
      var workItem = RootWorkItem.WorkItems.AddNew<DeleteToolWorkItem>();
      workItem.Run();
    }
  }
}
