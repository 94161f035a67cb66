/*
 * Runs the tool as Program wires it, on a copy of the sample data, and hands its main form to a
 * test while the form is shown; the form is closed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Messages;
using Torderel.Framework.Windows.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torderel.Tool.ErgSteu.Cleantool.Tests
{
  internal sealed class ToolRun
  {
    public ToolRun(bool admin = false, string grantedClients = "")
    {
      DataFolder = Path.Combine(Path.GetTempPath(), "cleantool-" + Guid.NewGuid());
      Directory.CreateDirectory(DataFolder);
      foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
        File.Copy(file, Path.Combine(DataFolder, Path.GetFileName(file)));
      Program = new Program();
      var settings = Program.ConfigurationProfile.Settings;
      settings["DataFolder"] = DataFolder;
      settings["ConfigPath"] = "/opt/config";
      settings["B0001505.ProgPath"] = "/opt/prog";
      settings["IsAdministrator"] = admin.ToString();
      settings["GrantedClients"] = grantedClients;
    }

    public string DataFolder { get; }

    public Program Program { get; }

    /// <summary>Starts the program and calls the test with its shown main form; returns when the program has ended.</summary>
    public void Run(Action<MainForm> test)
    {
      Exception failure = null;
      EventHandler onIdle = null;
      onIdle = (s, e) =>
      {
        Application.Idle -= onIdle;
        var form = Application.OpenForms.OfType<MainForm>().Single();
        try
        {
          test(form);
        }
        catch (Exception exception)
        {
          failure = exception;
        }

        form.Close();
      };
      Application.Idle += onIdle;
      Program.Run();
      Directory.Delete(DataFolder, true);
      if (failure != null) throw new Exception("The test failed in the form", failure);
    }

    public static void Click(Form form, string button)
    {
      ((Button)form.Controls.Find(button, true).Single()).PerformClick();
    }

    public static ExtendedGrid Grid(Form form)
    {
      return (ExtendedGrid)form.Controls.Find("extendedGrid1", true).Single();
    }

    /// <summary>The jobs of the grid's data rows, in the order shown.</summary>
    public static List<AnalyzeJob> Shown(Form form)
    {
      return Grid(form).Rows.Cast<DataGridViewRow>().Select(r => ((ExtendedGridRow)r.Tag).BindedObject)
        .OfType<AnalyzeJob>().ToList();
    }

    public static List<int> ShownIds(Form form)
    {
      return Shown(form).Select(Id).ToList();
    }

    /// <summary>The sample jobs' ids are 1 to 9, in the last digits of the guid.</summary>
    public static int Id(AnalyzeJob job)
    {
      return int.Parse(job.JobId.ToString().Substring(24));
    }

    public static void Check(Form form, params int[] ids)
    {
      foreach (DataGridViewRow row in Grid(form).Rows)
        if (((ExtendedGridRow)row.Tag).BindedObject is AnalyzeJob job && ids.Contains(Id(job)))
          row.Cells[0].Value = true;
    }
  }

  /// <summary>Answers the tool's questions in place of the user and notes which were asked.</summary>
  internal sealed class Answers : IMessageManager
  {
    private readonly MessageResult answer;

    public Answers(MessageResult answer)
    {
      this.answer = answer;
    }

    public List<string> Asked { get; } = new List<string>();

    public T Show<T>(string id)
    {
      Asked.Add(id);
      return (T)(object)answer;
    }
  }
}
