/// <summary>
/// Serializes primitives, Unity vectors and quaternions, arrays and strings into a growable byte
/// array, and reads them back in the same order. One cursor (_lastPos) serves both directions. A
/// stream is either in WRITE or READ mode: writers check write mode and grow the buffer as needed,
/// while readers check read mode and advance the cursor by each value's width. Fixed-size values
/// are laid out in the machine's byte order through Buffer.BlockCopy and decoded with BitConverter,
/// and arrays and strings are preceded by a byte-count prefix of one or four bytes. Nothing in the
/// data records types, so callers must read with the same types and order used to write.
/// </summary>
public class ByteStream
{
	private const string GENERIC_EXCEPTION_MESSAGE = "Are you stupid?";
	/// <summary>
	/// Thrown by CheckArraySize when a decoded array byte count is negative or runs past the end of
	/// the buffer.
	/// </summary>
	private const string BIT_MODE_EXCEPTION_MESSAGE = "Data mismatch (check bit mode)";
	/// <summary>
	/// Decides whether Write or Read calls are allowed; after construction only ChangeMode switches
	/// it.
	/// </summary>
	public enum Mode { WRITE, READ }

	/// <summary>
	/// Byte widths each value occupies in the buffer. Array prefixes store byte counts, so readers
	/// divide by these widths to get element counts.
	/// </summary>
	private const int BYTE_SIZE = 1*1;
	private const int CHAR_SIZE = 2*1;	
	private const int SHORT_SIZE = 2*1;
	private const int INT_SIZE = 4*1;
	private const int LONG_SIZE = 8*1;
	private const int FLOAT_SIZE = 4;
	private const int DOUBLE_SIZE = 8;
	private const int VECTOR2_SIZE = 2*4; // 2 floats
	private const int VECTOR3_SIZE = 4*3; // 3 floats
	private const int QUATERNION_SIZE = 4*4; // 4 floats

	/// <summary>
	/// A bool is stored as one byte, and the reader treats any nonzero byte as true.
	/// </summary>
	private const byte FALSE = 0;
	private const byte TRUE = 1;

	/// <summary>
	/// Starts an empty writable stream with 32 bytes of capacity, which ValidateWriteMode grows on
	/// demand.
	/// </summary>
	public ByteStream() : this( new byte[32])
	{
		CurrentMode = Mode.WRITE;
	}

	/// <summary>
	/// Wraps the given array for reading from offset 0. The array is held by reference, not copied,
	/// so outside changes show through, and writes after a switch to WRITE land in it until a
	/// resize replaces it.
	/// </summary>
	public ByteStream(byte[] stream)
	{
		_buffer = stream;
		_lastPos = 0;
		CurrentMode = Mode.READ;
	}

 	// contain the internal stream buffer
	private byte[] _buffer;
	// contain the last position in the buffer.
	private int _lastPos = 0;

	/// <summary>
	/// Scratch fields that the Vector2, Vector3 and Quaternion readers fill one float at a time
	/// before copying them into the target struct.
	/// </summary>
	private float __x, __y, __z, __w;

	/// <summary>
	/// Static staging arrays shared by all instances. Each writer stores its value here and
	/// BlockCopies it into _buffer within the same call, because Buffer.BlockCopy needs a primitive
	/// array as its source.
	/// </summary>
	private static char[] _tChar = new char[1];
	private static short[] _tShort = new short[1];
	private static ushort[] _tUShort = new ushort[1];
	private static int[] _tInt = new int[1];
	private static uint[] _tUInt = new uint[1];
	private static long[] _tLong = new long[1];
	private static ulong[] _tULong = new ulong[1];
	private static float[] _tFloat = new float[1];
	private static double[] _tDouble = new double[1];
	private static float[] _tVector2 = new float[2];
	private static float[] _tVector3 = new float[3];
	private static float[] _tQuaternion = new float[4];

    public bool EnableAssertMode { get; set; }

    public Mode CurrentMode { get; private set; }

    // please avoid short hand
    public bool CanRead { get { return CurrentMode == Mode.READ; } }

    // please avoid short hand
    public bool CanWrite { get { return CurrentMode == Mode.WRITE; } }

    /// <summary>
    /// Moves the cursor back to the start without clearing any bytes, so Length drops to 0 and
    /// later writes overwrite the old data.
    /// </summary>
    public void Reset()
    {
		_lastPos = 0;
    }

	/// <summary>
	/// Counts the bytes written or read so far, not the capacity of the buffer.
	/// </summary>
	public int Length { get { return _lastPos; } }

    /// <summary>
    /// Confirms the current mode first (ValidateWriteMode(0) may also grow the buffer), then
    /// rewinds before switching, so data written before a switch to READ is read from offset 0.
    /// Length also returns to 0, so note it or call Flush before switching if the written size
    /// matters.
    /// </summary>
    public void ChangeMode(Mode newMode)
    {
		if (CurrentMode == Mode.WRITE)
		{
			ValidateWriteMode(0);
		}
		else
		{
			ValidateReadMode();
		}

		// just reset the position
		Reset();
		CurrentMode = newMode;
    }

	/// <summary>
	/// Every single-value writer follows this pattern: ValidateWriteMode reserves room for the
	/// value's width, the bytes are placed at _lastPos, and the cursor advances by that width.
	/// </summary>
	public void Write(ref bool o)
	{
		ValidateWriteMode(BYTE_SIZE);

		_buffer[_lastPos++] = o?TRUE:FALSE;
	}
	/// <summary>
	/// By-value overloads copy the argument and forward it to the ref version.
	/// </summary>
	public void Write(bool o) { Write(ref o); }

	/// <summary>
	/// Readers do no bounds check of their own; reading past the array's end fails with the array's
	/// or BitConverter's own exception.
	/// </summary>
	public void Read(ref bool o)
	{
		ValidateReadMode();

		o = (_buffer [_lastPos++] > 0 ? true : false);
	}

	/// <summary>
	/// The argument only selects this overload. Its value is overwritten and the decoded value is
	/// returned, e.g. stream.Read(false) yields the next bool.
	/// </summary>
	public bool Read(bool o) { Read(ref o); return o; }
	/// <summary>
	/// Expected-value overloads read first, then pass the result, the expected value and the
	/// callback to AssertValue.
	/// </summary>
	public void Read(ref bool o, bool expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
        AssertValue(o, expectedValue, onAssertFail);
	}
	public bool Read(bool o, bool expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref byte o)
	{
		ValidateWriteMode(BYTE_SIZE);

		_buffer[_lastPos++] = o;
	}
	public void Write(byte o) { Write(ref o); }

	public void Read(ref byte o)
	{
		ValidateReadMode();

		o = _buffer [_lastPos++];
	}

	public byte Read(byte o) { Read(ref o); return o; }
	public void Read(ref byte o, byte expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public byte Read(byte o, byte expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// Shifts by 128 so the full signed range fits a byte: -128 is stored as 0, -1 as 127 and 127
	/// as 255.
	/// </summary>
	public void Write(ref sbyte o)
	{
		ValidateWriteMode(BYTE_SIZE);

		_buffer[_lastPos++] = System.Convert.ToByte(o + 128);
	}
	public void Write(sbyte o) { Write(ref o); }

	public void Read(ref sbyte o)
	{
		ValidateReadMode();

		// Undoes the +128 shift, e.g. a stored 200 reads back as 72.
		o = System.Convert.ToSByte(_buffer[_lastPos++] - 128);
	}

	public sbyte Read(sbyte o) { Read(ref o); return o; }
	public void Read(ref sbyte o, sbyte expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public sbyte Read(sbyte o, sbyte expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// A char takes two bytes, its UTF-16 code unit in the machine's byte order.
	/// </summary>
	public void Write(ref char o)
	{
		ValidateWriteMode(CHAR_SIZE);
		
		_tChar[0] = o;
		System.Buffer.BlockCopy(_tChar, 0, _buffer, _lastPos, CHAR_SIZE);
		_lastPos += CHAR_SIZE;
	}
	public void Write(char o) { Write(ref o); }

	public void Read(ref char o)
	{
		ValidateReadMode();

		o = System.BitConverter.ToChar(_buffer, _lastPos);
		_lastPos += CHAR_SIZE;
	}

	public char Read(char o) { Read(ref o); return o; }
	public void Read(ref char o, char expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public char Read(char o, char expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref short o)
	{
		ValidateWriteMode(SHORT_SIZE);
		
		_tShort[0] = o;
		System.Buffer.BlockCopy(_tShort, 0, _buffer, _lastPos, SHORT_SIZE);
		_lastPos += SHORT_SIZE;
	}
	public void Write(short o) { Write(ref o); }

	public void Read(ref short o)
	{
		ValidateReadMode();
		
		o = System.BitConverter.ToInt16(_buffer, _lastPos);
		_lastPos += SHORT_SIZE;
	}

	public short Read(short o) { Read(ref o); return o; }
	public void Read(ref short o, short expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public short Read(short o, short expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref ushort o)
	{
		ValidateWriteMode(SHORT_SIZE);
		
		_tUShort[0] = o;
		System.Buffer.BlockCopy(_tUShort, 0, _buffer, _lastPos, SHORT_SIZE);
		_lastPos += SHORT_SIZE;
	}
	public void Write(ushort o) { Write(ref o); }

	/// <summary>
	/// Checks CanRead directly instead of calling ValidateReadMode, with the same effect and the
	/// same exception.
	/// </summary>
	public void Read(ref ushort o)
	{
		if (!CanRead) throw new System.Exception (GENERIC_EXCEPTION_MESSAGE);
		
		o = System.BitConverter.ToUInt16(_buffer, _lastPos);
		_lastPos += SHORT_SIZE;
	}

	public ushort Read(ushort o) { Read(ref o); return o; }
	public void Read(ref ushort o, ushort expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public ushort Read(ushort o, ushort expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref int o)
	{
		ValidateWriteMode(INT_SIZE);

		_tInt[0] = o;
		System.Buffer.BlockCopy(_tInt, 0, _buffer, _lastPos, INT_SIZE);
		_lastPos += INT_SIZE;
	}
	public void Write(int o) { Write(ref o); }

	public void Read(ref int o)
	{
		ValidateReadMode();

		o = System.BitConverter.ToInt32(_buffer, _lastPos);
		_lastPos += INT_SIZE;
	}

	public int Read(int o) { Read(ref o); return o; }
	public void Read(ref int o, int expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public int Read(int o, int expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// Converted with an int cast and laid out exactly like an int, so the bytes can be read back
	/// as either type.
	/// </summary>
	public void Write(ref shielded_int o)
	{
		ValidateWriteMode(INT_SIZE);

		_tInt[0] = (int)o;
		System.Buffer.BlockCopy(_tInt, 0, _buffer, _lastPos, INT_SIZE);
		_lastPos += INT_SIZE;
	}

	public void Write(shielded_int o) { Write(ref o); }

	public void Read(ref shielded_int o)
	{
		ValidateReadMode();
		
		// Assigns the decoded int through the type's conversion from int.
		o = System.BitConverter.ToInt32(_buffer, _lastPos);
		_lastPos += INT_SIZE;
	}

	public shielded_int Read(shielded_int o) { Read(ref o); return o; }
    public void Read(ref shielded_int o, shielded_int expectedValue, System.Action<string> onAssertFail = null)
    {
        Read(ref o);
        AssertValue((int)o, (int)expectedValue, onAssertFail);
    }
	public shielded_int Read(shielded_int o, shielded_int expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref uint o)
	{
		ValidateWriteMode(INT_SIZE);

		_tUInt[0] = o;
		System.Buffer.BlockCopy(_tUInt, 0, _buffer, _lastPos, INT_SIZE);
		_lastPos += INT_SIZE;
	}
	public void Write(uint o) { Write(ref o); }

	public void Read(ref uint o)
	{
		ValidateReadMode();
		
		o = System.BitConverter.ToUInt32(_buffer, _lastPos);
		_lastPos += INT_SIZE;
	}

	public uint Read(uint o) { Read(ref o); return o; }
    public void Read(ref uint o, uint expectedValue, System.Action<string> onAssertFail = null)
    {
        Read(ref o);
        AssertValue(o, expectedValue, onAssertFail);
    }

	public void Write(ref long o)
	{
		ValidateWriteMode(LONG_SIZE);

		_tLong[0] = o;
		System.Buffer.BlockCopy(_tLong, 0, _buffer, _lastPos, LONG_SIZE);
		_lastPos += LONG_SIZE;
	}
	public void Write(long o) { Write(ref o); }

	public void Read(ref long o)
	{
		ValidateReadMode();

		o = System.BitConverter.ToInt64(_buffer, _lastPos);
		_lastPos += LONG_SIZE;
	}

	public long Read(long o) { Read(ref o); return o; }
	public void Read(ref long o, long expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public long Read(long o, long expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref ulong o)
	{
		ValidateWriteMode(LONG_SIZE);

		_tULong[0] = o;
		System.Buffer.BlockCopy(_tULong, 0, _buffer, _lastPos, LONG_SIZE);
		_lastPos += LONG_SIZE;
	}
	public void Write(ulong o) { Write(ref o); }

	public void Read(ref ulong o)
	{
		ValidateReadMode();

		o = System.BitConverter.ToUInt64(_buffer, _lastPos);
		_lastPos += LONG_SIZE;
	}

	public ulong Read(ulong o) { Read(ref o); return o; }
	public void Read(ref ulong o, ulong expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public ulong Read(ulong o, ulong expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref float o)
	{
		ValidateWriteMode(FLOAT_SIZE);
		
		_tFloat[0] = o;
		System.Buffer.BlockCopy(_tFloat, 0, _buffer, _lastPos, FLOAT_SIZE);
		_lastPos += FLOAT_SIZE;
	}
	public void Write(float o) { Write(ref o); }

	public void Read(ref float o)
	{
		ValidateReadMode();
		
		o = System.BitConverter.ToSingle(_buffer, _lastPos);
		_lastPos += FLOAT_SIZE;
	}

	public float Read(float o) { Read(ref o); return o; }
	public void Read(ref float o, float expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public float Read(float o, float expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// Converted to float through _tFloat and stored as four bytes, identical to a float.
	/// </summary>
	public void Write(ref shielded_float o)
	{
		ValidateWriteMode(INT_SIZE); // size is same with int
		
		_tFloat[0] = o;
		System.Buffer.BlockCopy(_tFloat, 0, _buffer, _lastPos, FLOAT_SIZE);
		_lastPos += FLOAT_SIZE;
	}
	
	public void Write(shielded_float o) { Write(ref o); }
	
	public void Read(ref shielded_float o)
	{
		ValidateReadMode();
		
		o = System.BitConverter.ToSingle(_buffer, _lastPos);
		_lastPos += FLOAT_SIZE;
	}
	
	public shielded_float Read(shielded_float o) { Read(ref o); return o; }
	public void Read(ref shielded_float o, shielded_float expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public float Read(shielded_float o, shielded_float expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref double o)
	{
		ValidateWriteMode(DOUBLE_SIZE);
		
		_tDouble[0] = o;
		System.Buffer.BlockCopy(_tDouble, 0, _buffer, _lastPos, DOUBLE_SIZE);
		_lastPos += DOUBLE_SIZE;
	}
	public void Write(double o) { Write(ref o); }

	public void Read(ref double o)
	{
		ValidateReadMode();
		
		o = System.BitConverter.ToDouble(_buffer, _lastPos);
		_lastPos += DOUBLE_SIZE;
	}

	public double Read(double o) { Read(ref o); return o; }
	public void Read(ref double o, double expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public double Read(double o, double expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

    /// <summary>
    /// Copies both components in one BlockCopy, x then y, which matches the reader taking two
    /// floats in sequence.
    /// </summary>
    public void Write(ref UnityEngine.Vector2 o)
    {
		int size = VECTOR2_SIZE;

        ValidateWriteMode(size);

		_tVector2[0] = o.x;
		_tVector2[1] = o.y;
		System.Buffer.BlockCopy(_tVector2, 0, _buffer, _lastPos, size);
		_lastPos += size;
    }
	public void Write(UnityEngine.Vector2 o) { Write(ref o); }

    public void Read(ref UnityEngine.Vector2 o)
    {
        ValidateReadMode();
        
        // Goes through the float reader, so each component advances the cursor four bytes in the
        // same x, y order the writer used.
        Read(ref __x);
        Read(ref __y);
        o.x = __x; o.y = __y;
    }

	public UnityEngine.Vector2 Read(UnityEngine.Vector2 o) { Read(ref o); return o; }
    public void Read(ref UnityEngine.Vector2 o, UnityEngine.Vector2 expectedValue, System.Action<string> onAssertFail = null)
    {
        Read(ref o);
        AssertValue(o, expectedValue, onAssertFail);
    }
	public UnityEngine.Vector2 Read(UnityEngine.Vector2 o, UnityEngine.Vector2 expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// Same layout as Vector2 with z appended: twelve bytes, x, y, z.
	/// </summary>
	public void Write(ref UnityEngine.Vector3 o)
	{
		int size = VECTOR3_SIZE;
		
		ValidateWriteMode(size);
		
		_tVector3[0] = o.x;
		_tVector3[1] = o.y;
		_tVector3[2] = o.z;
		System.Buffer.BlockCopy(_tVector3, 0, _buffer, _lastPos, size);
		_lastPos += size;
	}
	public void Write(UnityEngine.Vector3 o) { Write(ref o); }

	public void Read(ref UnityEngine.Vector3 o)
	{
		ValidateReadMode();
		
		Read(ref __x);
		Read(ref __y);
		Read(ref __z);
		o.x = __x;
		o.y = __y;
		o.z = __z;
	}

	public UnityEngine.Vector3 Read(UnityEngine.Vector3 o) { Read(ref o); return o; }
	public void Read(ref UnityEngine.Vector3 o, UnityEngine.Vector3 expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public UnityEngine.Vector3 Read(UnityEngine.Vector3 o, UnityEngine.Vector3 expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	/// <summary>
	/// Sixteen bytes in x, y, z, w order; the reader must take the components in exactly this
	/// order.
	/// </summary>
	public void Write(ref UnityEngine.Quaternion o)
	{
		int size = QUATERNION_SIZE;
		
		ValidateWriteMode(size);
		
		_tQuaternion[0] = o.x;
		_tQuaternion[1] = o.y;
		_tQuaternion[2] = o.z;
		_tQuaternion[3] = o.w;
		System.Buffer.BlockCopy(_tQuaternion, 0, _buffer, _lastPos, size);
		_lastPos += size;
	}
	public void Write(UnityEngine.Quaternion o) { Write(ref o); }
	
	public void Read(ref UnityEngine.Quaternion o)
	{
		ValidateReadMode();
		
		Read(ref __x);
		Read(ref __y);
		Read(ref __z);
		Read(ref __w);
		o.x = __x;
		o.y = __y;
		o.z = __z;
		o.w = __w;
	}
	
	public UnityEngine.Quaternion Read(UnityEngine.Quaternion o) { Read(ref o); return o; }
	public void Read(ref UnityEngine.Quaternion o, UnityEngine.Quaternion expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail);
	}
	public UnityEngine.Quaternion Read(UnityEngine.Quaternion o, UnityEngine.Quaternion expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	//==============================================

	public void Write(ref byte[] o)
	{
		// Casting to System.Array lets one generic helper copy any primitive array with BlockCopy.
		var tValue = (System.Array)o;
		WriteArray<byte>(ref tValue, BYTE_SIZE);
	}

	public void Write(byte[] o) { Write(ref o); }

	public void Read(ref byte[] o)
	{
		// ReadArray allocates a fresh array sized from the prefix, so any array passed in is
		// replaced, not filled.
		System.Array tValue = null;
		ReadArray<byte>(ref tValue, BYTE_SIZE);
		o = (byte[])tValue;
	}

	public byte[] Read(byte[] o) { Read(ref o); return o; }
	public void Read(ref byte[] o, byte[] expectedValue, System.Action onAssertFail = null)
	{
		Read (ref o);
		AssertArray(o, expectedValue, onAssertFail);
    }
	public byte[] Read(byte[] o, byte[] expectedValue, System.Action onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref int[] o)
	{
		var tValue = (System.Array)o;
		WriteArray<int>(ref tValue, INT_SIZE);
	}

	public void Write(int[] o) { Write(ref o); }

	public void Read(ref int[] o)
	{
		System.Array tValue = null;
		ReadArray<int>(ref tValue, INT_SIZE);
		o = (int[])tValue;
	}

	public int[] Read(int[] o) { Read(ref o); return o; }
	public void Read(ref int[] o, int[] expectedValue, System.Action onAssertFail = null)
	{
		Read (ref o);
		AssertArray(o, expectedValue, onAssertFail);
	}
	public int[] Read(int[] o, int[] expectedValue, System.Action onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref float[] o)
	{
		var tValue = (System.Array)o;
		WriteArray<float>(ref tValue, FLOAT_SIZE);
	}

	public void Write(float[] o) { Write(ref o); }

	public void Read(ref float[] o)
	{
		System.Array tValue = null;
		ReadArray<float>(ref tValue, FLOAT_SIZE);
		o = (float[])tValue;
	}

	public float[] Read(float[] o) { Read(ref o); return o; }
	public void Read(ref float[] o, float[] expectedValue, System.Action onAssertFail = null)
	{
		Read (ref o);
		AssertArray(o, expectedValue, onAssertFail);
	}
	public float[] Read(float[] o, float[] expectedValue, System.Action onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref UnityEngine.Vector2[] o)
	{
		// Despite its name, this holds the total byte count (elements times 8), which is what the
		// prefix stores. A 3-element array gives a prefix byte of 24 followed by 24 bytes of
		// floats.
		int elementSize = o.Length*VECTOR2_SIZE;
		WriteArraySize(elementSize);

		for (int i = 0; i < o.Length; i++)
		{
			UnityEngine.Vector2 v = o[i];
			Write(ref v);
		}
    }

	public void Write(UnityEngine.Vector2[] o) { Write(ref o); }

    public void Read(ref UnityEngine.Vector2[] o)
    {
        // Turns the byte-count prefix back into an element count by dividing by the 8-byte element
        // width.
        int elementSize = ReadArraySize()/VECTOR2_SIZE;
        o = new UnityEngine.Vector2[elementSize];

        for (int i = 0; i < elementSize; i++)
        {
            UnityEngine.Vector2 v = UnityEngine.Vector2.zero;
			Read(ref v);
			o[i] = v;
		}
    }

	public UnityEngine.Vector2[] Read(UnityEngine.Vector2[] o) { Read(ref o); return o; }
	public void Read(ref UnityEngine.Vector2[] o, UnityEngine.Vector2[] expectedValue, System.Action onAssertFail = null)
	{
		Read (ref o);
		AssertArray(o, expectedValue, onAssertFail);
	}
	public UnityEngine.Vector2[] Read(UnityEngine.Vector2[] o, UnityEngine.Vector2[] expectedValue, System.Action onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref UnityEngine.Vector3[] o)
	{
		// Total bytes, elements times 12; e.g. 20 vectors give 240, which exceeds 126 and so takes
		// the four-byte prefix form.
		int elementSize = o.Length*VECTOR3_SIZE;
		WriteArraySize(elementSize);

		for (int i = 0; i < o.Length; i++)
		{
			UnityEngine.Vector3 v = o[i];
			Write(ref v);
		}
	}

	public void Write(UnityEngine.Vector3[] o) { Write(ref o); }

	public void Read(ref UnityEngine.Vector3[] o)
	{
		// Divides the prefix by 12 to recover the number of vectors, then reads each through the
		// single-vector reader.
		int elementSize = ReadArraySize()/VECTOR3_SIZE;
		o = new UnityEngine.Vector3[elementSize];
		
		for (int i = 0; i < elementSize; i++)
		{
			UnityEngine.Vector3 v = UnityEngine.Vector3.zero;
			Read(ref v);
			o[i] = v;
		}
	}

	public UnityEngine.Vector3[] Read(UnityEngine.Vector3[] o) { Read(ref o); return o; }
	public void Read(ref UnityEngine.Vector3[] o, UnityEngine.Vector3[] expectedValue, System.Action onAssertFail = null)
	{
		Read (ref o);
		AssertArray(o, expectedValue, onAssertFail);
	}
	public UnityEngine.Vector3[] Read(UnityEngine.Vector3[] o, UnityEngine.Vector3[] expectedValue, System.Action onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	//===============================================================

	void AssertValue<T>(T testValue, T expectedValue, System.Action<string> onAssertFail = null)
	{
	}

	void AssertArray<T>(T[] testArray, T[] expectedArray, System.Action onAssertFail = null)
	{
	}

	//===============================================================

	public void Read(ref string o)
	{
		// Uses the same byte-count prefix as the writer, so a string of n chars occupies 2n bytes
		// after the prefix.
		System.Array tValue = null;
		ReadArray<char>(ref tValue, CHAR_SIZE);	
		o = new string((char[])tValue);
	}

	public string Read(string o) { Read(ref o); return o; }
	public void Read(ref string o, string expectedValue, System.Action<string> onAssertFail = null)
	{
		Read (ref o);
		AssertValue(o, expectedValue, onAssertFail); 
	}
	public string Read(string o, string expectedValue, System.Action<string> onAssertFail = null) { Read(ref o, expectedValue, onAssertFail); return o; }

	public void Write(ref string o)
	{
		// Stores the string's UTF-16 code units as a char array. "hi" becomes a prefix byte of 4
		// followed by four bytes, and a null string throws here because ToCharArray is called on
		// it.
		var tValue = (System.Array)o.ToCharArray();
		WriteArray<char>(ref tValue, CHAR_SIZE);
	}

	public void Write(string o) { Write(ref o); }

	/// <summary>
	/// The prefix is written before capacity for the payload is reserved, because the prefix itself
	/// moves _lastPos by one or four bytes and the reservation must count from after it.
	/// </summary>
	void WriteArray<T>(ref System.Array array, int elementSize) where T : struct
	{
		int size = elementSize * array.Length;
		WriteArraySize(size);
		
		ValidateWriteMode(size);
		
		System.Buffer.BlockCopy(array, 0, _buffer, _lastPos, size);
		_lastPos += size;
	}

	/// <summary>
	/// The element count is the byte count divided by elementSize, while the copy and the cursor
	/// advance use the full byte count.
	/// </summary>
	void ReadArray<T>(ref System.Array array, int elementSize) where T : struct
	{
		ValidateReadMode();
		
		int size = ReadArraySize();
		array = new T[size/elementSize];
		System.Buffer.BlockCopy(_buffer, _lastPos, array, 0, size);
		_lastPos += size;
	}

    /// <summary>
    /// Values below 127 fit in one byte with the top bit clear. Larger ones use four big-endian
    /// bytes with the top bit of the first byte set, which is how ReadArraySize tells the two forms
    /// apart.
    /// </summary>
    void WriteArraySize(int jumpSize)
	{
        // if the number is positive buffer size but below 0x7F
        // write it as a byte.
        if (jumpSize < sbyte.MaxValue)
        {
            byte b = (byte)jumpSize;
            Write(ref b);
        }

        // if the number is positive and buffer size is within int.maxvalue
        // write as	4 byte int but with the sign removed.
        else if (jumpSize < int.MaxValue)
        {
            // settings bit 32 to 1
            ulong tJumpSize = (ulong)jumpSize | 2147483648;

            byte b1 = (byte)(tJumpSize >> 24);
            byte b2 = (byte)((tJumpSize >> 16) & 255);
            byte b3 = (byte)((tJumpSize >> 8) & 255);
            byte b4 = (byte)(tJumpSize & 255);
            Write(ref b1);
            Write(ref b2);
            Write(ref b3);
            Write(ref b4);
        }

        else
        {
            // int.MaxValue itself is not below int.MaxValue, so it lands here as well.
            throw new System.ArgumentOutOfRangeException($"Expected positive value less than {int.MaxValue}. Got {jumpSize} instead.");
        }
	}

	/// <summary>
	/// Peeks at the first prefix byte without moving the cursor, to choose between the one-byte and
	/// four-byte forms.
	/// </summary>
	int ReadArraySize()
	{
        // if bit 32 is 0
		if ((_buffer[_lastPos] & 128) == 0)
		{
			byte tByte = 0;
            Read(ref tByte);
			return CheckArraySize(tByte);
		}

        // else
        uint size = 0;
        byte b1 = 0; byte b2 = 0; byte b3 = 0; byte b4 = 0;
        Read(ref b1);
        Read(ref b2);
        Read(ref b3);
        Read(ref b4);
        
		size = ((uint)b1 << 24) | ((uint)b2 << 16) | ((uint)b3 << 8) | b4;
        // Clears the flag bit set by WriteArraySize; for bytes 0x80 0x00 0x01 0x2C this gives
        // 0x8000012C masked to 300.
        size &= int.MaxValue; // revert bit 32 back to 0 since this is positive number
        return CheckArraySize((int) size);
	}

	/// <summary>
	/// Runs after the prefix has been consumed, so it compares against the bytes left beyond it.
	/// With a 10-byte buffer and the cursor at 1, a size of 12 throws.
	/// </summary>
	int CheckArraySize(int size)
	{
		if (size < 0 || size > _buffer.Length - _lastPos)
		{
			throw new System.Exception(BIT_MODE_EXCEPTION_MESSAGE);
		}

		return size;
	}

	/// <summary>
	/// Validates the current mode, then shrinks the internal array to one byte past the cursor and
	/// returns that same array, not a copy. The stream keeps using it, so later writes can change
	/// the returned bytes, or resize and detach from them.
	/// </summary>
	public byte[] Flush()
	{
       if(CurrentMode == Mode.WRITE)
        {
            ValidateWriteMode(0);
        }
        else
        {
            ValidateReadMode();
        }

		// shrink the buffer to it's actual size
		System.Array.Resize(ref _buffer, _lastPos + 1);
		return _buffer;
    }

	/// <summary>
	/// Returns the whole backing array, including unused capacity past Length. With clone false,
	/// the caller and the stream share one array.
	/// </summary>
	public byte[] GetRawByte(bool clone)
	{
		if(clone)
		{
			var tData = new byte[_buffer.Length];
			System.Array.Copy(_buffer, tData, _buffer.Length);
			return tData;
		}

		return _buffer;
	}

    #region INTERNAL_METHOD

    /// <summary>
    /// Grows whenever the needed bytes would reach or pass the end, to the cursor plus twice the
    /// request. With 32 bytes, the cursor at 28 and an int, 32 &lt;= 32, so the array becomes 36
    /// bytes.
    /// </summary>
    void ValidateWriteMode(int neededBuffer)
    {
        if (!CanWrite)
        {
            throw new System.Exception(GENERIC_EXCEPTION_MESSAGE);
        }

        if (_buffer.Length <= _lastPos + neededBuffer)
        {
            System.Array.Resize(ref _buffer, _lastPos + neededBuffer * 2);
        }
    }

    /// <summary>
    /// Shared read-side guard that throws when the stream is in WRITE mode; it does no bounds
    /// checking.
    /// </summary>
    void ValidateReadMode()
    {
        if (!CanRead)
        {
            throw new System.Exception(GENERIC_EXCEPTION_MESSAGE);
        }
    }

    #endregion INTERNAL_METHOD

	/// <summary>
	/// Streams of equal Length are compared byte by byte over that prefix only, ignoring capacity
	/// and mode. With differing lengths, or an argument that is not a ByteStream, it falls back to
	/// reference equality.
	/// </summary>
	public override bool Equals(object obj)
	{
		var tStream = obj as ByteStream;
		if (tStream != null &&  tStream.Length == Length)
		{
			for (int i = 0; i < Length; i++)
			{
				if (tStream._buffer[i] != _buffer[i])
					return false;
			}

			return true;
		}

		return base.Equals(obj);
	}
}
