/*
 * Provides the window that lists analysed client jobs grouped by adviser and client and sorted by
 * date, with a checkbox per row. It binds to the injected controller when the form loads, so the
 * controller must be set before then. Analysis and deletion are passed to that controller, and the
 * grid refreshes through the bound Jobs list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  [UsedImplicitly]
  public sealed partial class MainForm : Form
  {
    [CreateNew, UsedImplicitly]
    public MainFormController Controller { get; set; }

    public MainForm()
    {
      InitializeComponent();
    }

    private void BestandAnalysierenClick(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      // The current group-by columns are saved and removed before analysis, and the same grouping
      // is put back after the top-level rows are expanded.
      var groupedColumns = extendedGrid1.GroupedColumns(0);
      extendedGrid1.RemoveAllGroupByColumns(0);
      Controller.Analyze();
      foreach (var row in extendedGrid1.GetToplevelRows())
      {
        row.Expanded = true;
      }
      extendedGrid1.AddGroupByColumns(0, groupedColumns.ToArray());
      
      Cursor = Cursors.Default;
    }

    private void MainFormLoad(object sender, EventArgs e)
    {
      mainFormControllerBindingSource.DataSource = Controller;
      // Mono drops the designer's DataMember, which is set before its DataSource, and does not
      // follow the controller's PropertyChanged through it, so both are done here.
      jobsBindingSource.DataMember = "Jobs";
      Controller.PropertyChanged += (o, args) => mainFormControllerBindingSource.ResetBindings(false);
      extendedGrid1.ShowCheckBoxColumn = true;
      extendedGrid1.AddGroupByColumns(0, "Berater", "Mandant2");
      extendedGrid1.AddSortedColumns(0, "Datum");
      if (Controller.Admin)
        Text += " (Administrator)";
    }

    private void BtLoeschenClicked(object sender, EventArgs e)
    {
      // Checked rows whose bound object is not an AnalyzeJob give null entries. The query stays
      // lazy until Delete turns it into a list.
      var checkedJobs = extendedGrid1.CheckedData.Rows.Select(item => item.BindedObject as AnalyzeJob);
      Controller.Delete(checkedJobs);
    }

    private void helpButton1_Click(object sender, EventArgs e)
    {
      // Opens the controller's help file at the fixed topic id.
      Help.ShowHelp(null,Controller.HelpName, HelpNavigator.TopicId, "2550");
    }

    private void button3_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}
