/*
 * Reads all stored filing jobs through a database layer and deletes the chosen ones, reporting
 * back which deletions succeeded. A fresh database layer is created from the work item for each
 * call.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Tool.KSt.Interfaces;

namespace Torderel.Tool.ErgSteu.Cleantool
{
    [UsedImplicitly]
    public sealed class CleanService
    {
        private readonly IDataService dataService;
        private readonly WorkItem workItem;

        [InjectionConstructor]
        public CleanService([ServiceDependency] IDataService dataService, [ServiceDependency] WorkItem workItem)
        {
            this.workItem = workItem;
            this.dataService = dataService;
        }

        internal List<AnalyzeJob> Analyze()
        {
            var analyzeJobs = new List<AnalyzeJob>();
            var jobs = dataService.CreateDatabaseLayer(workItem).ReadAllJobs();
            analyzeJobs.AddRange(jobs.Select(item => new AnalyzeJob(item)));
            return analyzeJobs;
        }

        internal List<AnalyzeJob> Delete(List<AnalyzeJob> analyzeJobs)
        {
            var databaseLayer = dataService.CreateDatabaseLayer(workItem);
            var toRemove = new List<AnalyzeJob>();
            foreach (var job in analyzeJobs)
            {
                // Each job is deleted on its own, so a database error on one job is shown to the
                // user and that job is left out of the result, while the remaining jobs are still
                // tried; exceptions other than SqlException are not caught here.
                try
                {
                    databaseLayer.DeleteJob(job.JobId);
                    toRemove.Add(job);
                }
                catch (SqlException exception)
                {
                    ExceptionInfo.ShowException(workItem, exception);
                }
            }

            // Holds only the jobs that were actually deleted, in input order, so the caller can
            // tell them apart from the ones that failed.
            return toRemove;
        }
    }
}
