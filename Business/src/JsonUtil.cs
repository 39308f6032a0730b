/*
 * Serialises and deserialises models through one shared settings object, and deep-copies an object
 * by round-tripping it through a JSON string. The resolver keeps only properties declared outside
 * the Xamarin.Forms assembly whose type is not an ImageSource, so BindableObject's own members and
 * pictures never reach the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Business
{
    public static class JsonUtil
    {
        /// <summary>
        /// 枚举按名称，模型只取自己声明的属性（跳过 Xamarin.Forms 基类的属性和图片）
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new ModelContractResolver(),
            Converters = { new StringEnumConverter() }
        };

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>
        /// 深拷贝（也可把同名属性拷到另一类型）
        /// </summary>
        public static T Copy<T>(object source)
        {
            // The round trip goes object to JSON to T. Properties of T with no matching name keep
            // their defaults, ImageSource values are lost, and Json.NET leaves private setters
            // unfilled.
            return DeserializeObject<T>(SerializeObject(source));
        }

        class ModelContractResolver : DefaultContractResolver
        {
            static readonly Assembly formsAssembly = typeof(BindableObject).Assembly;

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                // IsAssignableFrom also drops ImageSource subclasses such as FileImageSource or
                // UriImageSource.
                return base.CreateProperties(type, memberSerialization)
                    .Where(p => p.DeclaringType.Assembly != formsAssembly && !typeof(ImageSource).IsAssignableFrom(p.PropertyType))
                    .ToList();
            }
        }
    }
}
