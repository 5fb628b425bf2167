/*
 * Provides static helpers that map DataTable rows onto objects by property name, and that turn
 * objects into bytes and back with BinaryFormatter. Serialization errors are rethrown as new
 * exceptions that carry only the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    using System.Runtime.Serialization.Formatters.Binary;

    using System.IO;

    using System.Data;
    using System.Reflection;
    public class HelperFunction
    {
        ///// <summary>  
        ///// DataTable转List  
        ///// </summary> 
        public static List<T> FillModel<T>(DataTable dt)
        {
            // A null or empty table gives null rather than an empty list, so callers must check
            // for null.
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            List<T> modelList = new List<T>();

            foreach (DataRow dr in dt.Rows)
            {
                // Each row gets a fresh instance, so T needs a public parameterless constructor.
                T model = (T)Activator.CreateInstance(typeof(T));
                for (int i = 0; i < dr.Table.Columns.Count; i++)
                {
                    // Columns are matched to public properties by exact, case-sensitive name, and
                    // columns without a matching property are skipped.
                    PropertyInfo propertyInfo = model.GetType().GetProperty(dr.Table.Columns[i].ColumnName);
                    try
                    {
                        // A DBNull cell leaves the property at its default. A value the property
                        // cannot take makes SetValue throw, the exception is ignored, and that
                        // property also stays at its default.
                        if (propertyInfo != null && dr[i] != DBNull.Value)
                            propertyInfo.SetValue(model, dr[i], null);
                    }
                    catch (Exception)
                    {

                    }
                }
                modelList.Add(model);
            }
            return modelList;
        }


        /// <summary>
        /// 将对象转换为byte数组
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>byte数组</returns>
        public static byte[] Serialize(object obj)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    //创建序列化的实例

                    //包含在System.Runtime.Serialization.Formatters.Binary;命名空间中

                    BinaryFormatter binFormat = new BinaryFormatter();

                    binFormat.Serialize(stream, obj);

                    stream.Close();//当完成序列化后，应该关闭流

                    // ToArray still returns the written bytes after the stream is closed.
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("序列化失败,原因:" + ex.Message);
            }
        }


        /// <summary>
        /// 将byte数组转换成对象
        /// </summary>
        /// <param name="buffer">byte数组</param>
        /// <returns>对象</returns>
        public static object Desrialize(byte[] buffer)
        {
            object obj = new object();
            try
            {
                using (MemoryStream stream = new MemoryStream(buffer))
                {
                    //创建反序列化实例

                    BinaryFormatter binFormat = new BinaryFormatter();

                    // The placeholder object is replaced here; on failure the method throws
                    // instead of returning it.
                    obj = (binFormat.Deserialize(stream));

                    stream.Close();//关闭流
                }
            }
            catch (Exception ex)
            {
                throw new Exception("反序列化失败,原因:" + ex.Message);
            }
            return obj;
        }


    }
}
