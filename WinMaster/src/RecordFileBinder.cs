using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WinMaster
{
    /// <summary>
    /// Binds the types of a starter group (*.sgr) or parameter (*.ptr) file that the user loads:
    /// only WinMaster's and WMDatabase's records, and the framework types they hold, are built.
    /// Any other type stops the read with a SerializationException, before it is created.
    /// </summary>
    public class RecordFileBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);

            if (type == null || !IsRecordType(type))
            {
                throw new SerializationException("The file holds a type that is not allowed: " + typeName);
            }

            return type;
        }

        private static bool IsRecordType(Type type)
        {
            if (type.IsArray)
            {
                return IsRecordType(type.GetElementType());
            }

            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Array.TrueForAll(type.GetGenericArguments(), IsRecordType);
            }

            return type.Assembly == typeof(RecordFileBinder).Assembly || type.Assembly == typeof(WMDatabase.ParameterSet).Assembly
                || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(ArrayList)
                || type.Namespace == "System.Globalization" || type == typeof(System.Drawing.Color);
        }
    }
}
