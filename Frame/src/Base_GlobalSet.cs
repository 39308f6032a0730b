using System;
using System.Collections.Generic;
using System.Reflection;


using System.Linq.Expressions;
using Xamarin.Forms;
using System.Threading.Tasks;

using Business;

namespace Frame
{
    /// <summary>
    /// Typed settings are stored in Application.Current.Properties, and their keys are derived from
    /// lambda member names.
    /// </summary>
    public class Base_GlobalSet
    {
        //方案2
        public void AddOrUpdate<T>(Expression<Func<T>> property, bool value)
        {
            // The write is not awaited, so a save failure only shows up in the console log.
            string keyName = getAllName(property);
            AddOrUpdateValue(keyName, value);
        }

        public void AddOrUpdate<T>(Expression<Func<T>> property, string value)
        {
            string keyName = getAllName(property);
            AddOrUpdateValue(keyName, value);
        }
        public void AddOrUpdate<T>(Expression<Func<T>> property, int value)
        {
            string keyName = getAllName(property);
            AddOrUpdateValue(keyName, value);
        }

        /// <summary>
        /// The stored value must have the requested type. For example, reading an int key as bool
        /// throws InvalidCastException in GetValueOrDefaultInternal.
        /// </summary>
        public bool GetValue<T>(Expression<Func<T>> property, bool defaultValue)
        {
            string keyName = getAllName(property);
            return GetValueOrDefault(keyName, defaultValue);
        }

        public int GetValue<T>(Expression<Func<T>> property, int defaultValue)
        {
            string keyName = getAllName(property);
            return GetValueOrDefault(keyName, defaultValue);
        }

        public string GetValue<T>(Expression<Func<T>> property, string defaultValue)
        {
            string keyName = getAllName(property);
            return GetValueOrDefault(keyName, defaultValue);
        }

        /// <summary>
        /// Objects are stored as JSON strings. A missing or empty entry returns default(T) without
        /// deserializing.
        /// </summary>
        public T GetObjectValue<T>(Expression<Func<T>> property)
        {
            string keyName = getAllName(property);
            string json = GetValueOrDefault(keyName, "");
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            return JsonUtil.DeserializeObject<T>(json);
        }


        public void AddObjectOrUpdate<T>(Expression<Func<T>> property, object value)
        {
            // A null value is ignored, so the previously stored JSON stays as it was.
            if (value == null)
                return;
            string keyName = getAllName(property);
            string json = JsonUtil.SerializeObject(value);

            AddOrUpdateValue(keyName, json);
        }

        private string getAllName<T>(Expression<Func<T>> property)
        {
            var memberInfo = GetMemberInfo(property);
            // The key uses the runtime type name plus the member name. For example, property Token
            // on Base_GlobalSet gives "Frame.Base_GlobalSet_Token", so subclasses keep separate
            // keys for the same property name.
            string keyName = this.GetType().ToString() + "_" + memberInfo.Name;
            return keyName;
        }

        

        /// <summary>
        /// This is the shared instance, and keys built through it use the Base_GlobalSet type name.
        /// </summary>
        public static Base_GlobalSet _instant = new Base_GlobalSet();

        #region 方案1
        #region Setters

        /// <summary>
        ///     Adds or updates the value of the specified key!
        /// </summary>
        /// <param name="key">Key of value to add</param>
        /// <param name="value">The value to add</param>
        public Task AddOrUpdateValue(string key, int value)
        {
            return AddOrUpdateValueInternal(key, value);
        }

        /// <summary>
        ///     Adds or updates the value of the specified key!
        /// </summary>
        /// <param name="key">Key of value to add</param>
        /// <param name="value">The value to add</param>
        public Task AddOrUpdateValue(string key, bool value)
        {
            return AddOrUpdateValueInternal(key, value);
        }

        /// <summary>
        ///     Adds or updates the value of the specified key!
        /// </summary>
        /// <param name="key">Key of value to add</param>
        /// <param name="value">The value to add</param>
        public Task AddOrUpdateValue(string key, string value)
        {
            return AddOrUpdateValueInternal(key, value);
        }
        #endregion
        #region Getters

        /// <summary>
        ///     Gets the value with the specified key, or the default value if that key is not found
        /// </summary>
        /// <param name="key">Key of value to get</param>
        /// <param name="defaultValue">Default value to return if not found</param>
        /// <returns>The value of the specified key, or the specified default value if key is not found</returns>
        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }

        /// <summary>
        ///     Gets the value with the specified key, or the default value if that key is not found
        /// </summary>
        /// <param name="key">Key of value to get</param>
        /// <param name="defaultValue">Default value to return if not found</param>
        /// <returns>The value of the specified key, or the specified default value if key is not found</returns>
        public int GetValueOrDefault(string key, int defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }

        /// <summary>
        ///     Gets the value with the specified key, or the default value if that key is not found
        /// </summary>
        /// <param name="key">Key of value to get</param>
        /// <param name="defaultValue">Default value to return if not found</param>
        /// <returns>The value of the specified key, or the specified default value if key is not found</returns>
        public string GetValueOrDefault(string key, string defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }

        /// <summary>
        ///     Gets the value with the specified key, or the default value if that key is not found
        /// </summary>
        /// <param name="key">Key of value to get</param>
        /// <param name="defaultValue">Default value to return if not found</param>
        /// <returns>The value of the specified key, or the specified default value if key is not found</returns>
        public object GetObjectValueOrDefault(string key, object defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }
        #endregion


        /// <summary>
        ///		Adds or updates the value of the specified key!
        /// </summary>
        /// <param name="key">Key of value to add</param>
        /// <param name="value">The value to add</param>
        public Task AddObjectOrUpdateValue(string key, object value)
        {
            return AddOrUpdateValueInternal(key, value);
        }


        // Helper methods ---------------------
        #region Setter helpers

        private async Task AddOrUpdateValueInternal<T>(string key, T value)
        {
            // A null value first goes through Remove.
            if (value == null)
            {
                await Remove(key);
            }

            Application.Current.Properties[key] = value;

            // Save errors are written to the console and swallowed, so callers never see them.
            try
            {
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to save: " + key + " Message: " + ex.Message);
            }
        }
        #endregion

        #region Getter helpers
        private T GetValueOrDefaultInternal<T>(string key, T defaultValue = default(T))
        {
            object value = null;
            // A missing key or a stored null both yield defaultValue.
            if (Application.Current.Properties.ContainsKey(key))
                value = Application.Current.Properties[key];
            // This is a direct unboxing cast, so the stored type must match T exactly. An int
            // stored under the key cannot be read back as long.
            return (null != value) ? (T)value : defaultValue;
        }
        #endregion

        /// <summary>
        ///     Removes the specified objects
        /// </summary>
        /// <param name="key">The key of the value to remove</param>
        async Task Remove(string key)
        {
            try
            {
                // The indexer throws KeyNotFoundException for a missing key; the catch below turns
                // that into a log line.
                if (Application.Current.Properties[key] != null)
                {
                    Application.Current.Properties.Remove(key);
                    await Application.Current.SavePropertiesAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to remove: " + key + " Message: " + ex.Message);
            }

        }

        #endregion

        #region Lambda取静态属性名称的方法
        private MemberInfo GetMemberInfo(Expression expression)
        {
            LambdaExpression lambda = (LambdaExpression)expression;

            MemberExpression memberExpression;
            // A conversion around the member, such as boxing to object, arrives as a
            // UnaryExpression, so its operand is unwrapped to reach the member.
            if (lambda.Body is UnaryExpression)
            {
                UnaryExpression unaryExpression = (UnaryExpression)(lambda.Body);
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            }
            else
                memberExpression = (MemberExpression)(lambda.Body);

            return memberExpression.Member;
        }

        #endregion
    }
}
