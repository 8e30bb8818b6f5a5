/*
 * Wraps a string-keyed dictionary, the shape MiniJSON gives for a JSON object, behind typed
 * getters and setters. Getters return a default when the key is missing or the value does not fit,
 * and otherwise convert with System.Convert. Setters store bools as 1/0, dates as
 * invariant-formatted strings, and nested objects and lists as dictionaries and List<object>, so
 * ToJsonString and the JSON constructor handle the same shape. The constructors and SetData
 * overloads that take a dictionary or a DataObject share that reference rather than copying it.
 * Clone copies only the top level.
 */
using System.Collections.Generic;
using MiniJSON;
using System;
using System.Globalization;

public class DataObject
{
    /// <summary>
    /// Every accessor reads and writes this dictionary directly; only the parameterless constructor
    /// starts it empty, and the others take whatever SetData assigns.
    /// </summary>
    public Dictionary<string, object> data{ get; protected set; }

    public DataObject(){
        data= new Dictionary<string, object>();
    }

    public DataObject( string json ){
        SetData(json);
    }

    public DataObject( Dictionary<string, object> data ){
        SetData(data);
    }

    public DataObject( DataObject dataObject ){
        SetData(dataObject);
    }

    /// <summary>
    /// A present key holding null counts as absent, so GetInt and GetFloat return their default
    /// instead of converting.
    /// </summary>
    public bool ContainsNumData(string key){
        return data.ContainsKey(key) && data[key] != null && data[key] != string.Empty;
    }

    /// <summary>
    /// A present key holding null counts as missing, so GetString returns its default rather than
    /// the empty string Convert.ToString gives for null.
    /// </summary>
    public bool ContainsStringData(string key){
        return data.ContainsKey(key) && data[key] != null;
    }

    public bool ContainsKey(string key){
        return data.ContainsKey(key);
    }

    public void SetData( string json ){
        // The cast needs a JSON object at top level; an array or bare value makes it throw
        // InvalidCastException.
        data = (Dictionary<string, object>)Json.Deserialize(json);
    }

    public void SetData( Dictionary<string, object> data ){
        this.data = data;
    }

    public void SetData( DataObject dataObject ){
        // Shares the other object's dictionary, so later writes through either object are seen by
        // both; Clone gives a separate top-level copy.
        data= dataObject.data;
    }

    public string ToJsonString(){
        return Json.Serialize(this.data);
    }

    public DataObject Clone(){
        // Only top-level entries are copied; nested dictionaries and lists are the same objects in
        // both.
        return new DataObject(new Dictionary<string, object>(data));
    }

    public int GetInt( string key, int defaultValue = 0 ){
        // Convert.ToInt32 accepts the long and double values MiniJSON produces and numeric
        // strings; doubles round to nearest even, e.g. 2.5 gives 2 and 3.5 gives 4, and a
        // non-numeric string throws FormatException.
        return ContainsNumData(key) ? Convert.ToInt32( data[key] ) : defaultValue;
    }

    public float GetFloat( string key, float defaultValue = 0f ){
        return ContainsNumData(key) ? Convert.ToSingle( data[key] ) : defaultValue;
    }

    public string GetString( string key, string defaultValue = "" ){
        return ContainsStringData(key) ? Convert.ToString( data[key] ) : defaultValue;
    }

    public bool GetBool( string key, bool defaultValue = false ){
        // Reads the 1/0 written by SetBool through GetInt, so any nonzero number is true; the
        // default goes in as 1 or 0, so a missing key returns it unchanged.
        return GetInt( key, defaultValue ? 1 : 0 ) == 0 ? false : true;
    }

    public DateTime GetDateTime(string key){
        return GetDateTime(key, DateTime.MinValue);
    }

    public DateTime GetDateTime(string key, DateTime defaultValue){
        // A missing or null key falls back to the default formatted with the same pattern, so one
        // ParseExact covers both cases; a stored string in another format throws FormatException.
        string val= GetString(key, defaultValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
        return DateTime.ParseExact(val, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    public void SetInt( string key, int val ){
        data[key] = val;
    }

    public void SetString( string key, string val ){
        data[key] = val;
    }

    public void SetFloat( string key, float val ){
        data[key] = val;
    }

    public void SetBool( string key, bool val ){
        data[key] = val ? 1 : 0;
    }

    public void SetDateTime(string key, DateTime val){
        // Stored as a string so it survives JSON; anything below one second is dropped, and
        // GetDateTime parses exactly this pattern.
        SetString(key, val.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
    }

    public Dictionary<string, object> GetDictionary( string key ){
        return GetDictionary(key, new Dictionary<string, object>());
    }

    /// <summary>
    /// A value that exists but is not a dictionary also yields defaultValue.
    /// </summary>
    public Dictionary<string, object> GetDictionary( string key, Dictionary<string, object> defaultValue ){
        Dictionary<string, object> returnValue= defaultValue;

        if(data.ContainsKey(key)){
            Dictionary<string, object> tempValue= data[key] as Dictionary<string, object>;
            returnValue= tempValue != null ? tempValue : defaultValue;
        }

        return returnValue;
    }

    public DataObject GetDataObject( string key ){
        return GetDataObject(key, new DataObject());
    }

    public DataObject GetDataObject( string key, DataObject defaultValue ){
        // A null default tells a missing or non-dictionary value apart. The result wraps the
        // stored dictionary itself, so writes through it change this object's nested data, while a
        // default returned for a missing key is not attached.
        Dictionary<string, object> dataObject = GetDictionary( key, null );
        DataObject _DataObject = dataObject != null ? new DataObject( dataObject ) : defaultValue;
        return _DataObject;
    }

    public T GetDataObject<T>( string key ) where T : DataObject, new(){
        return GetDataObject<T> ( key, new T() );
    }

    /// <summary>
    /// Builds T with its parameterless constructor and only then hands it the stored dictionary, so
    /// subclass constructors run before the data is set.
    /// </summary>
    public T GetDataObject<T>( string key, T defaultValue ) where T : DataObject, new(){
        Dictionary<string, object> hashtable = GetDictionary( key, null );
        T dataObject = defaultValue;

        if( hashtable != null ){
            dataObject = new T();
            dataObject.SetData( hashtable );
        }

        return dataObject;
    }

    public void SetDataObject( string key, DataObject val ){
        // Stores the reference, not a copy, so later changes to val appear here and in
        // ToJsonString.
        data[key] = val.data;
    }

    public void SetDataObject<T>( string key, T val ) where T : DataObject,new(){
        data[key] = val.data;
    }

    public List<object> GetList( string key ){
        return GetList(key, new List<object>());
    }

    public List<object> GetList( string key, List<object> defaultValue ){
        List<object> returnValue= defaultValue;
        // Only List<object>, the type MiniJSON produces for JSON arrays, matches; any other type,
        // including other list types, yields defaultValue.
        bool conditional1= data.ContainsKey(key) && data[key] is List<object>;
        returnValue= conditional1 ? (List<object>)data[key] : defaultValue;
        return returnValue;
    }

    public List<DataObject> GetDataList( string key ){
        List<DataObject> result= new List<DataObject>();
        GetList( key ).ForEach( delegate( object obj ){
            // The direct cast throws InvalidCastException for an element that is not a dictionary.
            result.Add( new DataObject( (Dictionary<string, object>)obj ) );
        });
        return result;
    }

    public List<T> GetDataList<T>( string key ) where T : DataObject, new(){
        List<T> result= new List<T>();
        // Goes through GetDictionaryList, where a non-dictionary element has become null, so each
        // T receives that dictionary or null.
        GetDictionaryList( key ).ForEach( delegate( Dictionary<string, object> obj ){
            T newItem = new T();
            newItem.SetData( obj as Dictionary<string, object> );
            result.Add( newItem );
        });
        return result;
    }

    public List<Dictionary<string, object>> GetDictionaryList( string key ){
        List<Dictionary<string, object>> result= new List<Dictionary<string, object>>();
        GetList( key ).ForEach( delegate( object obj ){
            // The as cast turns a non-dictionary element into a null entry instead of throwing.
            result.Add( obj as Dictionary<string, object> );
        });
        return result;
    }

    public List<string> GetStringList( string key ){
        List<string> result= new List<string>();
        GetList( key ).ForEach( delegate( object obj ){
            result.Add( Convert.ToString( obj ) );
        });
        return result;
    }

    public List<int> GetIntList( string key ){
        List<int> result= new List<int>();
        GetList( key ).ForEach( delegate( object obj ){
            result.Add( Convert.ToInt32( obj ) );
        });
        return result;
    }

	public List<long> GetLongList( string key ){
		List<long> result = new List<long>();
		GetList( key ).ForEach( delegate( object obj ) {
			result.Add( Convert.ToInt64( obj ) );
		});
		return result;
	}

    public List<float> GetFloatList( string key ){
        List<float> result= new List<float>();
        GetList( key ).ForEach( delegate( object obj ){
            result.Add( Convert.ToSingle( obj ) );
        });
        return result;
    }

    public List<bool> GetBoolList( string key ){
        List<bool> result= new List<bool>();
        // Reuses the int conversion, so 1/0 values map to true/false; e.g. [1, 0, 2] gives [true,
        // false, true].
        GetIntList( key ).ForEach( delegate( int aInt ){
            result.Add( aInt != 0 );
        });
        return result;
    }

    public void SetList( string key, List<object> list ){
        data[key] = list;
    }

    public void SetDataList( string key , List<DataObject> list ){
        // Converts to a List<object> of dictionaries, the shape GetList accepts and MiniJSON
        // writes as an array of objects.
        List<object> dictList = new List<object>();
        list.ForEach(delegate(DataObject dataObj) {
            dictList.Add(dataObj.data);
        });
        data[key] = dictList;
    }

    public void SetDataList<T>( string key , List<T> list ) where T:DataObject{
        List<object> dictList = new List<object>();
        list.ForEach(delegate(T dataObj) {
            dictList.Add(dataObj.data);
        });
        data[key] = dictList;
    }

    public void SetDictionaryList( string key, List<Dictionary<string, object>> list ){
        List<object> dictList = new List<object>();
        list.ForEach(delegate(Dictionary<string, object> aData) {
            dictList.Add(aData);
        });
        data[key] = dictList;
    }

    public void SetStringList( string key, List<string> list ){
        this.data[key] = list;
    }

    public void SetIntList( string key, List<int> list ){
        data[key] = list;
    }

    public void SetLongList(string key, List<long> list) {
        data[key] = list;
    }

    public void SetFloatList( string key, List<float> list ){
        data[key] = list;
    }

    public void SetBoolList( string key, List<bool> list ){
        // Writes 1/0 rather than bools, matching SetBool.
        List<int> dataList= new List<int>();
        list.ForEach(delegate(bool aBool) {
            dataList.Add( aBool ? 1 : 0 );
        });
        data[key] = dataList;
    }
}
