namespace Torderel.Tool.ErgSteu.Cleantool
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.Diagnostics;
    using Torderel.Sdd.BusinessCore.Interfaces.DataObjects;
    using Torderel.Sdd.BusinessCore.Interfaces.TypeDescription;

    /// <remarks/>
    [GeneratedCodeAttribute("XsdGenerator", "1.1.0.2")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://xml.torderel.de/SDD/Browse/v08_0",
        TypeName = "Torderel.Tool.ErgSteu.Cleantool.BrowseMandant")]
    [TypeDescriptionProviderAttribute(typeof(SddHyperTypeDescriptionProvider))]
    [XmlSerializerAssemblyAttribute]
    public sealed class BrowseMandant
    {
        private DateTime aenderungsTimestampField;

        private DateTime? datumBisField;

        private bool datumBisFieldSpecified;

        private DateTime? datumVonField;

        private bool datumVonFieldSpecified;

        private Guid idField;

        private byte mandantIstKanzleiField;

        private ulong nummerField;

        private byte statusField;

        /// <remarks/>
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Normal,
            ShortHandExpression = "MNRSDD", DeId = "2784", Description = "Datenelement 2784")]
        [DataelementAttribute(2784, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        [UsedImplicitly]
        public ulong Nummer
        {
            get { return nummerField; }
            [UsedImplicitly]
            set
            {
                if (value != Nummer)
                {
                    nummerField = value;
                }
            }
        }

        /// <remarks/>
        [XmlElementAttribute(DataType = "date", IsNullable = true)]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Optional, ShortHandExpression = "DAT", DeId = "12",
            Description = "Datenelement 12")]
        [DataelementAttribute(12, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public DateTime? DatumVon
        {
            get { return datumVonField; }
            set
            {
                if (value != DatumVon)
                {
                    datumVonField = value;
                }

                DatumVonSpecified = true;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool DatumVonSpecified
        {
            [UsedImplicitly] get { return datumVonFieldSpecified; }
            set { datumVonFieldSpecified = value; }
        }

        /// <remarks/>
        [XmlElementAttribute(DataType = "date", IsNullable = true)]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Optional, ShortHandExpression = "DAT", DeId = "12",
            Description = "Datenelement 12")]
        [DataelementAttribute(12, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public DateTime? DatumBis
        {
            get { return datumBisField; }
            set
            {
                if (value != DatumBis)
                {
                    datumBisField = value;
                }

                DatumBisSpecified = true;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool DatumBisSpecified
        {
            [UsedImplicitly] get { return datumBisFieldSpecified; }
            set { datumBisFieldSpecified = value; }
        }

        /// <remarks/>
        [XmlIgnoreAttribute]
        [BrowsableAttribute(false)]
        [UsedImplicitly]
        public bool IDSpecified
        {
            [UsedImplicitly] get { return ID != Guid.Empty; }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Normal, ShortHandExpression = "GUID", DeId = "2358",
            Description = "Datenelement 2358")]
        [DataelementAttribute(2358, "Torderel.Sdd.Contract.Dataelements")]
        public Guid ID
        {
            get { return idField; }
            set
            {
                if (value != ID)
                {
                    idField = value;
                }
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Normal, ShortHandExpression = "MDTSTAT", DeId = "2024",
            Description = "Datenelement 2024")]
        [DataelementAttribute(2024, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public byte Status
        {
            get { return statusField; }
            set
            {
                if (value != Status)
                {
                    statusField = value;
                }
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Normal, ShortHandExpression = "BOOL", DeId = "2328",
            Description = "Datenelement 2328")]
        [DataelementAttribute(2328, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public byte MandantIstKanzlei
        {
            get { return mandantIstKanzleiField; }
            set
            {
                if (value != MandantIstKanzlei)
                {
                    mandantIstKanzleiField = value;
                }
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Normal, ShortHandExpression = "TIME_S", DeId = "692",
            Description = "Datenelement 692")]
        [DataelementAttribute(692, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public DateTime AenderungsTimestamp
        {
            get { return aenderungsTimestampField; }
            set
            {
                if (value != AenderungsTimestamp)
                {
                    aenderungsTimestampField = value;
                }
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable = true)]
        [SddFieldInfoAttribute(Style = SddFieldStyleEnum.Optional,
            ShortHandExpression = "MDTTYP_Z", DeId = "2411", Description = "Datenelement 2411")]
        [DataelementAttribute(2411, "Torderel.Sdd.Contract.Dataelements")]
        [TypeConverterAttribute(typeof(DataelementValueTypeConverter))]
        public byte? Typ { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool TypSpecified
        {
            get { return Typ != null; }
        }

        public BrowseMandant()
        {
            statusField = 1;
            mandantIstKanzleiField = 0;
        }
    }
}
