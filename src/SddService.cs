/*
 * Reads client ids and numbers through the request handler and matches them to given client
 * numbers. RetrieveBaseNumber must run first, because it fills the list that GetSddMandanten
 * searches. ReadSteuernummer loads one client's full record by id and finds its business or
 * residence tax office. It checks that tax number with the tax number manager and stores the
 * result on the SddNr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Torderel.Framework.BusinessParts.TaxNumberManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Sdd.Data.ClientInterfaces;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  [UsedImplicitly]
  internal sealed class SddService
  {
    private readonly IRequestHandler requestHandler;
    private readonly IRequestHelper requestHelper;
    private readonly ITaxNumberManager taxNumberManager;
    private List<SddNr> sddNrs;

    [InjectionConstructor]
    public SddService([ServiceDependency] IRequestHandler requestHandler, [ServiceDependency] IRequestHelper requestHelper, [ServiceDependency] ITaxNumberManager taxNumberManager)
    {
      this.requestHandler = requestHandler;
      this.requestHelper = requestHelper;
      this.taxNumberManager = taxNumberManager;
    }

    /// <summary>
    /// Returns true when the largest loaded number is above 99999, which means six or more digits.
    /// For example, a maximum of 123456 gives true and 98765 gives false. No loaded number gives false.
    /// </summary>
    public bool RetrieveBaseNumber()
    {
      ReadIds();

      return sddNrs.Any() && sddNrs.Max(item => item.Nr) > 99999;
    }

    private void ReadIds()
    {
      // The server-side filter asks for Typ greater than 1 and Nummer from 9999 to 999999999
      // inclusive.
      var expression = @"<FilterExpression>
                    <BooleanExpression operator=""And"">
                    <ComparisonExpression operator=""Greater Than""><LeftOperand><Field name=""Typ""/></LeftOperand><RightOperand><Literal type=""Int32"" value=""1""/></RightOperand></ComparisonExpression>
                    <ComparisonExpression operator=""Less Than Or Equal To""><LeftOperand><Field name=""Nummer""/></LeftOperand><RightOperand><Literal type=""Int64"" value=""999999999""/></RightOperand></ComparisonExpression>
                    <ComparisonExpression operator=""Greater Than Or Equal To""><LeftOperand><Field name=""Nummer""/></LeftOperand><RightOperand><Literal type=""Int64"" value=""9999""/></RightOperand></ComparisonExpression>
                    </BooleanExpression> 
                  </FilterExpression>";

      var request =
        requestHelper.CreateDataObjectCollectionAccessReadRequest("Mandant", "Torderel.Sdd.Contract.Browse.8.0",
          "Torderel.DataEnvironment.Default", expression);

      // The list is replaced before the request, so a response with no data leaves it empty.
      sddNrs = new List<SddNr>();
      using (var response = requestHandler.Execute(request))
      {
        if (response.HasData)
        {
          var browse = response.Get<Browse>();
          // Entries need an ID and a Typ. Nummer must be above 9999, so 9999, which the server
          // filter lets through, is dropped here.
          sddNrs.AddRange(browse.Mandanten.Where(mandant => mandant.IDSpecified && mandant.Nummer > 9999 && mandant.TypSpecified &&
                                                            mandant.Typ > 1).Select(mandant => new SddNr(mandant.ID, mandant.Nummer)));
        }
      }
    }

    /// <summary>
    /// Without the base number, clientnr is matched as text against the last five digits. For
    /// example, 34567 matches 1234567. 123 does not match 1000123, because that short form is
    /// "00123".
    /// </summary>
    public List<SddNr> GetSddMandanten(ulong clientnr, bool withbaseNumber = false)
    {
      if (withbaseNumber == false)
      {
        var shortNumber = clientnr.ToString();
        return sddNrs.FindAll(item => item.MdtNummerShort.Equals(shortNumber));
      }

      return sddNrs.FindAll(item => item.Nr == clientnr);
    }

    public void ReadSteuernummer(SddNr sddnr)
    {
      // A stored tax number skips the request. An empty one, left by an earlier failure, is looked
      // up again.
      if (!String.IsNullOrEmpty(sddnr.Steuernummer))
        return;
      var request = requestHelper.CreateDataObjectAccessReadRequest("Mandant", "Torderel.Sdd.Contract.Core.8.0", "Torderel.DataEnvironment.Default",
        string.Format("<idfilter>{0}</idfilter>", sddnr.Id));
      using (var response = requestHandler.Execute(request))
      {
        if (response.HasData)
        {
          var sdd = ProcessResponseGeneratedClassesCore(response);
          ParseHauptfinanzamt(sddnr, sdd);
        }
      }
    }

    private void ParseHauptfinanzamt(SddNr sddnr, Torderel.Toolbox.Tool.Sdd.SDD sdd)
    {
      try
      {
        // Uses the first client-company relationship. Any failure along this chain stores an empty
        // tax number.
        var mandant = sdd.Beziehungen.GetBeziehungMandantUnternehmenByMandantID(sddnr.Id);
        var unternehmen = sdd.UnternehmenVereinigungen.GetByID(mandant[0].Mandant.Unternehmen.ID);
        var betriebsWohnsitz = Hauptfinanzamt(unternehmen);
        sddnr.Steuernummer = ConvertTaxNumber(betriebsWohnsitz.Steuernummer, betriebsWohnsitz.Finanzamt.GetFinanzamtByID().Nummer);
      }
      catch (Exception)
      {
        sddnr.Steuernummer = String.Empty;
      }
    }

    private string ConvertTaxNumber(string hauptSteuernummer, ulong nummer)
    {
      // Only a ReturnCode of 0 gives the expanded tax number; any other result gives an empty
      // string.
      var result = taxNumberManager.Check(hauptSteuernummer, nummer.ToString());
      if (result.ReturnCode == 0)
        return result.ExpandedTaxNumber;
      return String.Empty;
    }

    internal Torderel.Toolbox.Tool.Sdd.FinanzamtsbeziehungTyp Hauptfinanzamt(Torderel.Toolbox.Tool.Sdd.AdressatTyp adressatTyp)
    {
      return adressatTyp.Finanzamtsbeziehungen.GetBetriebsWohnsitzFinanzamtsbeziehung();
    }

    private Torderel.Toolbox.Tool.Sdd.SDD ProcessResponseGeneratedClassesCore(Response response)
    {
      var sddSerializer = new XmlSerializer(typeof (Torderel.Toolbox.Tool.Sdd.SDD));
      Torderel.Toolbox.Tool.Sdd.SDD sdd;
      using (var reader = response.CreateReader())
      {
        sdd = (Torderel.Toolbox.Tool.Sdd.SDD) sddSerializer.Deserialize(reader);
      }
      return sdd;
    }
  }
}
