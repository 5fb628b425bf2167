/*
 * JSON helpers built on Newtonsoft.Json. Serializing uses indentation, a fixed date format, and a
 * resolver that writes null string properties as "" while other null properties are dropped.
 * Deserializing skips nulls and reads decimals through TalretecDecimalConverter. Copy chains the
 * two, so a copy carries the same changes: empty strings in place of null strings, and times cut
 * to whole seconds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Frame
{
    public class JsonUtil
    {
        /// <summary>
        /// Json序列化
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        public static string SerializeObject(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();

            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            // Milliseconds are not written, so a time of 10:15:30.250 comes out as 10:15:30.
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

            settings.Converters = new List<JsonConverter>();
            settings.Converters.Add(timeConverter);
            
            settings.Formatting = Formatting.Indented;

            // The value provider turns null strings into "" before this null check runs, so only
            // non-string nulls are left out.
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.ContractResolver =  new NullToEmptyStringResolver();

            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// Json反序列化
        /// </summary>
        /// <typeparam name="T">反序列化后的类型</typeparam>
        /// <param name="jsonString">JSON</param>
        /// <returns>反序列化后的类型</returns>
        public static T DeserializeObject<T>(string jsonString)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();

            settings.NullValueHandling = NullValueHandling.Ignore;   //设置该项使得json中为null值的不进行序列化反序列化赋值                                                                
          
            // Decimal and decimal? properties are read through TalretecDecimalConverter;
            // serializing uses no such converter.
            settings.Converters = new List<JsonConverter> { new TalretecDecimalConverter() };
            return JsonConvert.DeserializeObject<T>(jsonString,settings);
        }

        /// <summary>
        /// 深复制一个对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">要复制的源对象</param>
        /// <returns>复制到的新对象</returns>
        public static T Copy<T>(object obj)
        {
            if (obj == null)
            {
                return default(T);
            }
            // The round trip fills the target only from the properties the resolver writes and T
            // can accept, matched by name. T may therefore be a different type from the source.
            return DeserializeObject<T>(SerializeObject(obj));
        }
  

}
    /// <summary> 
    /// NullToEmptyString解析器 
    /// </summary> 
    public class NullToEmptyStringResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            // Replaces the default member list with the type's public instance properties. Public
            // fields and non-public members marked for serialization are therefore not written.
            return type.GetProperties().Select(p =>
            {
                var jProperty = base.CreateProperty(p, memberSerialization);
                jProperty.ValueProvider = new NullToEmptyStringValueProvider(p);//处理string类型的字段） 
                return jProperty;
            }).ToList();
        }
    }

    /// <summary> 
    /// NullToEmptyString 值提供器 
    /// </summary> 
    public class NullToEmptyStringValueProvider : IValueProvider
    {
        PropertyInfo _MemberInfo;
        public NullToEmptyStringValueProvider(PropertyInfo memberInfo)
        {
            _MemberInfo = memberInfo;
        }
        public object GetValue(object target)
        {
            object result = _MemberInfo.GetValue(target);//获取值 
            // Only string-typed properties get this substitution. A null int? stays null and is
            // then dropped by NullValueHandling.Ignore.
            if (_MemberInfo.PropertyType == typeof(string) && result == null) result = "";//null处理 
            return result;
        }
        /// <summary> 
        /// 设置值 
        /// </summary> 
        /// <param name="target"></param> 
        /// <param name="value"></param> 
        public void SetValue(object target, object value)
        {
            // There is no reverse mapping: values are stored exactly as the serializer passes
            // them.
            _MemberInfo.SetValue(target, value);
        }
    }

    internal class TalretecDecimalConverter : JsonConverter
    {
        #region 重写粘贴过来的类
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(decimal) || objectType == typeof(decimal?));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the whole token lets its type be inspected before a conversion is chosen.
            JToken token = JToken.Load(reader);//JToken包含了所有的节点和子类，通过此类的Type属性可以判断父节点或者子类节点的类型。
            if (token.Type == JTokenType.Float || token.Type == JTokenType.Integer)
            {
                // JSON numbers, integer or float, convert directly: 5 gives 5m.
                return token.ToObject<decimal>();
            }
            if (token.Type == JTokenType.String)
            {
                // An empty string gives null, the same result a JSON null gives for decimal?.
                if (String.IsNullOrEmpty(token.ToString()))
                { return null; }
             
 // Strings are parsed with zh-CN rules, which use "." as the decimal separator, so "12.50" gives
 // 12.50m whatever the device culture.
 return decimal.Parse(token.ToString(), CultureInfo.GetCultureInfo("zh-CN"));
            }
            if (token.Type == JTokenType.Null && objectType == typeof(decimal?))
            {
                return null;
            }

            // Every other token ends here, including a JSON null for plain decimal, booleans and
            // objects.
            throw new JsonSerializationException("Unexpected token type: " +
                token.Type.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {


            decimal? n = null;
            if (value != null)
            {
                //如果不为空
                n = value as decimal?;
                if (n != null)
                {
                    //n 的double值是精确的，比如是5.8250000000000001776356839400250464677810668945312500M ，他的【】中的double值为5.825
                   

                    
                    n = new decimal(((Double)(decimal)n));//如果【】里的这个double值传给new decimal，那么结果为 5.8249999999999997M 完全匹配了我们要返回给客户端的格式。WriteJson方法之所以调用它，是小数值计算精度造成的问题。
                  
                }
            }
            JToken.FromObject(n).WriteTo(writer);
        }
        #endregion
    }

}
