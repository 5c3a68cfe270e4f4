using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// Turns the rows of a DataTable into objects of T, filling each writable property from the column of the same name.
    /// </summary>
    public class ConvertHelper<T> where T : new()
    {
        public List<T> ConvertToList(DataTable dt)
        {
            List<T> list = new List<T>();
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (DataRow row in dt.Rows)
            {
                T t = new T();
                foreach (PropertyInfo pi in properties)
                {
                    if (!pi.CanWrite || !dt.Columns.Contains(pi.Name) || row[pi.Name] == DBNull.Value)
                        continue;
                    Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                    pi.SetValue(t, type.IsEnum ? Enum.ToObject(type, row[pi.Name]) : Convert.ChangeType(row[pi.Name], type), null);
                }
                list.Add(t);
            }
            return list;
        }
    }
}
