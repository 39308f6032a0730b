/*
 * Holds static helpers. FillModel copies DataTable rows into new objects by matching column names
 * to public property names. Serialize and Desrialize turn an object into a BinaryFormatter byte
 * array and back, so they work as a pair: Desrialize reads what BinaryFormatter wrote.
 */
using J_SQLHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Business
{
    public class HelperFunction
    {
        //将datatable转换为Model集合
        public static System.Collections.Generic.List<T> FillModel<T>(DataTable dt)
        {
            //如果没取到数据，返回空
            if (dt == null || dt.Rows.Count == 0)
            {
                // An empty table gives null, not an empty list, so callers must check for null.
                return null;
            }

            List<T> modelList = new List<T>();

            //遍历DataRow对象集合
            foreach (DataRow dr in dt.Rows)
            {
                //实例化实体类
                T model = (T)Activator.CreateInstance(typeof(T));

                //遍历DataTable中所有的数据列
                for (int i = 0; i < dr.Table.Columns.Count; i++)
                {
                    //获取与列同名的属性
                    var ff = model.GetType().GetProperty(dr.Table.Columns[i].ColumnName);

                    // 取出对象的属性名,取出DataTable列的名(ColumnName),并赋值给增加好的实体模型对象的同名成员变量
                    //对错误异常进行忽略
                    try
                    {
                        // A DBNull value leaves the property at its default. A value of the wrong
                        // type makes SetValue throw; that exception is swallowed, so the property
                        // stays unset and the row is still added.
                        if (ff != null && dr[i] != DBNull.Value)
                        {
                            ff.SetValue(model, dr[i], null);
                        }
                    }
                    catch (Exception err)
                    {
                    }
                }

                //实体模型绑定完毕后加入泛型集合当中
                modelList.Add(model);
            }

            //遍历结束之后返回这个泛型集合
            return modelList;
        }

        #region 按C#的定义进行序列化和反序列化

        //位二进制流
        public static byte[] Serialize(object obj)
        {
            try
            {
                BinaryFormatter bnf = new BinaryFormatter();
                MemoryStream fs = new MemoryStream();
                bnf.Serialize(fs, obj);
                return fs.ToArray();
            }
            catch (Exception err)
            {
                // Only the message is kept; the original exception is not attached as the inner
                // exception.
                throw new Exception("序列化失败,原因:" + err.Message);
            }

        }

        //位二进制流转为object
        public static object Desrialize(byte[] buffer)
        {
            object _tmpObj = new object();
            try
            {
                MemoryStream fs = new MemoryStream(buffer);
                // The starting object is only a placeholder: on success it is replaced, and on
                // failure the method throws.
                _tmpObj = new BinaryFormatter().Deserialize(fs);
                fs.Close();
            }
            catch (Exception err)
            {
                throw new Exception("反序列化失败,原因:" + err.Message);
            }
            return _tmpObj;
        }

        #endregion
    }



}
