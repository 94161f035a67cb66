/*
 * The rules the jobs rest on: what AnalyzeJob derives from a stored job, and how SddService
 * matches client numbers and reads a client's tax number.
 */
using System;
using System.IO;
using System.Linq;
using Torderel.Framework.BusinessParts.TaxNumberManager;
using Torderel.Sdd.Data.ClientInterfaces;
using Torderel.Tool.KSt.Interfaces;
using Xunit;

namespace Torderel.Tool.ErgSteu.Cleantool.Tests
{
  /// <summary>
  /// These tests build AnalyzeJob and SddService directly, without starting the form.
  /// </summary>
  public class RuleTests
  {
    private const string Overwritten = "<Entry><Remark>Durch neuere Übermittlung überschrieben</Remark></Entry>";

    /// <summary>
    /// By default the job is a successful send job from one year ago, with no Base, client 345 and
    /// Ob5 10, and each assertion changes only the fields it tests.
    /// </summary>
    private static AnalyzeJob Job(string action = "send", string state = "Übermittlung erfolgreich",
      string status = null, int yearsAgo = 1, int? @base = null, int ob5 = 10)
    {
      return new AnalyzeJob(new Job
      {
        Action = action, JobState = state, ElsterStatus = status, LastActionTimestamp = DateTime.Now.AddYears(-yearsAgo),
        Base = @base, Client = 345, Ob5 = ob5, TeleId = "TN-1", Consultant = 7, Steuernummer = "2166081508150"
      });
    }

    [Fact]
    public void TypChecksFailureBeforeOverwrittenBeforeRetentionPeriod()
    {
      // A failed state wins even over an overwritten, eleven-year-old job, and an overwritten job
      // wins over an expired retention period.
      Assert.Equal("Fehlerhafter Sendeauftrag", Job(state: "Übermittlung fehlerhaft", status: Overwritten, yearsAgo: 11).Typ);
      Assert.Equal("Überschriebener Sendeauftrag", Job(status: Overwritten, yearsAgo: 11).Typ);
      Assert.Equal("Sendeauftrag mit abgelaufener Vorbehaltsfrist (GobD)", Job(yearsAgo: 11).Typ);
      // The action matches regardless of case and surrounding spaces, as " SEND " and "Prf" show.
      Assert.Equal("Sendeauftrag mit Vorbehaltsfrist (GobD)", Job(action: " SEND ").Typ);
      Assert.Equal("Prüfauftrag", Job(action: "Prf").Typ);
      Assert.Equal("unbekannt", Job(action: "other").Typ);
    }

    [Fact]
    public void GoBdMarksSuccessfulSendJobsThatWereNotOverwritten()
    {
      // Age does not affect GoBd: an eleven-year-old successful send job still counts.
      Assert.True(Job(yearsAgo: 11).GoBd);
      Assert.False(Job(status: Overwritten).GoBd);
      Assert.False(Job(state: "Übermittlung fehlerhaft").GoBd);
      Assert.False(Job(action: "prf", state: "Prüfung erfolgreich").GoBd);
    }

    [Fact]
    public void ColumnsAreDerivedFromTheStoredJob()
    {
      // Ob5 values 10 and 60 each map to a label, and 70 maps to none.
      Assert.Equal(new[] { "KSt 1 B", "KStZerl1", "" }, new[] { 10, 60, 70 }.Select(o => Job(ob5: o).Steuerfall));
      // Base 12 goes in front of client 345, which is padded to five digits, giving 1200345;
      // without a Base the client number stays 345.
      Assert.Equal(1200345L, Job(@base: 12).Mandant2);
      Assert.Equal(345L, Job().Mandant2);
      Assert.Equal("7|1200345|2166081508150", Job(@base: 12).Key);
      Assert.Equal("TN-1", Job().Telenummer);
      // A test job has no Telenummer even though TeleId is set.
      Assert.Equal("", Job(action: " PRF ").Telenummer);
    }

    [Fact]
    public void ElsterStatusIsTheRemarkOfTheStatusXml()
    {
      Assert.Equal("Durch neuere Übermittlung überschrieben", Job(status: Overwritten).ElsterStatus);
      // The remark is read only from an Entry root, and a missing Remark or a null status gives
      // "".
      Assert.Equal("", Job(status: "<Other><Remark>x</Remark></Other>").ElsterStatus);
      Assert.Equal("", Job(status: "<Entry />").ElsterStatus);
      Assert.Equal("", Job().ElsterStatus);
    }

    private static SddService SddService()
    {
      var masterData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Mandanten.xml");
      var service = new SddService(new RequestHandler(masterData), new RequestHelper(), new TaxNumberManager());
      // RetrieveBaseNumber has to succeed before GetSddMandanten or ReadSteuernummer are used.
      Assert.True(service.RetrieveBaseNumber());
      return service;
    }

    [Fact]
    public void ClientsMatchByTheirLastFiveDigitsOrTheirWholeNumber()
    {
      var service = SddService();
      Assert.Equal(new[] { 1234567UL }, service.GetSddMandanten(34567).Select(n => n.Nr));
      // A number shorter than five digits matches no client, because 345 is not treated as a
      // suffix.
      Assert.Empty(service.GetSddMandanten(345));
      // With true the whole number has to match, so 1200345 finds only itself.
      Assert.Equal(new[] { 1200345UL }, service.GetSddMandanten(1200345, true).Select(n => n.Nr));
      // Client 1300001 has Typ 1, which the master data read leaves out.
      Assert.Empty(service.GetSddMandanten(1300001, true));
    }

    [Fact]
    public void ReadSteuernummerExpandsTheMainTaxOfficesNumber()
    {
      var service = SddService();
      var client = service.GetSddMandanten(34567).Single();
      service.ReadSteuernummer(client);
      Assert.Equal("9181081508155", client.Steuernummer);
      var unknown = new SddNr(Guid.NewGuid(), 4711);
      // A client that is not in the master data keeps a null Steuernummer, and no exception is
      // expected.
      service.ReadSteuernummer(unknown);
      Assert.Null(unknown.Steuernummer);
    }
  }
}
