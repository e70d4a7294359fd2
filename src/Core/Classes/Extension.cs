using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BelneVo.Core.Common;

namespace BelneVo.Core.Classes
{
    /// <summary>
    /// Base of every pluggable part of the configuration (importers, transformers, property types,
    /// converters).
    /// </summary>
    [Serializable]
    public abstract class Extension : AbstractNode
    {
        protected Extension()
        {
            Enabled = true;
        }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Every concrete Extension type, for XmlSerializer's extra types.
        /// </summary>
        public static List<Type> GetTypes()
        {
            return Utils.GetTypesOf(typeof (Extension), true);
        }
    }
}
