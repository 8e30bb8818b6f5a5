/*
 * Defines shielded_float, shielded_int and shielded_long, wrappers that keep their number XOR-ed
 * with a random mask, so the plain value is not held in the struct's fields. Each type draws its
 * mask once in its static constructor, and each instance copies it into _localShield. The value
 * property removes the mask on read and applies it on write. Implicit conversions let the wrappers
 * stand in for float, int and long, and Equals compares decoded values across all three. A default
 * instance has mask 0, stores its value unmasked and reads as 0.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Shielded replacement for Single class. Implicit conversion from and to float is provided as well as common operators.
/// </summary>
[Serializable]
public struct shielded_float : IFormattable, IEquatable< shielded_float >
{
    /// <summary>
    /// Next(0xffff, 0xffffff) gives 65535 through 16777214, so the mask fits in 24 bits and never
    /// flips the float's sign bit or its upper seven exponent bits.
    /// </summary>
    private static readonly int _shield;
    
    private int _localShield;
    /// <summary>
    /// f and i share the same four bytes, so XOR on i changes the float's bit pattern directly.
    /// </summary>
    private FloatIntBytesUnion _protectedValue;
    
    public shielded_float( float value )
    {
        _localShield = _shield;            
        _protectedValue = new FloatIntBytesUnion();
		this.value = value;
    }

    static shielded_float()
    {
        _shield = new System.Random().Next( 0xffff, 0xffffff );
    }

    public float value
    {
        get
        {
            // Works on a copy, so reading never changes the stored field.
            FloatIntBytesUnion tmp = _protectedValue;
            tmp.i ^= _localShield;

            return tmp.f;
        }
        set
        {
            // For example, 1.0f has bits 0x3F800000, and with mask 0x00123456 the stored i is
            // 0x3F923456. Reading XORs again and gives 1.0f back.
            _protectedValue.f = value;
            _protectedValue.i ^= _localShield;
        }
    }


    public string ToString( string format, IFormatProvider formatProvider )
    {
        return value.ToString( format, formatProvider );
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public string ToString( string format )
    {
        return value.ToString( format );
    }

    public string ToString( IFormatProvider formatProvider )
    {
        return value.ToString( formatProvider );
    }

    public override bool Equals( object obj )
    {
        if ( obj is shielded_float )
        {
            // The masks differ per type, so comparison always goes through the decoded value. A
            // shielded_int or shielded_long is converted to float first.
            return this.value == ( ( shielded_float )obj ).value;
        }
        if ( obj is shielded_int )
        {
            return this.value == ( ( shielded_int )obj ).value;
        }
        if ( obj is shielded_long )
        {
            return this.value == ( ( shielded_long )obj ).value;
        }
        if ( obj is Single )
        {
            return this.value == ( Single )obj;
        }
        if ( obj is Double )
        {
            return this.value == ( Double )obj;
        }

        // Any other type falls back to float.Equals, which is true only for a boxed float of equal
        // value.
        return value.Equals( obj );
    }

    /// <summary>
    /// Compares with ==, so NaN is never equal to itself here, and 0.0 equals -0.0.
    /// </summary>
    public bool Equals( shielded_float obj )
    {
        if ( obj.value == this.value )
        {
            return true;
        }

        return (obj.value == this.value);
    }

    /// <summary>
    /// Returns a new instance one greater, and C# assigns that result to the operand variable.
    /// Float precision applies, so for 16777216f, adding 1 gives the same value.
    /// </summary>
    public static shielded_float operator ++( shielded_float a )
    {
        float t;
        a.value = t = a.value + 1.0f;
        return new shielded_float( t );
    }

    public static shielded_float operator --( shielded_float a )
    {
        float t;
        a.value = t = a.value - 1.0f;
        return new shielded_float(t);
    }

    public static implicit operator float( shielded_float a )
    {
        return a.value;
    }

    public static implicit operator shielded_float( float a )
    {
        return new shielded_float( a );
    }

    /// <summary>
    /// All fields use explicit offsets into one four-byte block. b1 to b4 are the single bytes,
    /// ordered by the platform's endianness.
    /// </summary>
    [Serializable]
    [StructLayout( LayoutKind.Explicit )]
    private struct FloatIntBytesUnion
    {
        [FieldOffset( 0 )]
        public Single f;

        [FieldOffset( 0 )]
        public int i;
        
        [FieldOffset( 0 )]
        public byte b1;

        [FieldOffset( 1 )]
        public byte b2;

        [FieldOffset( 2 )]
        public byte b3;

        [FieldOffset( 3 )]
        public byte b4;
    }
}

/// <summary>
/// Shielded replacement for Int32 class. Implicit conversion from and to int is provided as well as common operators.
/// </summary>
[Serializable]
public struct shielded_int : IFormattable, IEquatable< shielded_int  >
{
    /// <summary>
    /// Next() gives 0 through int.MaxValue - 1, so the sign bit of the stored int is never masked.
    /// </summary>
    private static readonly int _shield;
    
    private int _localShield;
    private int _protectedValue;
    
    public shielded_int( int value )
    {
        // _localShield must be set before value, because the setter XORs with it. For example,
        // value 5 with mask 12 is stored as 9, and 9 ^ 12 reads back 5.
        _localShield = _shield;
		this.value = value;
    }

    static shielded_int()
    {
        var rnd = new System.Random();
        _shield = rnd.Next();
    }

    public int value
    {
        get
        {
            return (_protectedValue ^ _localShield);
        }
        set
        {
            _protectedValue = (value ^ _localShield);
        }
    }

    public bool Equals( shielded_int other )
    {
        return value == other.value;
    }

    public override bool Equals( object obj )
    {
        // A shielded_float is compared as float, so large ints can match a nearby float after
        // rounding. A shielded_long is compared as long.
        if ( obj is shielded_float )
        {
            return this.value == ( ( shielded_float )obj ).value;
        }
        if ( obj is shielded_int )
        {
            return this.value == ( ( shielded_int )obj ).value;
        }
        if ( obj is shielded_long )
        {
            return this.value == ( ( shielded_long )obj ).value;
        }

        return value.Equals( obj );
    }

    public string ToString( string format, IFormatProvider formatProvider )
    {
        return value.ToString( format, formatProvider );
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public string ToString( string format )
    {
        return value.ToString( format );
    }

    public string ToString( IFormatProvider formatProvider )
    {
        return value.ToString( formatProvider );
    }

    /// <summary>
    /// In the default unchecked context, int.MaxValue + 1 wraps to int.MinValue.
    /// </summary>
    public static shielded_int operator ++( shielded_int a )
    {
        int t;
        a.value = t = a.value + 1;
        return new shielded_int( t );
    }

    public static shielded_int operator --( shielded_int a )
    {
        int t;
        a.value = t = a.value - 1;
        return new shielded_int( t );
    }

    public static implicit operator int( shielded_int a )
    {
        return a.value;
    }

    public static implicit operator shielded_int( int a )
    {
        return new shielded_int( a );
    }
}

/// <summary>
/// Shielded replacement for Int64 class. Implicit conversion from and to long is provided as well as common operators.
/// </summary>
[Serializable]
public struct shielded_long : IFormattable, IEquatable< shielded_long  >
{
    private static readonly long _shield;
    
    private long _localShield;
    private long _protectedValue;
    
    /// <summary>
    /// The same rule holds here: the mask is copied before the value is set, so the setter masks
    /// with this instance's key.
    /// </summary>
    public shielded_long( long value )
    {
        _localShield = _shield;
		this.value = value;
    }

    static shielded_long()
    {
        var rnd = new System.Random();
        _shield = rnd.RandomLong();
    }

    public long value
    {
        get
        {
            return ( _protectedValue ^ _localShield );
        }
        set
        {
            _protectedValue = ( value ^ _localShield );
        }
    }

    public bool Equals( shielded_long other )
    {
        return value == other.value;
    }

    /// <summary>
    /// A shielded_float is compared as float, and a shielded_int is widened to long. Any other
    /// object falls back to long.Equals.
    /// </summary>
    public override bool Equals( object obj )
    {
        if ( obj is shielded_float )
        {
            return this.value == ( ( shielded_float )obj ).value;
        }
        if ( obj is shielded_long )
        {
            return this.value == ( ( shielded_long )obj ).value;
        }
        if ( obj is shielded_int )
        {
            return this.value == ( ( shielded_int )obj ).value;
        }

        return value.Equals( obj );
    }

    public string ToString( string format, IFormatProvider formatProvider )
    {
        return value.ToString( format, formatProvider );
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public string ToString( string format )
    {
        return value.ToString( format );
    }

    public string ToString( IFormatProvider formatProvider )
    {
        return value.ToString( formatProvider );
    }

    /// <summary>
    /// In the default unchecked context, long.MaxValue + 1 wraps to long.MinValue.
    /// </summary>
    public static shielded_long operator ++( shielded_long a )
    {
        long t;
        a.value = t = a.value + 1;
        return new shielded_long( t );
    }

    public static shielded_long operator --( shielded_long a )
    {
        long t;
        a.value = t = a.value - 1;
        return new shielded_long( t );
    }

    public static implicit operator long( shielded_long a )
    {
        return a.value;
    }

    public static implicit operator shielded_long( long a )
    {
        return new shielded_long( a );
    }
}
