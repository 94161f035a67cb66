namespace Torderel.Tool.ErgSteu.Cleantool
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Torderel.Framework.Diagnostics;
    using Torderel.Sdd.BusinessCore.Interfaces.DataObjects;
    using Torderel.Sdd.BusinessCore.Interfaces.TypeDescription;

    /// <remarks/>
    [GeneratedCodeAttribute("XsdGenerator", "1.1.0.2")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [TypeDescriptionProviderAttribute(typeof (SddHyperTypeDescriptionProvider))]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://xml.torderel.de/SDD/Browse/v08_0",
        TypeName = "Torderel.Tool.ErgSteu.Cleantool.Browse")]
    [XmlRootAttribute(Namespace = "http://xml.torderel.de/SDD/Browse/v08_0", IsNullable = false)]
    public sealed class Browse : IDataObject
    {
        private IDataObject parent;

        private BrowseMandantCollection mandantenField;

        private readonly Dictionary<string, IList> collectionDictionary = new Dictionary<string, IList>();

        /// <remarks/>
        [XmlArrayItemAttribute("Mandant", IsNullable = false)]
        public BrowseMandantCollection Mandanten
        {
            get { return mandantenField; }
            set
            {
                mandantenField = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        [BrowsableAttribute(false)]
        public IDataObject Parent
        {
            get { return parent; }
            [UsedImplicitly]
            set { parent = value; }
        }

        /// <summary>
        /// Returns a collection of datasets with the given key.
        /// </summary>
        /// <param name="key">The key to find the collection of datasets.</param>
        /// <returns><see cref="IList"/> containing the datasets that belongs to the given key.</returns>
        public IList GetCollection(string key)
        {
            return SddHelper.GetCollection(this, collectionDictionary, key);
        }

        /// <summary>
        /// Adds the <see cref="IList"/> to this object
        /// if the key of the <see cref="IList"/> does not already exist.
        /// </summary>
        /// <param name="key">The key to which is registered with the <see cref="IList"/>.</param>
        /// <param name="collection">The collection over itself.</param>
        public void AddCollection(string key, IList collection)
        {
            if (!collectionDictionary.ContainsKey(key))
            {
                collectionDictionary.Add(key, collection);
            }

        }
    }
}
