/*
 * Describes a node in a configuration tree: id, type, value and attributes, child nodes and a
 * settable parent. It also offers typed value conversion that falls back to a default.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Common.Configuration
{
    interface IConfiguration
    {
        IDictionary<string, string> Attributes { get; }
        ConfigurationCollection Children { get; }
        string Id { get; }
        IConfiguration Parent { get; set; }
        string Type { get; }
        string Value { get; }
        string GetAttributeValue(string key);
        object GetValue(System.Type type, object defaultValue);

        
    }
}
