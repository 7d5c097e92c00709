/*
 * Resolves serialized type names by passing only the type name to Type.GetType with throwOnError
 * set. The incoming assembly name plays no part, and an unknown name throws.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ru.evrevex.spades
{
    public class TypeNameSerializationBinder : SerializationBinder
    {
        public TypeNameSerializationBinder(string typeFormat)
        {
            TypeFormat = typeFormat;
        }

        public string TypeFormat { get; private set; }

        public override Type BindToType(string assemblyName, string typeName)
        {
            return Type.GetType(typeName, true);
        }

    }
}
