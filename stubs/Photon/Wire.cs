// Stand-in for the Photon protocol's values and their wire form, shared by the client (PhotonPeer) and the
// room relay that the game's server stand-in hosts (stubs/GameServer/PhotonRelay.cs, which links this file):
// the Hashtable, EventData and OperationResponse, and a plain binary form of the values that may travel
// (null, bool, byte, short, int, long, float, double, string, Hashtable, parameter tables, one-rank arrays and
// the registered value types), sent as length-prefixed frames over a local socket. A registered value type
// crosses the relay as opaque bytes under its registration number.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ExitGames.Client.Photon
{
	/// <summary>A table of keys and values as Photon sends it; reading a missing key gives null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object value; return TryGetValue(key, out value) ? value : null; }
			set { base[key] = value; }
		}

		public override string ToString()
		{
			var sb = new StringBuilder("{");
			foreach (var pair in this)
			{
				sb.Append(sb.Length > 1 ? ", " : "").Append(pair.Key).Append('=').Append(pair.Value);
			}
			return sb.Append('}').ToString();
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object value; return Parameters.TryGetValue(parameterCode, out value) ? value : null; }
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object value; return Parameters.TryGetValue(parameterCode, out value) ? value : null; }
		}

		public string ToStringFull()
		{
			var sb = new StringBuilder();
			foreach (var pair in Parameters)
			{
				sb.Append(sb.Length > 0 ? ", " : "").Append(pair.Key).Append('=').Append(pair.Value);
			}
			return string.Format("OperationResponse {0}: ReturnCode: {1} ({2}). Parameters: {{{3}}}", OperationCode, ReturnCode, DebugMessage, sb);
		}
	}

	/// <summary>A registered value type (or an array of one) as the relay holds it: its number and bytes.</summary>
	internal class CustomValue
	{
		public byte Code;
		public bool IsArray;
		public byte[] Data;
	}

	internal static class Wire
	{
		// Frame kinds: the client sends operations and asks the time; the relay answers, raises events and tells its time.
		public const byte Operation = 1, TimeRequest = 2, Response = 3, Event = 4, Time = 5;

		/// <summary>The value types registered to travel, numbered from 1 in registration order.</summary>
		public static readonly List<Type> CustomTypes = new List<Type>();

		const byte Null = 0, Bool = 1, Byte = 2, Short = 3, Int = 4, Long = 5, Float = 6, Double = 7, String = 8,
			Table = 9, Parameters = 10, Array = 11, Objects = 12, Custom = 13, CustomArray = 14;

		static readonly Type[] primitives = { null, typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string), typeof(Hashtable), typeof(Dictionary<byte, object>) };

		/// <summary>A frame: its kind, a byte, then the writer's content, behind its length.</summary>
		public static byte[] Frame(byte kind, Action<BinaryWriter> content)
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			writer.Write(0);
			writer.Write(kind);
			content(writer);
			writer.Seek(0, SeekOrigin.Begin);
			writer.Write((int)stream.Length - 4);
			return stream.ToArray();
		}

		/// <summary>The next frame's content, its kind first; null at the end of the stream.</summary>
		public static BinaryReader ReadFrame(Stream stream)
		{
			byte[] length = ReadExactly(stream, 4);
			byte[] body = length == null ? null : ReadExactly(stream, BitConverter.ToInt32(length, 0));
			return body == null ? null : new BinaryReader(new MemoryStream(body));
		}

		static byte[] ReadExactly(Stream stream, int count)
		{
			var buffer = new byte[count];
			for (int read = 0; read < count;)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return null;
				}
				read += n;
			}
			return buffer;
		}

		public static void Write(BinaryWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write(Null);
				return;
			}
			var custom = value as CustomValue;
			if (custom != null)
			{
				writer.Write(custom.IsArray ? CustomArray : Custom);
				writer.Write(custom.Code);
				writer.Write(custom.Data.Length);
				writer.Write(custom.Data);
				return;
			}
			Type type = value.GetType();
			int index = CustomTypes.IndexOf(type);
			if (index >= 0)
			{
				Write(writer, new CustomValue { Code = (byte)(index + 1), Data = Bytes(w => WriteFields(w, value)) });
				return;
			}
			var array = value as System.Array;
			if (array != null && array.Rank == 1)
			{
				Type element = type.GetElementType();
				index = CustomTypes.IndexOf(element);
				if (index >= 0)
				{
					Write(writer, new CustomValue { Code = (byte)(index + 1), IsArray = true, Data = Bytes(w => { w.Write(array.Length); foreach (object each in array) WriteFields(w, each); }) });
					return;
				}
				byte elementTag = (byte)System.Array.IndexOf(primitives, element);
				writer.Write(elementTag > Null && elementTag < 255 ? Array : Objects);
				if (elementTag > Null && elementTag < 255)
				{
					writer.Write(elementTag);
				}
				else if (element != typeof(object))
				{
					throw new ArgumentException("Photon can't serialize " + element);
				}
				writer.Write(array.Length);
				foreach (object each in array)
				{
					if (elementTag > Null && elementTag < 255) WriteBody(writer, elementTag, each);
					else Write(writer, each);
				}
				return;
			}
			byte tag = (byte)System.Array.IndexOf(primitives, type);
			if (tag == 255 || tag == Null)
			{
				throw new ArgumentException("Photon can't serialize " + type);
			}
			writer.Write(tag);
			WriteBody(writer, tag, value);
		}

		static void WriteBody(BinaryWriter writer, byte tag, object value)
		{
			switch (tag)
			{
				case Bool: writer.Write((bool)value); break;
				case Byte: writer.Write((byte)value); break;
				case Short: writer.Write((short)value); break;
				case Int: writer.Write((int)value); break;
				case Long: writer.Write((long)value); break;
				case Float: writer.Write((float)value); break;
				case Double: writer.Write((double)value); break;
				case String: writer.Write(value != null); if (value != null) writer.Write((string)value); break;
				default:
					var pairs = tag == Table ? ((Hashtable)value).ToList() : ((Dictionary<byte, object>)value).Select(p => new KeyValuePair<object, object>(p.Key, p.Value)).ToList();
					writer.Write(value != null ? pairs.Count : -1);
					foreach (var pair in pairs)
					{
						Write(writer, pair.Key);
						Write(writer, pair.Value);
					}
					break;
			}
		}

		public static object Read(BinaryReader reader)
		{
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case Null:
					return null;
				case Custom:
				case CustomArray:
					var custom = new CustomValue { Code = reader.ReadByte(), IsArray = tag == CustomArray };
					custom.Data = reader.ReadBytes(reader.ReadInt32());
					return custom.Code <= CustomTypes.Count ? FromCustom(custom) : custom;
				case Array:
				case Objects:
					byte elementTag = tag == Array ? reader.ReadByte() : Null;
					var array = System.Array.CreateInstance(tag == Array ? primitives[elementTag] : typeof(object), reader.ReadInt32());
					for (int i = 0; i < array.Length; i++)
					{
						array.SetValue(tag == Array ? ReadBody(reader, elementTag) : Read(reader), i);
					}
					return array;
				default:
					return ReadBody(reader, tag);
			}
		}

		static object ReadBody(BinaryReader reader, byte tag)
		{
			switch (tag)
			{
				case Bool: return reader.ReadBoolean();
				case Byte: return reader.ReadByte();
				case Short: return reader.ReadInt16();
				case Int: return reader.ReadInt32();
				case Long: return reader.ReadInt64();
				case Float: return reader.ReadSingle();
				case Double: return reader.ReadDouble();
				case String: return reader.ReadBoolean() ? reader.ReadString() : null;
				case Table:
				case Parameters:
					int count = reader.ReadInt32();
					if (count < 0)
					{
						return null;
					}
					var table = new Hashtable();
					var parameters = new Dictionary<byte, object>();
					for (int i = 0; i < count; i++)
					{
						object key = Read(reader);
						object value = Read(reader);
						if (tag == Table) table[key] = value;
						else parameters[(byte)key] = value;
					}
					return tag == Table ? (object)table : parameters;
				default:
					throw new InvalidDataException("Unknown value type " + tag);
			}
		}

		static object FromCustom(CustomValue custom)
		{
			Type type = CustomTypes[custom.Code - 1];
			var reader = new BinaryReader(new MemoryStream(custom.Data));
			if (!custom.IsArray)
			{
				return ReadFields(reader, type);
			}
			var array = System.Array.CreateInstance(type, reader.ReadInt32());
			for (int i = 0; i < array.Length; i++)
			{
				array.SetValue(ReadFields(reader, type), i);
			}
			return array;
		}

		static byte[] Bytes(Action<BinaryWriter> content)
		{
			var stream = new MemoryStream();
			content(new BinaryWriter(stream));
			return stream.ToArray();
		}

		/// <summary>A registered value type's instance fields in the order they are declared.</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(f => f.MetadataToken);
		}

		static void WriteFields(BinaryWriter writer, object value)
		{
			foreach (FieldInfo field in Fields(value.GetType()))
			{
				Write(writer, field.GetValue(value));
			}
		}

		static object ReadFields(BinaryReader reader, Type type)
		{
			object value = Activator.CreateInstance(type);
			foreach (FieldInfo field in Fields(type))
			{
				field.SetValue(value, Read(reader));
			}
			return value;
		}
	}
}
