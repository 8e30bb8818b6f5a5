/*
 * Typed helpers over Unity's PlayerPrefs store. Values without a native PlayerPrefs type are
 * encoded as strings: bools as int 1/0, DateTime as a tick count, lists and bool arrays as
 * '|'-joined text, Vector3 as a three-float list, and dictionaries as Base64 text of
 * BinaryFormatter output. Plain setters only change the in-memory prefs. Each AndSave variant runs
 * the same setter and then Save, which writes PlayerPrefs to disk. Readers check HasKey first and
 * fall back to a default when the key is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;


public static class PlayerPrefsX
{
  public static bool GetBool( string key )
  {
    return GetBool( key , false ) ;
  }

  /// <summary>
  /// Any nonzero stored int reads as true, so a value written with SetInt(key, 5) reads back as
  /// true. The default is mapped to 1/0 so that a missing key returns devaultValue unchanged.
  /// </summary>
  public static bool GetBool( string key , bool devaultValue )
  {
    return GetInt( key , devaultValue ? 1 : 0 ) != 0 ;
  }

  public static void SetBool( string key , bool val )
  {
    SetInt( key , val ? 1 : 0 ) ;
  }

  public static void SetBoolAndSave( string key , bool val )
  {
    SetBool( key , val ) ;
    Save() ;
  }

  public static bool[] GetBoolArray( string key )
  {
    if( HasKey( key ) )
    {
      // SetBoolArray writes bools through StringBuilder as "True"/"False", which Convert.ToBoolean
      // parses back; {true,false} is stored as "True|False". A token it cannot parse throws
      // FormatException to the caller, because there is no catch here.
      string[] split = GetString( key , string.Empty ).Split( '|' ) ;
      bool[] result = new bool[split.Length] ;
      for( int i = 0; i < split.Length; i++ )
      {
        result[i] = Convert.ToBoolean( split[i] ) ;
      }
      return result ;
    }
    return new bool[0] ;
  }

  public static bool[] GetBoolArray( string key , bool defaultValue , int defaultSize )
  {
    if( HasKey( key ) )
    {
      // An existing key is read as stored, so its length can differ from defaultSize.
      return GetBoolArray( key ) ;
    }
    else
    {
      bool[] result = new bool[defaultSize] ;
      for( int i = 0; i < defaultSize; i++ )
      {
        result[i] = defaultValue ;
      }
      return result ;
    }
  }

  public static bool SetBoolArray( string key , params bool[] boolArray )
  {
    // An empty array is rejected, and any value already stored under the key is left as it was.
    if( boolArray.Length == 0 )
    {
      return false ;
    }

    StringBuilder builder = new StringBuilder() ;
    // The loop stops one element early so the last value is appended without a separator:
    // {true,false,true} becomes "True|False|True".
    for( int i = 0; i < boolArray.Length - 1; i++ )
    {
      builder.Append( boolArray[i] ).Append( "|" ) ;
    }
    builder.Append( boolArray[boolArray.Length - 1] ) ;

    try
    {
      SetString( key , builder.ToString() ) ;

    }
    catch( Exception e )
    {
      // Any exception from SetString is logged and reported to the caller as false instead of
      // being thrown.
      Debug.LogError( e ) ;
      return false ;
    }

    return true ;
  }

  public static DateTime GetDateTime( string key )
  {
    return GetDateTime( key , DateTime.MinValue ) ;
  }

  public static DateTime GetDateTime( string key , DateTime devaultValue )
  {
    // On a missing key GetString returns the default's own tick string, so the round trip gives
    // back the default; DateTime.MinValue becomes "0" and then new DateTime(0). DateTimeKind is
    // not stored, so the result is always Unspecified.
    long ticks = Convert.ToInt64( GetString( key , devaultValue.Ticks.ToString() ) ) ;
    return new DateTime( ticks ) ;
  }

  public static void SetDateTime( string key , DateTime dateTime )
  {
    SetString( key , dateTime.Ticks.ToString() ) ;
  }

  public static void SetDateTimeAndSave( string key , DateTime dateTime )
  {
    SetDateTime( key , dateTime ) ;
    Save() ;
  }

  public static Dictionary<Key, Value> LoadDict<Key, Value>( string key )
  {
    if( PlayerPrefs.HasKey( key ) )
    {
      var s = PlayerPrefsX.GetString( key , string.Empty ) ;//受け取った文字列をデシリアライズしてDictionaryを復元
      return PlayerPrefsX.Deserialize<Dictionary<Key, Value>>( s ) ;
    }
    return new Dictionary<Key, Value>() ;
  }

  public static void SaveDict<Key, Value>( string key , Dictionary<Key, Value> value )
  {
    // Only sets the string; a separate Save call is needed to write it to disk.
    var s = PlayerPrefsX.Serialize( value ) ;
    PlayerPrefs.SetString( key , s ) ;
  }

  static string Serialize<T>( T obj )//Dictionaryをシリアライズして保存できる文字列に変換
  {
    var b = new BinaryFormatter() ;
    var m = new System.IO.MemoryStream() ;
    // BinaryFormatter needs every key and value type in the graph to be serializable, or Serialize
    // throws.
    b.Serialize( m , obj ) ;
    return Convert.ToBase64String( m.GetBuffer() ) ;
  }

  static T Deserialize<T>( string str )//シリアライズされたものをデシリアライズ
  {
    var b = new BinaryFormatter() ;
    var m = new System.IO.MemoryStream( Convert.FromBase64String( str ) ) ;
    return (T)b.Deserialize( m ) ;
  }

  public static List<float> GetFloatList( string key )
  {
    return GetFloatList( key , new List<float>() ) ;
  }

  public static List<float> GetFloatList( string key , List<float> defaultValue )
  {
    // The caller's default object itself is returned, not a copy, when the key is missing or
    // parsing fails.
    List<float> result = defaultValue ;
    if( HasKey( key ) )
    {
      //変換に失敗しても、以降の読み込みを妨げないため、try内で取り出す。
      //なお、変換に失敗する可能性は、collectionを弄る以外でない。
      try
      {
        // Parsing fills a separate list that replaces result only after every token converts, so a
        // partial list is never returned. An empty list is stored as "", which splits into one
        // empty token; Convert.ToSingle throws on it, so an empty list reads back as the default.
        List<float> tmpResult = new List<float>() ;
        string[] floatStrArray = GetString( key , string.Empty ).Split( '|' ) ;
        floatStrArray.ForEach( aFloatStr =>
                {
          tmpResult.Add( Convert.ToSingle( aFloatStr ) ) ;
                } ) ;
        result = tmpResult ;
      }
      catch { } //変換に失敗した場合は、無視し、defaultValueを返す
    }
    return result ;
  }

  public static void SetFloatList( string key , List<float> floatList )
  {
    // A null list is stored the same way as an empty one, as an empty string.
    floatList = ( floatList != null ) ? floatList : new List<float>() ;
    StringBuilder sb = new StringBuilder() ;
    floatList.ForEach( aFloat =>
    {
      sb.Append( aFloat ).Append( "|" ) ;
    } ) ;
    // TrimEnd removes the trailing separator from the joined text: {1.5, 2} gives "1.5|2|", then
    // "1.5|2".
    string str = sb.ToString().TrimEnd( '|' ) ;
    SetString( key , str ) ;
  }

  public static void SetFloatListAndSave( string key , List<float> floatList )
  {
    SetFloatList( key , floatList ) ;
    Save() ;
  }

  public static List<int> GetIntList( string key )
  {
    return GetIntList( key , new List<int>() ) ;
  }

  public static List<int> GetIntList( string key , List<int> defaultValue )
  {
    List<int> result = defaultValue ;
    if( HasKey( key ) )
    {
      //変換に失敗しても、以降の読み込みを妨げないため、try内で取り出す。
      //なお、変換に失敗する可能性は、collectionを弄る以外でない。
      try
      {
        // Same all-or-nothing parse as GetFloatList: a stored empty list, "", fails
        // Convert.ToInt32 and yields the default.
        List<int> tmpResult = new List<int>() ;
        string[] intStrArray = GetString( key , string.Empty ).Split( '|' ) ;
        for(int i = 0; i < intStrArray.Length; ++i)
        {
          tmpResult.Add( Convert.ToInt32( intStrArray[i] ) ) ;
        }
        result = tmpResult ;
      }
      catch { } //変換に失敗した場合は、無視し、defaultValueを返す
    }
    return result ;
  }

  public static void SetIntList( string key , List<int> intList )
  {
    intList = ( intList != null ) ? intList : new List<int>() ;
    StringBuilder sb = new StringBuilder() ;
    intList.ForEach( aInt =>
            {
              sb.Append( aInt ).Append( "|" ) ;
            } ) ;
    string str = sb.ToString().TrimEnd( '|' ) ;
    SetString( key , str ) ;
  }

  public static void SetIntListAndSave( string key , List<int> intList )
  {
    SetIntList( key , intList ) ;
    Save() ;
  }

  public static List<long> GetLongList( string key )
  {
    return GetLongList( key , new List<long>() ) ;
  }

  public static List<long> GetLongList( string key , List<long> defaultValue )
  {
    List<long> result = defaultValue ;
    if( HasKey( key ) )
    {
      //変換に失敗しても、以降の読み込みを妨げないため、try内で取り出す。
      //なお、変換に失敗する可能性は、collectionを弄る以外でない。
      try
      {
        // Same all-or-nothing parse as GetFloatList, using Convert.ToInt64.
        List<long> tmpResult = new List<long>() ;
        string[] longStrArray = GetString( key , string.Empty ).Split( '|' ) ;
        longStrArray.ForEach( aLongStr =>
                {
          tmpResult.Add( Convert.ToInt64( aLongStr ) ) ;
                } ) ;
        result = tmpResult ;
      }
      catch { } //変換に失敗した場合は、無視し、defaultValueを返す
    }
    return result ;
  }

  public static void SetLongList( string key , List<long> longList )
  {
    longList = ( longList != null ) ? longList : new List<long>() ;
    StringBuilder sb = new StringBuilder() ;
    longList.ForEach( aLong =>
            {
              sb.Append( aLong ).Append( "|" ) ;
            } ) ;
    string str = sb.ToString().TrimEnd( '|' ) ;
    SetString( key , str ) ;
  }

  public static void SetLongListAndSave( string key , List<long> longList )
  {
    SetLongList( key , longList ) ;
    Save() ;
  }

  public static int GetInt( string key , int defaultValue = 0 )
  {
    return PlayerPrefs.GetInt( key , defaultValue ) ;
  }

  public static void SetInt( string key , int value )
  {
    PlayerPrefs.SetInt( key , value ) ;
  }

  public static string GetString( string key , string defaultValue = "" )
  {
    return PlayerPrefs.GetString( key , defaultValue ) ;
  }

  public static void SetString( string key , string value )
  {
    PlayerPrefs.SetString( key , value ) ;
  }

  public static float GetFloat( string key , float defaultValue = 0.0f )
  {
    return PlayerPrefs.GetFloat( key , defaultValue ) ;
  }

  public static void SetFloat( string key , float value )
  {
    PlayerPrefs.SetFloat( key , value ) ;
  }

  public static bool HasKey( string key )
  {
    return PlayerPrefs.HasKey( key ) ;
  }

  public static void DeleteKey( string key )
  {
    PlayerPrefs.DeleteKey( key ) ;
  }

  public static void DeleteAll()
  {
    PlayerPrefs.DeleteAll() ;
  }

  public static void Save()
  {
    PlayerPrefs.Save() ;
  }

  public static void SetIntAndSave( string key , int value )
  {
    SetInt( key , value ) ;
    Save() ;
  }

  public static void SetStringAndSave( string key , string value )
  {
    SetString( key , value ) ;
    Save() ;
  }

  public static void SetFloatAndSave( string key , float value )
  {
    SetFloat( key , value ) ;
    Save() ;
  }

  public static void DeleteKeyAndSave( string key )
  {
    DeleteKey( key ) ;
    Save() ;
  }

  public static void DeleteAllAndSave()
  {
    DeleteAll() ;
    Save() ;
  }

  public static List<string> GetStringList( string key )
  {
    return GetStringList( key , new List<string>() ) ;
  }

  public static List<string> GetStringList( string key , List<string> defaultValue )
  {
    // Reading always splits on '|', so a list written with a different separator reads back as a
    // single entry unless its text contains '|'. Any entry that contains '|' comes back as several
    // entries.
    List<string> result = defaultValue ;
    if( HasKey( key ) )
    {
      List<string> tmpResult = new List<string>() ;
      string storedString = GetString( key , string.Empty ) ;
      // An empty list is stored as an empty string, which Split would read as one empty entry.
      string[] stringArray = ( storedString.Length > 0 ) ? storedString.Split( '|' ) : new string[ 0 ] ;
      stringArray.ForEach( aString =>
      {
        tmpResult.Add( aString ) ;
      } ) ;
      result = tmpResult ;
    }
    return result ;
  }

  public static void SetStringList( string key , List<string> stringList )
  {
    SetStringList( key , '|' , stringList ) ;
  }

  public static void SetStringList( string key , char separator , List<string> stringList )
  {
    stringList = ( stringList != null ) ? stringList : new List<string>() ;
    StringBuilder sb = new StringBuilder() ;
    stringList.ForEach( aInt =>
            {
              sb.Append( aInt ).Append( separator ) ;
            } ) ;
    // TrimEnd strips every trailing separator, so trailing empty entries are lost: {"a",""} joins
    // to "a||" and is stored as "a".
    string str = sb.ToString().TrimEnd( separator ) ;
    SetString( key , str ) ;
  }

  public static void SetStringListAndSave( string key , List<string> stringList )
  {
    SetStringList( key , stringList ) ;
    Save() ;
  }

  public static void SetStringListAndSave( string key , char separator , List<string> stringList )
  {
    SetStringList( key , separator , stringList ) ;
    Save() ;
  }

  public static Vector3 GetVector3( string key )
  {
    return GetVector3( key , Vector3.zero ) ;
  }

  public static Vector3 GetVector3( string key , Vector3 devaultValue )
  {
    Vector3 result = devaultValue ;
    // A missing key gives an empty list here. A stored value with fewer than three floats, or one
    // that fails to parse, also falls through to devaultValue.
    List<float> floatList = GetFloatList( key ) ;
    if( floatList.Count >= 3 )
    {
      // Only the first three floats are used, and any extra ones are ignored.
      result = new Vector3( floatList[0] , floatList[1] , floatList[2] ) ;
    }
    return result ;
  }

  public static void SetVector3( string key , Vector3 vector )
  {
    // Stored as "x|y|z" through SetFloatList, which GetVector3 reads back in that order.
    SetFloatList( key , new List<float>() { vector.x, vector.y, vector.z } ) ;
  }

  public static void SetVector3AndSave( string key , Vector3 vector )
  {
    SetVector3( key , vector ) ;
    Save() ;
  }
}
