/*
 * Drives the cleanup tool. On start it makes sure the data plug-in is loaded, creates the clean
 * service, applies the skin, stores the admin flag and the help file path in the shared state, and
 * shows the main form modally. Analyze loads all jobs, keeps those whose client the user may see,
 * and publishes them as State["Jobs"]. DeleteJobs asks for confirmation and passes the selection
 * to the clean service. Non-admin users are filtered through client lookups when a base number
 * exists, or through the authorization service when none does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torderel.Framework;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Environment;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.Security.DataObjectLocking;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Tool.KSt.Interfaces;

namespace Torderel.Tool.ErgSteu.Cleantool
{
    [UsedImplicitly]
    internal sealed partial class DeleteToolWorkItem : UIWorkItem
    {
        private readonly IAuthorizationService authorizationService;
        private readonly IPlugInManager plugInManager;
        private readonly IEnvironmentManager environment;
        private CleanService cleanService;

        public DeleteToolWorkItem([ServiceDependency] IPlugInManager plugInManager,
            [ServiceDependency] IEnvironmentManager environment,
            [ServiceDependency] IAuthorizationService authorizationService)
        {
            this.plugInManager = plugInManager;
            this.environment = environment;
            this.authorizationService = authorizationService;
        }

        protected override void OnRunStarted()
        {
            // Loading happens first, before CleanService and the form are created from the work
            // item's items.
            if (!plugInManager.IsPlugInLoaded("Torderel.Sdd.Data.ClientPlugIn"))
            {
                // PlugIn nachladen
                plugInManager.LoadPlugIn("Torderel.Sdd.Data.ClientPlugIn");
                plugInManager.ActivatePlugIns();
            }

            cleanService = Items.AddNew<CleanService>();

            ApplySkinning();

            // Both state entries are written before the form is created, so they are already
            // present when it starts.
            State["Admin"] = IsAdmin();
            State["HelpName"] =
                Path.Combine(environment.CurrentApplicationComponent.ConfigPath, "T0000025.chm");
            var view = Items.AddNew<MainForm>();
            using (var scope = new TraceScope(OpCodes.ToolsErgSteu.OpenCleanTool, "OpenCleantool"))
            {
                // ShowDialog blocks until the form is closed, so the trace scope covers the whole
                // session and the run ends with it.
                view.ShowDialog();
                scope.Done();
            }
        }

        private void ApplySkinning()
        {
            var typeCatalog = RootWorkItem.Services.Get<ITypeCatalog>();
            var skinningManager = RootWorkItem.Services.Get<ISkinningManager>(false);
            if (typeCatalog != null && skinningManager != null)
            {
                // Skins are set up only once: if any skin is already registered, the existing
                // setup is left as it is, and nothing happens when either service is null.
                if (skinningManager.Skins.Count == 0)
                {
                    var skinDir = new DirectoryInfo(
                        $"{RootWorkItem.Services.Get<IEnvironmentManager>().GetComponent("B0001505").ProgPath}\\Skins\\TORDEREL");
                    // ReSharper disable once AssignNullToNotNullAttribute
                    var skin = RootWorkItem.Services.Get<ISkinningManager>().AddNewSkin("TORDEREL", new Uri(skinDir.FullName));
                    // Every type in the catalog that implements ISkinBuilder is registered before
                    // the skin is activated and skinning is enabled.
                    foreach (Type current in typeCatalog.FindAll((key, reflectedType) =>
                        reflectedType != null && typeof(ISkinBuilder).IsAssignableFrom(reflectedType)))
                    {
                        skinningManager.AddNewSkinBuilder(current);
                    }

                    skinningManager.ActiveSkin = skin;
                    skinningManager.Enabled = true;
                    skinningManager.ActiveSkin = skinningManager.GetSkin("TORDEREL");
                }
            }
        }

        public void Analyze()
        {
            var sddService = Items.AddNew<SddService>();
            var analyzeJobs = cleanService.Analyze();
            var baseNumber = sddService.RetrieveBaseNumber();
            var acceptedKeys = new List<string>();
            var isAdmin = IsAdmin();
            var toIgnore = new List<string>();
            // The filter is evaluated lazily for each job as the loop advances, so once a key has
            // been accepted into acceptedKeys, later jobs with the same key are skipped unless
            // the key is also in toIgnore; FindAll at the end still keeps every job whose key was
            // accepted.
            foreach (var analyzeJob in analyzeJobs.Where(analyzeJob =>
                !acceptedKeys.Contains(analyzeJob.Key) || toIgnore.Contains(analyzeJob.Key)))
            {
                // Admins, and everyone when no base number exists, are accepted here, and only
                // non-admins with a base number go through the client lookup below.
                if (isAdmin || !baseNumber)
                {
                    acceptedKeys.Add(analyzeJob.Key);
                }
                else
                {
                    // Jobs without a base number are looked up by their plain client number, and
                    // the others by the combined number from Mandant2.
                    var result = analyzeJob.Basisnummer == 0
                        ? sddService.GetSddMandanten((ulong)analyzeJob.Mandant, false)
                        : sddService.GetSddMandanten((ulong)analyzeJob.Mandant2, true);
                    // When the lookup finds no client, the key is not accepted, so the user gets
                    // no row for it.
                    if (result.Count == 0)
                    {
                        toIgnore.Add(analyzeJob.Key);
                    }
                    else
                    {
                        if (analyzeJob.Basisnummer == 0)
                        {
                            // A plain client number can return several clients; ReadSteuernummer
                            // is called on each before its tax number is compared, and the first
                            // one equal to the job's tax number is accepted, with its number
                            // stored in ClientNrSdd.
                            foreach (var sddNr in result)
                            {
                                sddService.ReadSteuernummer(sddNr);
                                if (!string.IsNullOrEmpty(sddNr.Steuernummer) &&
                                    sddNr.Steuernummer.Equals(analyzeJob.Steuernummer))
                                {
                                    analyzeJob.ClientNrSdd = sddNr.Nr;
                                    acceptedKeys.Add(analyzeJob.Key);
                                    break;
                                }
                            }

                            toIgnore.Add(analyzeJob.Key);
                        }
                        else
                        {
                            acceptedKeys.Add(analyzeJob.Key);
                        }
                    }
                }
            }

            // Keys that were accepted above without any lookup, which for non-admins happens when
            // no base number exists, are narrowed here by the authorization service.
            if (!baseNumber && !isAdmin)
            {
                acceptedKeys = Check(acceptedKeys);
            }

            // Every job whose key survived stays in the list, not just the first job for each key.
            analyzeJobs = analyzeJobs.FindAll(item => acceptedKeys.Contains(item.Key));
            State["Jobs"] = analyzeJobs;
        }

        private List<string> Check(List<string> keys)
        {
            var toolUri = NukoHelper.GenerateResourceUriFromRole("0000");
            var result = new List<string>();
            foreach (var item in keys)
            {
                // A key has the form consultant|client|tax number, so "7|345|…" gives consultant 7
                // and client 345; keys whose client part is longer than five characters are never
                // added to the result.
                var splits = item.Split('|');
                var berater = Convert.ToInt32(splits[0]);
                if (splits[1].Length <= 5)
                {
                    var mandant = Convert.ToInt32(splits[1]);
                    var consultantClientBase = new ConsultantClientDescriptor("0000", berater, mandant);

                    // generate resource with T-Number and uri
                    var resourceInfo = ResourceInfo.CreateResourceInfoForOrdinalResourceRequest("T0000025", toolUri,
                        consultantClientBase);
                    // Rights are checked for each consultant and client against the resource built
                    // from role "0000", and only the keys the service allows are returned.
                    if (authorizationService.IsAllowed(resourceInfo))
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        [NotNull]
        public List<AnalyzeJob> DeleteJobs(List<AnalyzeJob> analyzeJobs)
        {
            var messageManager = Services.Get<IMessageManager>();
            // An empty selection only shows a message and returns an empty list, so nothing is
            // deleted.
            if (!analyzeJobs.Any())
            {
                messageManager.Show<MessageResult>("TBX25813");
                return new List<AnalyzeJob>();
            }

            // ReSharper disable once PossibleNullReferenceException
            if (analyzeJobs.FirstOrDefault(item => item.GoBd) != null)
            {
                // This is reached when at least one selected job has the GoBd flag, which gets its
                // own confirmation; answering No to either confirmation returns an empty list
                // without deleting anything.
                var result = messageManager.Show<MessageResult>("TBX25814");
                if (result == MessageResult.No)
                {
                    return new List<AnalyzeJob>();
                }
            }
            else
            {
                var result = messageManager.Show<MessageResult>("TBX25815");
                if (result == MessageResult.No)
                {
                    return new List<AnalyzeJob>();
                }
            }

            using (var scope = new TraceScope(OpCodes.ToolsErgSteu.DeleteCleanTool, "DeleteJobs"))
            {
                // Returns only the jobs the clean service actually deleted; every path returns a
                // list, never null.
                var deleted = cleanService.Delete(analyzeJobs);
                scope.Done();
                return deleted;
            }
        }
    }
}
