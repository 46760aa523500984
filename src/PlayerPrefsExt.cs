/*
 * Wraps Unity's PlayerPrefs with a static cache keyed by the PrefKeys enum, storing every value as
 * a string under the enum member's name. LoadPrefs fills the cache from disk; the typed getters
 * read only the cache, and a key missing from it is written back with the default. Keyed setters
 * go through SaveData, which updates the cache, writes the PlayerPrefs entry, saves to disk unless
 * a batch edit is open, and raises onPrefChanged. Overloads taking a plain string key bypass the
 * cache and the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsExt
{
    public enum PrefKeys
    {
        Music,
        pedestriansHit,
        pedestriansHitPoints,
        carsHit,
        carsHitPoints,
        timeSpent,
        timeSpentPoints,
        missionPoints,
        totalScorePoints,
        level,
        selectedCarHitPoints,
        selectedCarSpeed,
        selectedCarLevel,
        carName,
        trafficOutlaw,
        totalPlayerScore,
        selectedCarUpgradeCost,
        firstStart,
        eveningLevelsComplete,
        daytimeLevelsComplete,
        currentRewardCost
    }

    /// <summary>
    /// Placed between array elements when joining and splitting; an element that contains this
    /// character reads back as two elements.
    /// </summary>
    private const Char ArraySeparator = '\u0003';
    /// <summary>
    /// Cache of each key's string value; LoadPrefs replaces it and SaveData updates it.
    /// </summary>
    private static Dictionary<PrefKeys, string> values = new Dictionary<PrefKeys, string>();
    /// <summary>
    /// While true, SaveData still writes entries but skips PlayerPrefs.Save; EndBatchEditing clears
    /// it and saves once.
    /// </summary>
    private static bool isBatchEditing = false;

    public delegate void PrefChanged( PrefKeys key, string newValue );
    /// <summary>
    /// Raised by LoadPrefs for each key found on disk and by every keyed setter, with the stored
    /// string.
    /// </summary>
    public static event PrefChanged onPrefChanged;

    public static void LoadPrefs()
    {
        string[] 	            keys 		= Enum.GetNames( typeof( PrefKeys ) );
        // Both arrays are ordered by enum value, so index i pairs a key's name with its enum
        // member.
        PlayerPrefsExt.PrefKeys[] 	keyValues	= ( PlayerPrefsExt.PrefKeys[] ) Enum.GetValues( typeof( PlayerPrefsExt.PrefKeys ) );
        string                 printValues = "PlayerPrefsExt > loading prefs\n";

        // Keys with no saved entry are cached as empty strings, which the getters read as their
        // default.
        values = new Dictionary<PrefKeys, string>();
        for ( int i = 0; i < keys.Length; i++ )
        {
            if ( PlayerPrefs.HasKey( keys[i] ) )
            {
                values[keyValues[i]] = PlayerPrefs.GetString( keys[i]);
                printValues += "\t" + keys[i] + " => " + values[keyValues[i]] + "\n";

                if (onPrefChanged != null)
                {
                    // Listeners such as SoundManager receive each stored value as it loads.
                    onPrefChanged(keyValues[i], values[keyValues[i]]);
                }
            }
            else
            { values[keyValues[i]] = string.Empty; }
        }
        
        Debug.Log(printValues);
    }

    /// <summary>
    /// Reads values[key] for every enum member, so the cache must have been filled by LoadPrefs, or
    /// a missing key throws KeyNotFoundException.
    /// </summary>
    public static void SavePrefs()
    {
        string[]               keys     = Enum.GetNames( typeof( PrefKeys ) );
        PlayerPrefsExt.PrefKeys[] keyValues= ( PlayerPrefsExt.PrefKeys[] ) Enum.GetValues( typeof( PlayerPrefsExt.PrefKeys ) );

        for ( int i = 0; i < keys.Length; i++ )
        { PlayerPrefs.SetString( keys[i] , values[keyValues[i]] ); }
        PlayerPrefs.Save();
    }

    //=============================================================================================
    // Save / Load
    //=============================================================================================

    private static void SaveData( PrefKeys key, string data )
    {
        values[key] = data;

        PlayerPrefs.SetString(Enum.GetName(typeof(PrefKeys), key), data);
        if ( !isBatchEditing )
        {
            PlayerPrefs.Save();
        }
        if (onPrefChanged != null)
        {
            onPrefChanged(key, values[key]);
        }
    }
    /// <summary>
    /// Flushes to disk unless a batch edit is open; the string-key setters and EndBatchEditing rely
    /// on it.
    /// </summary>
    private static void SaveData()
    { if ( !isBatchEditing ) { PlayerPrefs.Save(); } }

    /// <summary>
    /// Defers disk saves until EndBatchEditing; entries are still written to PlayerPrefs and
    /// listeners still fire for each change.
    /// </summary>
    public static void StartBatchEditing()
    { isBatchEditing = true; }

    public static void EndBatchEditing()
    {
        isBatchEditing = false;
        SaveData();
    }

    /// <summary>
    /// A key loaded as empty, or holding text bool.Parse rejects, returns defaultValue; a key
    /// absent from the cache is first stored as defaultValue.
    /// </summary>
    public static bool GetBool( PrefKeys key, bool defaultValue = false)
    {
	    string data = string.Empty;
		if (values.TryGetValue(key, out data))
		{
			try { return bool.Parse(data); }
			catch { return defaultValue; }
		}
		else
		{
			SetBool(key, defaultValue);
			return defaultValue;
		}
    }

    public static int GetInt( PrefKeys key, int defaultValue = 0 )
    {
        // TryGetValue overwrites data in either case, so this initial value never serves as the
        // default.
        string data = defaultValue.ToString(); 
        // An empty string returns defaultValue; non-numeric text makes int.Parse throw.
        if (values.TryGetValue(key, out data))
        { return string.IsNullOrEmpty( data ) ? defaultValue : int.Parse( data ); }
        else
        {
            SetInt(key, defaultValue);
            return defaultValue;
        }
    }

    /// <summary>
    /// Unlike the scalar getters, a key missing from the cache returns null and nothing is written.
    /// A stored "3", separator, "5" read as int gives {3, 5} through Convert.ChangeType.
    /// </summary>
    public static T[] GetArray<T>( PrefKeys key )
    {
        string          data            = string.Empty;
        if ( values.TryGetValue( key, out data ) )
        {
            // A key loaded as empty gives an empty array.
            string[] info                  = data.Length > 0 ? data.Split( ArraySeparator ) : new string[0];
            int            arrayLength     = info.Length;
            T[]            array           = new T[arrayLength];
            for( int i = 0; i < arrayLength; i++ )
            { array[i] = (T)Convert.ChangeType( info[i], typeof(T) ); }
            return array;
        }
        else 
        { return null; }
    }

	/// <summary>
	/// Same stored format as GetArray, but each element is parsed as an enum member name, and a
	/// missing key gives an empty array instead of null.
	/// </summary>
	public static T[] GetEnumArray<T>( PrefKeys key )
	{
		string          data            = string.Empty;
		if ( values.TryGetValue( key, out data ) )
		{
			string[] info                  = data.Length > 0 ? data.Split( ArraySeparator ) : new string[0];
			int            arrayLength     = info.Length;
			T[]            array           = new T[arrayLength];
			for( int i = 0; i < arrayLength; i++ )
			{ array[i] = (T)Enum.Parse(typeof(T), info[i]); }
			return array;
		}
		else 
		{ return new T[]{}; }
	}

	/// <summary>
	/// Reads PlayerPrefs directly under an arbitrary string key, so the cache is neither read nor
	/// filled.
	/// </summary>
	public static T[] GetEnumArray<T>( string key, T[] defaultValue )
	{
		if ( PlayerPrefs.HasKey( key ) )
		{
			string data = PlayerPrefs.GetString( key, string.Empty );
			string[] info                  = data.Split( ArraySeparator );
			int            arrayLength     = info.Length;
			T[]            array           = new T[arrayLength];
			for( int i = 0; i < arrayLength; i++ )
			{ array[i] = (T)Enum.Parse(typeof(T), info[i]); }
			return array;
		}
		else 
		{ return defaultValue; }
	}

	public static float GetFloat(PrefKeys key, float defaultValue = 0 )
	{
		string data = string.Empty;
		if ( values.TryGetValue( key, out data ) )
		{ return string.IsNullOrEmpty( data ) ? defaultValue : float.Parse( data ); }
		else
		{
			SetFloat(key, defaultValue);
			return defaultValue;
		}
	}

	/// <summary>
	/// Unlike the other scalar getters, the default must be passed explicitly.
	/// </summary>
	public static long GetLong(PrefKeys key, long defaultValue )
	{
		string data = string.Empty;
		if ( values.TryGetValue( key, out data ) )
		{ return string.IsNullOrEmpty( data ) ? defaultValue : long.Parse( data ); }
		else
		{
			SetLong(key, defaultValue);
			return defaultValue;
		}
	}

    /// <summary>
    /// Converts with Convert.ChangeType, so T must be a type it can build from a string, such as
    /// int or bool; a missing key is stored through Set.
    /// </summary>
    public static T Get<T>( PrefKeys key, T defaultValue )
    {
        string data = string.Empty;
        if ( values.TryGetValue( key, out data ) )
        { return string.IsNullOrEmpty( data ) ? defaultValue : (T)Convert.ChangeType( data, typeof( T ) ); }
        else
        {
            Set( key, defaultValue );
            return defaultValue;
        }
    }

	/// <summary>
	/// Reads straight from PlayerPrefs and converts any existing entry, ignoring the cache.
	/// </summary>
	public static T Get<T>( string key, T defaultValue )
	{
		if (PlayerPrefs.HasKey(key))
		{
			string data = PlayerPrefs.GetString(key, string.Empty);
			return (T)Convert.ChangeType(data, typeof(T));
		}
		else
		{
			return defaultValue;
		}
	}

	/// <summary>
	/// Converting an enum to string yields its member name, which GetEnumArray parses back with
	/// Enum.Parse.
	/// </summary>
	public static void SetEnumArray<T>( PrefKeys key, T[] array)
	{
		int	        arrayLength = array.Length;
		string[]    data        = new string[arrayLength];

		for( int i = 0; i < arrayLength; i++ )
		{ data[i] = (string)Convert.ChangeType( array[i], typeof( string ) ); }
		string dataString = string.Join(ArraySeparator.ToString(), data);

		SaveData(key, dataString);
	}

	/// <summary>
	/// Writes under a raw string key, so the cache and onPrefChanged are untouched.
	/// </summary>
	public static void SetEnumArray<T>(string key, T[] array)
	{
		int arrayLength = array.Length;
		string[] data = new string[arrayLength];

		for (int i = 0; i < arrayLength; i++)
		{ data[i] = (string)Convert.ChangeType(array[i], typeof(string)); }
		string dataString = string.Join(ArraySeparator.ToString(), data);

		PlayerPrefs.SetString(key, dataString);
		SaveData();
	}

	public static void SetInt( PrefKeys key, int value )
	{
		string data = value.ToString();
		SaveData( key, data );
	}

	public static void SetBool( PrefKeys key, bool value)
	{
		string data = value.ToString();
		SaveData( key, data );
	}

	public static void SetFloat( PrefKeys key, float value )
	{
		string data = value.ToString();
		SaveData( key, data );
	}

	public static void SetLong( PrefKeys key, long value )
	{
		string data = value.ToString();
		SaveData( key, data );
	}

    public static void Set<T>( PrefKeys key, T value )
    {
        // Calls the runtime type's parameterless ToString through reflection; a null value throws
        // on GetType.
        string data = value.GetType().GetMethod( "ToString", new Type[] {} ).Invoke( value, null) as string;
        SaveData( key, data );
    }

	public static void Set<T>( string key, T value )
	{
		// Like the keyed Set, but writes straight to PlayerPrefs without touching the cache or the
		// event.
		string data = value.GetType().GetMethod("ToString", new Type[] {}).Invoke(value, null) as string;
		PlayerPrefs.SetString(key, data);
		SaveData();
	}
}
