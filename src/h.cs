/*
 * Serves numeric constants and serialized arrays from encoded binary data. The first call to d, e,
 * f or g builds ConstantTable.Instance once: it opens the manifest resource whose name comes from
 * i, passes the stream through p.ax, and reads four typed sections in a fixed order. eu reads a
 * single array from a caller-supplied byte buffer instead.
 */
using System;
using System.IO;
using System.Reflection;

internal class h
{
    private sealed class ConstantTable
    {
        internal int[] Ints;

        internal long[] Longs;

        internal float[] Floats;

        internal double[] Doubles;

        private static readonly ResourceNameProvider resourceName;

        public static readonly ConstantTable Instance;

        /// <summary>
        /// resourceName must be assigned before Instance, because the private constructor calls it
        /// immediately.
        /// </summary>
        static ConstantTable()
        {
            resourceName = new ResourceNameProvider(i);
            Instance = new ConstantTable();
        }

        private ConstantTable()
        {
            Stream stream = p.ax(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName()));
            Load(stream);
        }

        /// <summary>
        /// Sections are read in order (ints, longs, floats, doubles), each as a masked count
        /// followed by its values. A count of zero or less leaves that array null, so the matching
        /// accessor then throws NullReferenceException.
        /// </summary>
        private void Load(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            int count = reader.ReadInt32() ^ 104579799;
            if (count > 0)
            {
                Ints = new int[count];
                // Elements are stored from the last index down to zero, so the first value in the
                // stream lands at index count-1.
                while (--count >= 0)
                {
                    Ints[count] = reader.ReadInt32() ^ 1206719996;
                }
            }

            count = reader.ReadInt32() ^ 1955312878;
            if (count > 0)
            {
                Longs = new long[count];
                while (--count >= 0)
                {
                    // The mask is a positive int widened to long, so only the low 32 bits of each
                    // stored value are flipped.
                    Longs[count] = reader.ReadInt64() ^ 1470243218;
                }
            }

            count = reader.ReadInt32() ^ 195458687;
            if (count > 0)
            {
                Floats = new float[count];
                while (--count >= 0)
                {
                    Floats[count] = reader.ReadSingle();
                }
            }

            count = reader.ReadInt32() ^ 1584384257;
            if (count > 0)
            {
                Doubles = new double[count];
                while (--count >= 0)
                {
                    Doubles[count] = reader.ReadDouble();
                }
            }
        }

        /// <summary>
        /// Layout: masked length, a type name string, then a kind byte selecting the element
        /// reader. The type name is read even for kinds 1 and 2, where it is ignored.
        /// </summary>
        internal static Array ReadArray(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            int length = reader.ReadInt32() ^ 99398923;
            string typeName = reader.ReadString();
            byte kind = reader.ReadByte();

            if (kind == 1)
            {
                byte[] bytes = new byte[length];
                reader.Read(bytes, 0, length);
                return bytes;
            }

            if (kind == 2)
            {
                // Characters are decoded with BinaryReader's default UTF-8 encoding.
                return reader.ReadChars(length);
            }

            // GetType with throwOnError true throws if the name cannot be resolved.
            Array array = Array.CreateInstance(Type.GetType(typeName, true), length);
            FillArray(kind, array, length, reader);
            return array;
        }

        /// <summary>
        /// An unknown kind throws on the first element. With count 0 nothing is read and the empty
        /// array is returned unchanged.
        /// </summary>
        private static void FillArray(byte kind, Array array, int count, BinaryReader reader)
        {
            for (int index = 0; index < count; index++)
            {
                object value;
                switch (kind)
                {
                    case 3:
                        value = reader.ReadBoolean();
                        break;
                    case 4:
                        value = reader.ReadDouble();
                        break;
                    case 5:
                        value = reader.ReadInt16();
                        break;
                    case 6:
                        value = reader.ReadInt32();
                        break;
                    case 7:
                        value = reader.ReadInt64();
                        break;
                    case 8:
                        value = reader.ReadSByte();
                        break;
                    case 9:
                        value = reader.ReadSingle();
                        break;
                    case 10:
                        value = reader.ReadUInt16();
                        break;
                    case 11:
                        value = reader.ReadUInt32();
                        break;
                    case 12:
                        value = reader.ReadUInt64();
                        break;
                    case 13:
                        value = reader.ReadDecimal();
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                // SetValue throws if the boxed value cannot be stored in the array's element type.
                array.SetValue(value, index);
            }
        }
    }

    /// <summary>
    /// Lets the static constructor obtain the resource name by calling i through a delegate.
    /// </summary>
    private delegate string ResourceNameProvider();

    public static int d(int a)
    {
        return ConstantTable.Instance.Ints[a];
    }

    public static long e(int a)
    {
        return ConstantTable.Instance.Longs[a];
    }

    public static float f(int a)
    {
        return ConstantTable.Instance.Floats[a];
    }

    public static double g(int a)
    {
        return ConstantTable.Instance.Doubles[a];
    }

    public static Array eu(byte[] a)
    {
        using Stream stream = p.ax(new MemoryStream(a));
        return ConstantTable.ReadArray(stream);
    }

    /// <summary>
    /// Builds the resource name by XORing each character of the literal with 0x87, from the last
    /// character to the first.
    /// </summary>
    public static string i()
    {
        char[] array = "ÞìÏê".ToCharArray();
        int num = array.Length;
        while (--num >= 0)
        {
            array[num] = (char)(array[num] ^ 0x87);
        }
        return new string(array);
    }
}
