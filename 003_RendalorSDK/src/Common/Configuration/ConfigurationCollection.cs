/*
 * A list of IConfiguration items with lookups by Id (first match), by Type among direct items, and
 * by Type through the whole Children tree. Remove(string) returns the items whose Type differs.
 * Every lookup returns a new collection or an item, and the list itself is never changed,
 * including by Remove.
 */
using System;
using System.Collections.Generic;

namespace Rendalor.SDK.Common.Configuration
{
    [Serializable]
    internal class ConfigurationCollection : List<IConfiguration>
    {
        #region Properties

        /// <summary>
        ///   Returns first configuraiton element with given id or null if not found.
        /// </summary>
        public IConfiguration this[string id]
        {
            get
            {
                for (var i = 0; i < Count; i++)
                {
                    // A null id throws here; items whose Id is null never match.
                    if (id.Equals(this[i].Id))
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 第一层查找
        /// </summary>
        public ConfigurationCollection Find(string elementType)
        {
            var result = new ConfigurationCollection();
            for (var i = 0; i < Count; i++)
            {
                if (elementType.Equals(this[i].Type))
                {
                    result.Add(this[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// 递归查找
        /// </summary>
        public ConfigurationCollection RecursiveFind(string elementType)
        {
            var result = new ConfigurationCollection();
            for (var i = 0; i < Count; i++)
            {
                if (elementType.Equals(this[i].Type))
                {
                    result.Add(this[i]);
                }
                // Walks depth first, so a matching parent comes before its matching descendants.
                // Every item's Children must be non-null, or this throws.
                result.AddRange(this[i].Children.RecursiveFind(elementType));
            }
            return result;
        }

        /// <summary>
        /// 去除 符合elementType的
        /// </summary>
        public ConfigurationCollection Remove(string elementType)
        {
            var result = new ConfigurationCollection();
            for (var i = 0; i < Count; i++)
            {
                // Uses ordinal string inequality; items with a null Type are kept unless
                // elementType is also null.
                if (this[i].Type != elementType)
                {
                    result.Add(this[i]);
                }
            }
            return result;
        }
        #endregion
    }
}
