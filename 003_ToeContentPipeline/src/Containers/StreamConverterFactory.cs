/*
 * Answers two questions about stream value types. The first is the layout of each supported type:
 * the value type, its component type and how many components one value holds. The second is how to
 * read a list of one type as another. Both tables are static and are only read after
 * initialization, so Default and any other instance behave the same.
 */
using System;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Knows the layout of the stream value types and converts Vector3 positions to Vector4 with
    /// W = 1 and back.
    /// </summary>
    public class StreamConverterFactory : IStreamConverterFactory
    {
        public static readonly StreamConverterFactory Default = new StreamConverterFactory();

        private static readonly Dictionary<Type, StreamMetaInfo> MetaInfos = new Dictionary<Type, StreamMetaInfo>
        {
            { typeof(float), new StreamMetaInfo(typeof(float), typeof(float), 1) },
            { typeof(Vector2), new StreamMetaInfo(typeof(Vector2), typeof(float), 2) },
            { typeof(Vector3), new StreamMetaInfo(typeof(Vector3), typeof(float), 3) },
            { typeof(Vector4), new StreamMetaInfo(typeof(Vector4), typeof(float), 4) },
            { typeof(int), new StreamMetaInfo(typeof(int), typeof(int), 1) },
            { typeof(byte), new StreamMetaInfo(typeof(byte), typeof(byte), 1) },
        };

        private static readonly Dictionary<Tuple<Type, Type>, Delegate> Conversions = new Dictionary<Tuple<Type, Type>, Delegate>
        {
            { Tuple.Create(typeof(Vector3), typeof(Vector4)), new Func<Vector3, Vector4>(a => new Vector4(a.X, a.Y, a.Z, 1)) },
            { Tuple.Create(typeof(Vector4), typeof(Vector3)), new Func<Vector4, Vector3>(a => new Vector3(a.X, a.Y, a.Z)) },
        };

        public IStreamMetaInfo GetMetaInfo(Type type)
        {
            StreamMetaInfo metaInfo;
            if (MetaInfos.TryGetValue(type, out metaInfo))
            {
                return metaInfo;
            }

            throw new NotSupportedException("No stream layout for " + type);
        }

        public StreamConverter<TRes> ResolveConverter<T, TRes>(IList<T> arrayMeshStream)
        {
            if (typeof(T) == typeof(TRes))
            {
                // The cast through object is needed because the compiler can't prove that Func<T,
                // T> is Func<T, TRes>. When T equals TRes at run time the delegate types are the
                // same, so the cast succeeds.
                return new StreamConverter<T, TRes>(arrayMeshStream, (Func<T, TRes>)(object)new Func<T, T>(a => a));
            }

            Delegate convert;
            // Lookup is by the exact (source, result) pair. Reading Vector3 (1, 2, 3) as Vector4
            // gives (1, 2, 3, 1), and reading Vector4 (1, 2, 3, 5) as Vector3 gives (1, 2, 3),
            // dropping W.
            if (Conversions.TryGetValue(Tuple.Create(typeof(T), typeof(TRes)), out convert))
            {
                return new StreamConverter<T, TRes>(arrayMeshStream, (Func<T, TRes>)convert);
            }

            throw new NotSupportedException("Can't read " + typeof(T) + " as " + typeof(TRes));
        }

        private class StreamMetaInfo : IStreamMetaInfo
        {
            public StreamMetaInfo(Type valueType, Type baseType, int componentsPerSet)
            {
                ValueType = valueType;
                BaseType = baseType;
                ComponentsPerSet = componentsPerSet;
            }

            public Type BaseType { get; }

            public int ComponentsPerSet { get; }

            public int NumberOfSets => 1;

            public Type ValueType { get; }
        }
    }
}
