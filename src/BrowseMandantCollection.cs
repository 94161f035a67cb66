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

    /// <remarks/>
    [SerializableAttribute()]
    [GeneratedCodeAttribute("XsdGenerator", "1.1.0.0")]
    [XmlSerializerAssemblyAttribute]
    [XmlTypeAttribute(TypeName = "Torderel.Tool.ErgSteu.Cleantool.BrowseMandantCollection")]
    public class BrowseMandantCollection : System.ComponentModel.BindingList<BrowseMandant>, IDataObject
    {
        private IDataObject parent;

        private Dictionary<string, IList> collectionDictionary = new Dictionary<string, IList>();

        public Type ElementType
        {
            get { return typeof(BrowseMandant); }
        }

        public BrowseMandant this[int idx]
        {
            get { return Items[idx]; }
            set { Items[idx] = value; }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        [BrowsableAttribute(false)]
        public virtual IDataObject Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                // Registrierung der Liste
                parent.AddCollection(ElementType.ToString(), this);
            }
        }

        /// <summary>
        /// Returns a collection of datasets with the given key.
        /// </summary>
        /// <param name="key">The key to find the collection of datasets.</param>
        /// <returns><see cref="IList"/> containing the datasets that belongs to the given key.</returns>
        public virtual IList GetCollection(string key)
        {
            return SddHelper.GetCollection(this, collectionDictionary, key);
        }

        /// <summary>
        /// Adds the <see cref="IList"/> to this object
        /// if the key of the <see cref="IList"/> does not already exist.
        /// </summary>
        /// <param name="key">The key to which is registered with the <see cref="IList"/>.</param>
        /// <param name="collection">The collection over itself.</param>
        public virtual void AddCollection(string key, IList collection)
        {
            if (!collectionDictionary.ContainsKey(key))
                collectionDictionary.Add(key, collection);
        }
    }
}
