/*
 * Keeps the job list that arrives through shared "Jobs" state and publishes a fresh copy of it for
 * the bound grid. A state change fills internalJobs, and SetJobs then replaces Jobs, which raises
 * PropertyChanged. Delete passes the checked jobs to the work item. It then removes from
 * internalJobs only the jobs the work item returns and publishes the list again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.StateModel;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  public sealed class MainFormController : Controller, INotifyPropertyChanged
  {
    private List<AnalyzeJob> internalJobs = new List<AnalyzeJob>();
    private bool analyzeEnabled=true;
    /// <summary>
    /// Filled from the shared "Admin" state; the form appends an administrator marker to its title
    /// when this is set.
    /// </summary>
    [State("Admin")]
    public bool Admin { get; set; }

    [State("HelpName")]
    public string HelpName { get; internal set; }

    [UsedImplicitly]
    public bool ShowAll
    {
      get { return showAll; }
      set
      {
        showAll = value;
        SetJobs();
        OnPropertyChanged();
      }
    }

    [UsedImplicitly]
    public bool AnalyzeEnabled
    {
      get { return analyzeEnabled; }
      set
      {
        // Equal values return early, so no change notification is raised for them.
        if (value == analyzeEnabled) return;
        analyzeEnabled = value;
        OnPropertyChanged();
        // AnalyzeNotEnabled is derived, so its binding is notified here as well.
        OnPropertyChanged("AnalyzeNotEnabled");
      }
    }

    [UsedImplicitly]
    public bool AnalyzeNotEnabled => !AnalyzeEnabled;

    [UsedImplicitly]
    public List<AnalyzeJob> Jobs
    {
      get { return jobs; }
      set
      {
        // For lists this is reference equality, so every copy from SetJobs counts as a change and
        // refreshes the grid.
        if (Equals(value, jobs)) return;
        jobs = value;
        OnPropertyChanged();
      }
    }

    [StateChanged("Jobs", ThreadOption.UserInterface)]
    [UsedImplicitly]
    public void OnJobsChanged(object sender, StateChangedEventArgs args)
    {
      // A NewValue that is not a List<AnalyzeJob> leaves internalJobs empty.
      internalJobs = args.NewValue as List<AnalyzeJob> ?? new List<AnalyzeJob>();
      SetJobs();
    }

    private void SetJobs()
    {
      // ToList makes a new list instance, while internalJobs stays the list that Delete edits.
      Jobs = internalJobs.ToList();
    }

    private List<AnalyzeJob> jobs;
    private bool showAll;

    public event PropertyChangedEventHandler PropertyChanged;
    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName=null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    } 

    internal void Delete(IEnumerable<AnalyzeJob> checkedItems)
    {
      var checkedJobs = checkedItems as List<AnalyzeJob> ?? checkedItems.ToList();
      // Returns null when WorkItem is not a DeleteToolWorkItem. In that case the list is left
      // unchanged.
      var deleted = (WorkItem as DeleteToolWorkItem)?.DeleteJobs(checkedJobs);
     
      if (deleted == null) return;
      foreach (var item in deleted)
      {
        internalJobs.Remove(item);
      }
      SetJobs();
    }

    public void Analyze()
    {
      (WorkItem as DeleteToolWorkItem)?.Analyze();
      AnalyzeEnabled = true;
    }
  }
}
