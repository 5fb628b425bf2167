/*
 * Stores settings in the Xamarin.Forms Application.Current.Properties dictionary and saves that
 * dictionary after each write. The generic AddOrUpdate, GetValue, GetObjectValue and
 * AddObjectOrUpdate methods take a lambda naming a member and turn it into a key through
 * getAllName and GetMemberInfo. They then call the key-based methods of the second region, which
 * all end in AddOrUpdateValueInternal or GetValueOrDefaultInternal. Objects passed to
 * AddObjectOrUpdate are kept as JSON strings through JsonUtil. Failed saves and removals are
 * written to the console instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    public class Base_GlobalSet
    {
        /// <summary>
        /// Shared instance. Keys built through it start with the Base_GlobalSet type name, while a
        /// subclass instance writes under its own prefix for the same member name.
        /// </summary>
        public static Base_GlobalSet _instant = new Base_GlobalSet();

       
        
        /// <summary>
        /// The lambda's member only supplies the key, and its current value is never read. The Task
        /// from AddOrUpdateValue is not awaited, so this returns before the save finishes.
        /// </summary>
        public void AddOrUpdate<T>(Expression<Func<T>> property, bool value)
        {
            var str = getAllName(property);
            AddOrUpdateValue(str, value);
        }
        public void AddOrUpdate<T>(Expression<Func<T>> property, string value)
        {
            var str = getAllName(property);
            AddOrUpdateValue(str, value);
        }
        public void AddOrUpdate<T>(Expression<Func<T>> property, int value)
        {
            var str = getAllName(property);
            AddOrUpdateValue(str, value);
        }

        /// <summary>
        /// Returns defaultValue when the key is absent or holds null. A stored value of another
        /// type makes the cast in GetValueOrDefaultInternal throw.
        /// </summary>
        public bool GetValue<T>(Expression<Func<T>> property, bool defaultValue)
        {
            var str = getAllName(property);
            return GetValueOrDefault(str, defaultValue);
        }
        public int GetValue<T>(Expression<Func<T>> property, int defaultValue)
        {
            var str = getAllName(property);
            return GetValueOrDefault(str, defaultValue);
        }
        public string GetValue<T>(Expression<Func<T>> property, string defaultValue)
        {
            var str = getAllName(property);
            return GetValueOrDefault(str, defaultValue);
        }

        /// <summary>
        /// Reads the JSON text written by AddObjectOrUpdate under the same key. A missing, null or
        /// empty entry yields default(T); otherwise JsonUtil turns the text back into a T.
        /// </summary>
        public T GetObjectValue<T>(Expression<Func<T>> property)
        {

            var str = getAllName(property);
            string value = GetValueOrDefault(str, "");
            if (string.IsNullOrEmpty(value))
            {
                return default(T);
            }
            else
            {
                return JsonUtil.DeserializeObject<T>(value);
            }
        }

        /// <summary>
        /// A null value returns before any key is built, so this method cannot clear an existing
        /// entry.
        /// </summary>
        public void AddObjectOrUpdate<T>(Expression<Func<T>> property, Object value)
        {

            if (value == null) return;
            var str = getAllName(property);
            string jsonValue = JsonUtil.SerializeObject(value);

            AddOrUpdateValue(str, jsonValue);
        }

        /// <summary>
        /// Example: on _instant with () =&gt; Foo.Bar, GetType() gives "Frame.Base_GlobalSet" and
        /// the member name is "Bar", so the key is "Frame.Base_GlobalSet_Bar". Only the member name
        /// is used, so same-named members on different types share one key.
        /// </summary>
        private string getAllName<T>(Expression<Func<T>> property)
        {
            MemberInfo memberInfo = GetMemberInfo(property);
            string methodName = memberInfo.Name;  
            // GetType() returns the runtime type, so a derived class gets its own key prefix.
            var baseTypeStr = this.GetType().ToString();
            return baseTypeStr + "_" + methodName;
        }
        


        #region  第2阶段

        /// <summary>
        /// Key-based overloads. Each passes its value unchanged to AddOrUpdateValueInternal and
        /// returns the save Task.
        /// </summary>
        public Task AddOrUpdateValue(string key, int value)
        {
            return AddOrUpdateValueInternal(key, value);
        }
        public Task AddOrUpdateValue(string key, bool value)
        {
            return AddOrUpdateValueInternal(key, value);
        }
        public Task AddOrUpdateValue(string key, string value)
        {
            return AddOrUpdateValueInternal(key, value);
        }




        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }
        public int GetValueOrDefault(string key, int defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }
        public string GetValueOrDefault(string key, string defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }



        /// <summary>
        /// T is object here, so whatever is stored comes back without any type check.
        /// </summary>
        public object GetObjectValueOrDefault(string key, object defaultValue)
        {
            return GetValueOrDefaultInternal(key, defaultValue);
        }

        //数组和字典只能转化为String存储

        public Task AddObjectOrUpdateValue(string key, object value)
        {
            // Stores the object as given, unlike AddObjectOrUpdate, which serializes it to JSON
            // first.
            return AddOrUpdateValueInternal(key, value);
        }

        /// <summary>
        /// The returned Task completes only after SavePropertiesAsync finishes or its failure has
        /// been logged.
        /// </summary>
        async Task AddOrUpdateValueInternal<T>(string key, T value)
        {
            if (value == null)
            {
                await Remove(key);
            }

            // The in-memory dictionary changes at once, so later reads see the value even if the
            // save below fails.
            Application.Current.Properties[key] = value;
            try
            {
                // Writes the whole Properties dictionary to the platform store. An exception is
                // caught and logged, so callers never see it.
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to save: " + key + " Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Absent keys and stored nulls both give defaultValue. The (T) cast unboxes, so the stored
        /// object must be exactly a T: an int read back as bool throws InvalidCastException.
        /// </summary>
        T GetValueOrDefaultInternal<T>(string key, T defaultValue = default(T))
        {
            object value = null;
            if (Application.Current.Properties.ContainsKey(key))
            {
                value = Application.Current.Properties[key];
            }

            return (value == null) ? defaultValue : (T)value;

        }


        /// <summary>
        /// If the key is absent, the indexer throws KeyNotFoundException, which the catch logs.
        /// Saving happens only when a non-null entry was actually removed.
        /// </summary>
        async Task Remove(string key)
        {
            try
            {
                var value = Application.Current.Properties[key];
                if (value != null)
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


        //这是通过lamda表达式获取属性名称
        private MemberInfo GetMemberInfo(Expression expression)
        {
            // The cast throws InvalidCastException when the lambda body is neither a member access
            // nor a unary expression wrapping one, for example () => GetX().
            var lambdaExpression = (LambdaExpression)expression;

            MemberExpression memberExpression;
            // A conversion such as boxing wraps the member access in a UnaryExpression, whose
            // Operand holds the member.
            if (lambdaExpression.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambdaExpression.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambdaExpression.Body;
            }

            return memberExpression.Member;
        }
    }
}
