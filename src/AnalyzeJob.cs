/*
 * Wraps one stored filing job as a read-only row for display and turns its raw fields into labels
 * and flags. The constructor takes the remark out of the job's XML status and sets the age flag
 * once. The properties then derive the type, the form name, a combined client number and a
 * grouping key from the wrapped job. The work item reads GoBd to choose the delete confirmation
 * and Key to group jobs for rights checks.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Tool.KSt.Interfaces;

namespace Torderel.Tool.ErgSteu.Cleantool
{
    public sealed class AnalyzeJob
    {
        private readonly Job job;

        internal AnalyzeJob(Job job)
        {
            this.job = job;

            // When the raw status is null or empty, the column is set to an empty string and no
            // XML parsing is attempted.
            if (string.IsNullOrEmpty(job.ElsterStatus))
            {
                ElsterStatus = string.Empty;
            }
            else
            {
                ElsterStatus = ParseRemark(job.ElsterStatus);
            }

            // This is computed once, against the clock at construction, so a row keeps the same
            // flag while it is displayed; a job last touched more than ten years ago counts as
            // outdated.
            Outdated = Datum < DateTime.Now.AddYears(-10);
        }

        private string ParseRemark(string jobElsterStatus)
        {
            // Parsing throws on text that is not well-formed XML; when the root is not named Entry
            // or has no Remark child, the empty string is returned instead.
            var element = XDocument.Parse(jobElsterStatus).Element("Entry")?.Element("Remark");
            if (element != null)
            {
                return element.Value;
            }

            return string.Empty;
        }

        [UsedImplicitly]
        public string Typ
        {
            get
            {
                var action = job.Action.Trim().ToLowerInvariant();
                if (action == "prf")
                {
                    return "Prüfauftrag";
                }

                if (action == "send")
                {
                    // The order of these checks matters: a failed send is reported as failed even
                    // if it was also overwritten or outdated, and overwritten wins over outdated.
                    if (!Successfully)
                    {
                        return "Fehlerhafter Sendeauftrag";
                    }

                    if (Obsolete)
                    {
                        return "Überschriebener Sendeauftrag";
                    }

                    if (Outdated)
                    {
                        return "Sendeauftrag mit abgelaufener Vorbehaltsfrist (GobD)";
                    }

                    return "Sendeauftrag mit Vorbehaltsfrist (GobD)";
                }

                return "unbekannt";
            }
        }

        [Browsable(false)]
        internal bool Outdated { get; set; }

        /// <summary>
        /// True for successful send jobs that were not overwritten, whether or not their retention
        /// period has passed; DeleteJobs shows a different confirmation when any selected job has
        /// this flag.
        /// </summary>
        [Browsable(false)]
        internal bool GoBd =>
            Successfully &&
            !Obsolete &&
            job.Action.Trim().ToLowerInvariant().Equals("send");

        [UsedImplicitly]
        public string Steuerfall
        {
            get
            {
                switch (job.Ob5)
                {
                    case 10: return "KSt 1 B";
                    case 20: return "KSt 1 C";
                    case 30: return "GewSt 1 A";
                    case 40: return "GewSt 1 D";
                    case 50: return "Anlage EÜR";
                    case 60: return "KStZerl1";
                    // Codes not listed here show as an empty form name.
                    default: return "";
                }
            }
        }

        [UsedImplicitly]
        public int Berater => job.Consultant;

        [UsedImplicitly, Browsable(false)]
        public int Mandant => job.Client;

        /// <summary>
        /// With a base number, the client is zero-padded to five digits and appended, so Base 12
        /// and Client 345 give "1200345", which is 1200345; without one, the plain client number is
        /// used.
        /// </summary>
        [DisplayName("Mandant")]
        public long Mandant2 => job.Base == null ? job.Client : Convert.ToInt64($"{job.Base.Value}{job.Client:D5}");

        [Browsable(false)]
        public int Basisnummer => job.Base ?? 0;

        [UsedImplicitly]
        public string Steuernummer => job.Steuernummer;

        [UsedImplicitly]
        public int Jahr => job.Year;

        [UsedImplicitly]
        public DateTime Datum => job.LastActionTimestamp;

        [UsedImplicitly]
        public string Status => job.JobState;

        public string Telenummer
        {
            get
            {
                // Test jobs show no transmission number, so this column stays empty for them; the
                // comparison ignores case and surrounding blanks.
                if (job.Action.Trim().Equals("prf", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "";
                }

                return job.TeleId;
            }
        }

        [UsedImplicitly, DisplayName("Elster-Status")]
        public string ElsterStatus { get; set; }

        [DisplayName("Anwender")]
        public string User => job.User;

        [Browsable(false)]
        private bool Obsolete => !string.IsNullOrEmpty(job.ElsterStatus) &&
                                 job.ElsterStatus.Contains("überschrieben");

        [Browsable(false)]
        private bool Successfully => !string.IsNullOrEmpty(job.JobState) &&
                                     job.JobState.Contains("erfolgreich");

        [Browsable(false)]
        public Guid JobId => job.JobId;

        /// <summary>
        /// Set only by the work item, for a job matched through a lookup by plain client number;
        /// otherwise it stays 0.
        /// </summary>
        [Browsable(false)]
        public ulong ClientNrSdd { get; set; }

        /// <summary>
        /// Jobs that share a consultant, a combined client number and a tax number share one key;
        /// the work item checks rights once per key and splits the key on the bar to get the
        /// consultant and client back.
        /// </summary>
        [Browsable(false)]
        public string Key => $"{Berater}|{Mandant2}|{Steuernummer}";
    }
}
