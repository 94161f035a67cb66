/*
 * Stand-in for the client master-data service (SDD) and the parts of it the tool uses: the data
 * plug-in with its request helper and handler, the SDD record types, the data-object interfaces,
 * data-element attributes and the tax number manager. The handler answers from the master-data
 * file Mandanten.xml in the data folder: each <Mandant ID Nummer Typ> holds that client's SDD record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Torderel.Framework.BusinessParts.TaxNumberManager;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Sdd.Data.ClientInterfaces;

namespace Torderel.Sdd.Data
{
  /// <summary>The plug-in "Torderel.Sdd.Data.ClientPlugIn": provides the request helper and handler.</summary>
  public sealed class ClientPlugIn : IPlugIn
  {
    public void Activate(WorkItem rootWorkItem)
    {
      var dataFolder = rootWorkItem.Services.Get<AppConfigProfile>().Settings["DataFolder"];
      rootWorkItem.Services.Add<IRequestHelper>(new RequestHelper());
      rootWorkItem.Services.Add<IRequestHandler>(
        new RequestHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataFolder, "Mandanten.xml")));
    }
  }
}

namespace Torderel.Sdd.Data.ClientInterfaces
{
  public sealed class Request
  {
    public bool Collection { get; set; }

    public string DataObject { get; set; }

    public string Contract { get; set; }

    public string Filter { get; set; }
  }

  public interface IRequestHelper
  {
    Request CreateDataObjectCollectionAccessReadRequest(string dataObject, string contract, string dataEnvironment,
      string filterExpression);

    Request CreateDataObjectAccessReadRequest(string dataObject, string contract, string dataEnvironment,
      string idFilter);
  }

  public interface IRequestHandler
  {
    Response Execute(Request request);
  }

  public sealed class Response : IDisposable
  {
    private readonly XElement data;

    public Response(XElement data)
    {
      this.data = data;
    }

    public bool HasData => data != null;

    public T Get<T>()
    {
      using (var reader = CreateReader())
      {
        return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
      }
    }

    public XmlReader CreateReader()
    {
      return data.CreateReader();
    }

    public void Dispose()
    {
    }
  }

  public sealed class RequestHelper : IRequestHelper
  {
    public Request CreateDataObjectCollectionAccessReadRequest(string dataObject, string contract,
      string dataEnvironment, string filterExpression)
    {
      return new Request { Collection = true, DataObject = dataObject, Contract = contract, Filter = filterExpression };
    }

    public Request CreateDataObjectAccessReadRequest(string dataObject, string contract, string dataEnvironment,
      string idFilter)
    {
      return new Request { DataObject = dataObject, Filter = idFilter };
    }
  }

  public sealed class RequestHandler : IRequestHandler
  {
    private static readonly XNamespace Browse = "http://xml.torderel.de/SDD/Browse/v08_0";
    private readonly string file;

    public RequestHandler(string file)
    {
      this.file = file;
    }

    /// <summary>
    /// A collection read of "Mandant" (contract Browse 8.0) returns the clients that match the
    /// filter as a Browse document; an object read returns the record of the client whose ID the
    /// idfilter names, or no data.
    /// </summary>
    public Response Execute(Request request)
    {
      if (request.DataObject != "Mandant") throw new NotSupportedException(request.DataObject);
      var clients = XDocument.Load(file).Root.Elements("Mandant").ToList();
      if (!request.Collection)
      {
        var id = (Guid)XElement.Parse(request.Filter);
        return new Response(clients.FirstOrDefault(c => (Guid)c.Attribute("ID") == id)?.Element("SDD"));
      }

      if (request.Contract != "Torderel.Sdd.Contract.Browse.8.0") throw new NotSupportedException(request.Contract);
      var filter = XElement.Parse(request.Filter);
      return new Response(new XElement(Browse + "Browse", new XElement(Browse + "Mandanten",
        clients.Where(c => Matches(filter, c)).Select(c => new XElement(Browse + "Mandant",
          new XAttribute("ID", (string)c.Attribute("ID")),
          new XElement(Browse + "Nummer", (string)c.Attribute("Nummer")),
          new XElement(Browse + "Typ", (string)c.Attribute("Typ")))))));
    }

    private static bool Matches(XElement expression, XElement client)
    {
      switch (expression.Name.LocalName)
      {
        case "FilterExpression":
          return expression.Elements().All(e => Matches(e, client));
        case "BooleanExpression":
          var results = expression.Elements().Select(e => Matches(e, client));
          return (string)expression.Attribute("operator") == "Or" ? results.Any(r => r) : results.All(r => r);
        case "ComparisonExpression":
          var left = Operand(expression.Element("LeftOperand"), client);
          var right = Operand(expression.Element("RightOperand"), client);
          if (left == null || right == null) return false;
          var compared = left.Value.CompareTo(right.Value);
          switch ((string)expression.Attribute("operator"))
          {
            case "Equal To": return compared == 0;
            case "Not Equal To": return compared != 0;
            case "Greater Than": return compared > 0;
            case "Greater Than Or Equal To": return compared >= 0;
            case "Less Than": return compared < 0;
            case "Less Than Or Equal To": return compared <= 0;
          }

          break;
      }

      throw new NotSupportedException(expression.ToString());
    }

    /// <summary>A Field is read from the client's attribute of that name; both sides compare as numbers.</summary>
    private static decimal? Operand(XElement operand, XElement client)
    {
      var field = operand.Element("Field");
      var value = field != null
        ? (string)client.Attribute((string)field.Attribute("name"))
        : (string)operand.Element("Literal").Attribute("value");
      return value == null ? (decimal?)null : decimal.Parse(value, CultureInfo.InvariantCulture);
    }
  }
}

namespace Torderel.Toolbox.Tool.Sdd
{
  [XmlRoot("SDD")]
  public class SDD
  {
    public Beziehungen Beziehungen { get; set; }

    public UnternehmenVereinigungen UnternehmenVereinigungen { get; set; }
  }

  public class Beziehungen
  {
    [XmlElement("BeziehungMandantUnternehmen")]
    public List<BeziehungMandantUnternehmenTyp> BeziehungenMandantUnternehmen { get; set; } =
      new List<BeziehungMandantUnternehmenTyp>();

    public List<BeziehungMandantUnternehmenTyp> GetBeziehungMandantUnternehmenByMandantID(Guid id)
    {
      return BeziehungenMandantUnternehmen.FindAll(b => b.Mandant.ID == id);
    }
  }

  public class BeziehungMandantUnternehmenTyp
  {
    public MandantVerweis Mandant { get; set; }
  }

  public class MandantVerweis
  {
    [XmlAttribute]
    public Guid ID { get; set; }

    public UnternehmenVerweis Unternehmen { get; set; }
  }

  public class UnternehmenVerweis
  {
    [XmlAttribute]
    public Guid ID { get; set; }
  }

  public class UnternehmenVereinigungen
  {
    [XmlElement("Unternehmen")]
    public List<AdressatTyp> Unternehmen { get; set; } = new List<AdressatTyp>();

    public AdressatTyp GetByID(Guid id)
    {
      return Unternehmen.Find(u => u.ID == id);
    }
  }

  public class AdressatTyp
  {
    [XmlAttribute]
    public Guid ID { get; set; }

    public Finanzamtsbeziehungen Finanzamtsbeziehungen { get; set; }
  }

  public class Finanzamtsbeziehungen
  {
    [XmlElement("Finanzamtsbeziehung")]
    public List<FinanzamtsbeziehungTyp> Beziehungen { get; set; } = new List<FinanzamtsbeziehungTyp>();

    /// <summary>The relationship to the business or residence tax office, whichever comes first.</summary>
    public FinanzamtsbeziehungTyp GetBetriebsWohnsitzFinanzamtsbeziehung()
    {
      return Beziehungen.Find(b => b.Art == "Betrieb" || b.Art == "Wohnsitz");
    }
  }

  public class FinanzamtsbeziehungTyp
  {
    [XmlAttribute]
    public string Art { get; set; }

    public string Steuernummer { get; set; }

    public FinanzamtTyp Finanzamt { get; set; }
  }

  /// <summary>The stand-in's record holds the tax office itself where the real one refers to it by ID.</summary>
  public class FinanzamtTyp
  {
    [XmlAttribute]
    public ulong Nummer { get; set; }

    public FinanzamtTyp GetFinanzamtByID()
    {
      return this;
    }
  }
}

namespace Torderel.Sdd.BusinessCore.Interfaces.DataObjects
{
  public interface IDataObject
  {
    IDataObject Parent { get; set; }

    IList GetCollection(string key);

    void AddCollection(string key, IList collection);
  }
}

namespace Torderel.Sdd.BusinessCore.Interfaces.TypeDescription
{
  /// <summary>Describes SDD types as the default reflection provider does.</summary>
  public sealed class SddHyperTypeDescriptionProvider : TypeDescriptionProvider
  {
    public SddHyperTypeDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(object)))
    {
    }
  }

  public enum SddFieldStyleEnum
  {
    Normal,
    Optional
  }

  [AttributeUsage(AttributeTargets.Property)]
  public sealed class SddFieldInfoAttribute : Attribute
  {
    public SddFieldStyleEnum Style { get; set; }

    public string ShortHandExpression { get; set; }

    public string DeId { get; set; }

    public string Description { get; set; }
  }
}

namespace Torderel.Framework.Dataelements
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class DataelementAttribute : Attribute
  {
    public DataelementAttribute(int id, string contract)
    {
    }
  }

  public sealed class DataelementValueTypeConverter : TypeConverter
  {
  }
}

namespace Torderel.Framework.BusinessParts.TaxNumberManager
{
  public sealed class TaxNumberCheckResult
  {
    public int ReturnCode { get; set; }

    public string ExpandedTaxNumber { get; set; }
  }

  public interface ITaxNumberManager
  {
    TaxNumberCheckResult Check(string taxNumber, string taxOfficeNumber);
  }

  /// <summary>
  /// Expands a tax number of 10 or 11 digits (separators "/", " " and "-" ignored) to the unified
  /// 13-digit form: the 4-digit tax office number, "0", then the tax number's last 8 digits.
  /// </summary>
  public sealed class TaxNumberManager : ITaxNumberManager
  {
    public TaxNumberCheckResult Check(string taxNumber, string taxOfficeNumber)
    {
      var digits = new string((taxNumber ?? "").Where(c => !"/ -".Contains(c)).ToArray());
      if (digits.Length < 10 || digits.Length > 11 || !digits.All(char.IsDigit) ||
          taxOfficeNumber?.Length != 4 || !taxOfficeNumber.All(char.IsDigit))
        return new TaxNumberCheckResult { ReturnCode = 1 };
      return new TaxNumberCheckResult { ExpandedTaxNumber = taxOfficeNumber + "0" + digits.Substring(digits.Length - 8) };
    }
  }
}
