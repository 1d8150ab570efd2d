/*
 * Maps objects to and from dictionaries keyed by the byte Code of each property marked with
 * DataMemberAttribute. The marked public properties of each runtime type are found by reflection
 * once and kept in a static cache, so later calls for the same type skip the lookup.
 * SetObjectFromDictionary writes dictionary values into those properties, converting object arrays
 * for list-typed properties. ToDictionary reads the values back out under the same codes.
 */
namespace Obravel.ClientServerAPI.Operations {
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Linq;

    public static class ServerOperationMapper
    {
        private static readonly Dictionary<Type, IList<CachedProperty>> Cache = new Dictionary<Type, IList<CachedProperty>>();

        /// <summary>
        /// Types with no marked properties cache an empty list, so they map to an empty dictionary
        /// and read nothing.
        /// </summary>
        private static IList<CachedProperty> GetCachedProperties(Type objType)
        {
            if (!Cache.ContainsKey(objType))
            {
                var list = new List<CachedProperty>();
                foreach (var propertyInfo in objType.GetProperties())
                {
                    var attribute = (DataMemberAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof (DataMemberAttribute));
                    if (attribute != null)
                    {
                        list.Add(new CachedProperty {Attribute = attribute, PropertyInfo = propertyInfo});
                    }
                }
                Cache[objType] = list;
            }
            return Cache[objType];
        }



        /// <summary>
        /// Uses the runtime type of t, so a derived object's own marked properties are included;
        /// dictionary keys with no matching property are ignored.
        /// </summary>
        public static void SetObjectFromDictionary<T>(Dictionary<byte, object> data, T t)
        {
            foreach (var cachedProperty in GetCachedProperties(t.GetType()))
            {
                var code = cachedProperty.Attribute.Code;
                if (cachedProperty.PropertyInfo == null)
                {
                    throw new Exception(String.Format("Error: property [code = {0}]", code));
                }
                object param;
                if (data.TryGetValue(code, out param))
                {
                    try
                    {
                        var array = param as object[];
                        // Object arrays are converted by property type. For List<Dictionary<byte,
                        // object>> each element is cast to a dictionary, for List<object> the
                        // elements are copied, and any other type receives the array itself. For
                        // example, data {3: [1, "a"]} sets a List<object> property with code 3 to
                        // a two-item list.
                        if (array != null)
                        {
                            var paramType = cachedProperty.PropertyInfo.PropertyType;
                            if (paramType == typeof (List<Dictionary<byte, object>>))
                            {
                                var objects = new List<Dictionary<byte, object>>(array.Length);
                                foreach (var o in array)
                                {
                                    objects.Add((Dictionary<byte, object>) o);
                                }
                                cachedProperty.PropertyInfo.SetValue(t, objects, null);
                            }
                            else if (paramType == typeof (List<object>))
                            {
                                var list = new List<object>(array);
                                cachedProperty.PropertyInfo.SetValue(t, list, null);
                            }
                            else
                            {                    
                                cachedProperty.PropertyInfo.SetValue(t, array, null);
                            }
                        } else
                        {
                            cachedProperty.PropertyInfo.SetValue(t, param, null);
                        }
                    } catch (Exception e)
                    {
                        // Wraps any conversion or assignment failure with the code and both types,
                        // so the failing field can be identified.
                        throw new Exception(String.Format("Error: property [code = {0}, type = {1}], value [type = {2}]", code, cachedProperty.PropertyInfo.PropertyType.Name, param.GetType().Name), e);
                    }
                } else
                {
                    // A missing optional code leaves the property at its current value; a missing
                    // required one throws.
                    if(!cachedProperty.Attribute.IsOptional)
                        throw new Exception(String.Format("Not optional value not found! Code = {0} Property = {1}, Type = {2}", cachedProperty.Attribute.Code, cachedProperty.PropertyInfo.Name, typeof(T).Name));
                }
            }
        }

        public static Dictionary<byte, object> ToDictionary<T>(T data) {
            // Null input maps to an empty dictionary rather than throwing; two properties with the
            // same Code make Add throw.
            if (data == null) return new Dictionary<byte, object>();
            var cachedProperties = GetCachedProperties(data.GetType());
            var dictionary = new Dictionary<byte, object>(cachedProperties.Count);
            foreach (var cachedProperty in cachedProperties)
            {
                dictionary.Add(cachedProperty.Attribute.Code, cachedProperty.PropertyInfo.GetValue(data, null));
            }
            return dictionary;
        }

        private class CachedProperty
        {
            public ObjectDataMemberAttributeBase Attribute;
            public PropertyInfo PropertyInfo;
        }
    }
}
