/*
 * One test a job, through the tool as Program wires it: start and close, analyse, delete; then
 * the branches those jobs take.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Messages;
using Xunit;

namespace Torderel.Tool.ErgSteu.Cleantool.Tests
{
  /// <summary>
  /// Each test starts the tool through ToolRun, which gives it a fresh copy of the sample data and
  /// closes the form once the test lambda returns, so no test sees another's deletions.
  /// </summary>
  public class JobTests
  {
    /// <summary>
    /// The two cases differ only in the IsAdministrator setting that ToolRun writes, and only
    /// administrators get the title suffix.
    /// </summary>
    [Theory]
    [InlineData(true, " (Administrator)")]
    [InlineData(false, "")]
    public void StartShowsTheEmptyToolWindowAndSchliessenEndsIt(bool admin, string titleEnd)
    {
      new ToolRun(admin).Run(form =>
      {
        Assert.Equal("Tool Ergänzende Steuerformulare - Löschtool" + titleEnd, form.Text);
        // Until button1 runs an analysis, the grid holds no jobs.
        Assert.Empty(ToolRun.Shown(form));
        // The expected path joins the ConfigPath setting that ToolRun writes with the help file
        // name.
        Assert.Equal(Path.Combine("/opt/config", "T0000025.chm"), form.Controller.HelpName);
        ToolRun.Click(form, "button3");
        Assert.Equal(DialogResult.OK, form.DialogResult);
      });
    }

    [Fact]
    public void AnalyzeShowsTheJobsOfTheClientsInTheMasterDataGroupedAndSortedByDate()
    {
      new ToolRun().Run(form =>
      {
        ToolRun.Click(form, "button1");
        var grid = ToolRun.Grid(form);
        Assert.Equal(
          new[] { "", "Typ", "Steuerfall", "Berater", "Mandant", "Steuernummer", "Jahr", "Datum", "Status", "Telenummer", "Elster-Status", "Anwender" },
          grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        // Berater 7: Mandant 1200345 (jobs 4, 3, 2, 1 by date) and 1234567 (5); Berater 8: 34567 (6).
        Assert.Equal(new[] { 4, 3, 2, 1, 5, 6 }, ToolRun.ShownIds(form));
        // The first top-level row holds two nested rows and the second holds one, which matches
        // the grouping in the comment above.
        Assert.Equal(new[] { 2, 1 }, grid.GetToplevelRows().Select(r => r.Rows.Count));
        // Job 6 belongs to client 34567 but carries the full master-data number, because clients
        // match by their last five digits.
        Assert.Equal(1234567UL, ToolRun.Shown(form).Single(j => ToolRun.Id(j) == 6).ClientNrSdd);
        // A second analysis has to replace the rows, not append to them, so the order and the
        // grouping stay the same.
        ToolRun.Click(form, "button1");
        Assert.Equal(new[] { 4, 3, 2, 1, 5, 6 }, ToolRun.ShownIds(form));
        Assert.Equal(new[] { 2, 1 }, grid.GetToplevelRows().Select(r => r.Rows.Count));
      });
    }

    [Fact]
    public void AnalyzeShowsAdministratorsEveryJob()
    {
      new ToolRun(true).Run(form =>
      {
        // For an administrator the tool does not filter by the clients in the master data, so all
        // nine sample jobs appear.
        ToolRun.Click(form, "button1");
        Assert.Equal(9, ToolRun.Shown(form).Count);
      });
    }

    [Theory]
    [InlineData("<Mandanten><Mandant ID=\"00000000-0000-0000-0000-000000000068\" Nummer=\"12345\" Typ=\"2\" /></Mandanten>")]
    [InlineData("<Mandanten />")]
    public void AnalyzeWithoutClientNumbersAboveFiveDigitsShowsTheGrantedPairsWithShortClientNumbers(string masterData)
    {
      // Only granted consultant and client pairs apply here, because the user is not an
      // administrator.
      var run = new ToolRun(false, "7/1200345;8/34567");
      // The file is overwritten in this run's own data copy before Run, so the program reads it
      // and the shared sample data stays unchanged.
      File.WriteAllText(Path.Combine(run.DataFolder, "Mandanten.xml"), masterData);
      run.Run(form =>
      {
        ToolRun.Click(form, "button1");
        // Jobs 7 and 6 (8|34567, by date); 7|1200345 is granted but its client part is too long.
        Assert.Equal(new[] { 7, 6 }, ToolRun.ShownIds(form));
      });
    }

    [Fact]
    public void DeleteRemovesTheCheckedJobsFromTheStoreAndTheGrid()
    {
      var answers = new Answers(MessageResult.Yes);
      var trace = new StringWriter();
      var listener = new TextWriterTraceListener(trace);
      Trace.Listeners.Add(listener);
      new ToolRun().Run(form =>
      {
        // The service is registered before any click, so the delete confirmations reach Answers
        // instead of a dialog.
        form.Controller.WorkItem.Services.Add<IMessageManager>(answers);
        ToolRun.Click(form, "button1");
        // Jobs 1 and 2 both belong to client 1200345, so that client's group keeps jobs 4 and 3
        // and the grid keeps two top-level rows.
        ToolRun.Check(form, 1, 2);
        ToolRun.Click(form, "button2");
        Assert.Equal(new[] { "TBX25814" }, answers.Asked);
        Assert.Equal(new[] { 4, 3, 5, 6 }, ToolRun.ShownIds(form));
        Assert.Equal(2, ToolRun.Grid(form).GetToplevelRows().Count);
        // Analysing again reads the store, which shows that the deletion was persisted and not
        // only made in the grid.
        ToolRun.Click(form, "button1");
        Assert.Equal(new[] { 4, 3, 5, 6 }, ToolRun.ShownIds(form));
      });
      Trace.Listeners.Remove(listener);
      Assert.Contains("DeleteCleanTool DeleteJobs", trace.ToString());
    }

    [Fact]
    public void DeleteAsksForTheSelectionAndDeletesNothingWhenEmptyOrDeclined()
    {
      // Answering No declines the one confirmation that would let the deletion go ahead.
      var answers = new Answers(MessageResult.No);
      new ToolRun().Run(form =>
      {
        form.Controller.WorkItem.Services.Add<IMessageManager>(answers);
        ToolRun.Click(form, "button2");
        ToolRun.Click(form, "button1");
        ToolRun.Check(form, 2);
        ToolRun.Click(form, "button2");
        ToolRun.Check(form, 2, 1);
        ToolRun.Click(form, "button2");
        // Nothing checked, before any analysis; a test job only; a successful send job beside it.
        Assert.Equal(new[] { "TBX25813", "TBX25815", "TBX25814" }, answers.Asked);
        ToolRun.Click(form, "button1");
        // All six jobs are still present, so none of the three clicks deleted anything.
        Assert.Equal(6, ToolRun.Shown(form).Count);
      });
    }
  }
}
