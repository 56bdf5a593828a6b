/*
 * Names the Result instances: RegisterProvider records, for each public static Result field of
 * the given type, the field's name under its value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Rendalor.SDK
{
    internal static class ResultDescriptor
    {
        private static readonly Dictionary<Result, string> Names = new Dictionary<Result, string>();

        public static void RegisterProvider(Type provider)
        {
            lock (Names)
            {
                foreach (var field in provider.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var result = field.GetValue(null) as Result;
                    if (result != null)
                    {
                        Names[result] = field.Name;
                    }
                }
            }
        }

        public static string GetName(Result result)
        {
            string name;
            lock (Names)
            {
                return Names.TryGetValue(result, out name) ? name : string.Empty;
            }
        }
    }
}
