/*
 * Persists game progress in PlayerPrefs: lives and their timestamps per mode, ad and rating
 * counters, a login mode, and several arrays. Plain values go straight through PlayerPrefs get and
 * set calls. The array properties serialise to XML with XmlSerializer, turn the bytes into UTF-8
 * text and store that string, deserialising again on every read. Awake must run first, since it
 * creates the encoding the array properties use and, on first launch, wipes PlayerPrefs and writes
 * defaults.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;


public class SavedGameInfo : Singleton<SavedGameInfo> {

	/// <summary>
	/// Saved values are found only by these key strings. Changing a string leaves data stored under
	/// the old key unread, and the property falls back to its default.
	/// </summary>
	private const string idDefaultValuesUsed			= "gameInfoInnerState_defaultValues";

	private const string idIsSaved						= "gameInfoSavedState_isSaved";
	private const string idLivesCountRegular			= "gameInfo_livesRegular";
	private const string idLastLifeTimeRegular			= "gameInfo_livesTimeRegular";
	private const string idLivesCountEndless			= "gameInfo_livesEndless";
	private const string idLastLifeTimeEndless			= "gameInfo_livesTimeEndless";


	private const string idBoosters						= "gameInfo_boosters";
	private const string idPowers						= "gameInfo_powers";
	private const string idFreeUsageTimes			    = "gameInfo_FreePowerIncomeTime";
	private const string idLivesClassic					= "gameInfo_livesAdsClassic";
	private const string idLivesEndless					= "gameInfo_livesAdsEndless";

	private const string idPowerExplanation				= "gameInfo_powerExplanation";

	private const string idRateUsMode					= "gameInfo_rateCount";
	private const string idRateUsCount					= "gameInfo_rateMode";

	private const string idFacebookLoginMode			= "gameInfo_facebookLoginMode";

	private const string idBoostersUsageTime                   = "gameInfo_boosters_usageTime";
	/// <summary>
	/// These fields and serData hold only the last value read or written. Each array getter reloads
	/// from PlayerPrefs, so they cache nothing between calls.
	/// </summary>
	private int[] _powers;
	private int[] _boosters;

    private double[] _lastBoosterUsageTime;
    private double[] _freeBonusIncomeTimes;



    private bool[] _powerExplanation;
	private string serData;

	System.Text.UTF8Encoding encoding;
	System.IO.MemoryStream ms;
	System.Xml.Serialization.XmlSerializer xs;
	private byte[] byteData;


	protected SavedGameInfo()
	{

	}

	public int FacebookLoginMode
	{
		get{
			return PlayerPrefs.GetInt( idFacebookLoginMode, 0 );
		}
		set{
			PlayerPrefs.SetInt( idFacebookLoginMode, value );
		}
	}

	public int RateUsMode
	{
		get{
			return PlayerPrefs.GetInt( idRateUsMode, 0 );
		}
		set{
		    PlayerPrefs.SetInt( idRateUsMode, value );
		}
	}

	public int RateUsCount
	{
		get{
			return PlayerPrefs.GetInt( idRateUsCount, 0 );
		}
		set{
			PlayerPrefs.SetInt( idRateUsCount, value );
		}
	}
	private int defaultValuesLoaded
	{
		get{
			return PlayerPrefs.GetInt( idDefaultValuesUsed, 0 );
		}
		set{
			PlayerPrefs.SetInt( idDefaultValuesUsed, value );
		}
	}
	public int StateIsSaved
	{
		get{
			return PlayerPrefs.GetInt( idIsSaved , 0 );
		}
		set{
			PlayerPrefs.SetInt( idIsSaved , value );
		}
	}

	public Int32 LifeAdsTimesClassic{
		get{
			return PlayerPrefs.GetInt(idLivesClassic, 0);
		}
		set{
			PlayerPrefs.SetInt(idLivesClassic , value);
		}

	}

	public Int32 LifeAdsTimesEndless{
		get{
			return PlayerPrefs.GetInt(idLivesEndless, 0);
		}
		set{
			PlayerPrefs.SetInt(idLivesEndless , value);
		}
	}



	/// <summary>
	/// Each read deserialises a new array, so changing an element of the returned array saves
	/// nothing; assign the whole array back to store it. With no saved string, the default is 10
	/// slots with the first three at 3 and the rest at 0. That default is written at once, so later
	/// reads parse it. A saved string that fails to parse gives null rather than the defaults.
	/// </summary>
	public int[] gamePowers{
		get
		{
			serData = PlayerPrefs.GetString(idPowers, string.Empty);
			if (serData != string.Empty)
			{
				_powers = DeserializeData<int[]>(serData);
			}
			else
			{
				int initAmount = 3;
				_powers = new int[10];
				_powers[0] = 	initAmount;
				_powers[1] = 	initAmount;
				_powers[2] = 	initAmount;

				gamePowers = _powers;
			}
			return _powers;
		}
		set
		{
			serData = SerializeData(value);
			PlayerPrefs.SetString(idPowers, serData);
		}
	}
	
	
	public int[] gameBoosters
	{
		get
		{
			serData = PlayerPrefs.GetString(idBoosters, string.Empty);
			if (serData != string.Empty)
			{
				_boosters = DeserializeData<int[]>(serData);
			}
			else
			{
				// Default is 10 slots: the first six at 3 and the last four at 0.
				_boosters = new int[10];
				_boosters[0] = 	3;
				_boosters[1] = 	3;
				_boosters[2] = 	3;
				_boosters[3] = 	3;
				_boosters[4] = 	3;
				_boosters[5] = 	3;

				gameBoosters = _boosters;
			}
			return _boosters;
		}
		set
		{
			serData = SerializeData(value);
			PlayerPrefs.SetString(idBoosters, serData);
		}
	}


    public Double[] lastBoosterUsageTime
    {
        get
        {
            serData = PlayerPrefs.GetString(idBoostersUsageTime, string.Empty);
            if (serData != string.Empty)
            {
                _lastBoosterUsageTime = DeserializeData<double[]>(serData);
            }
            else
            {
                // Defaults are zero-filled arrays: 6 entries here, 65 in freeBonusIncomeTimes and
                // 5 false flags in powerExplanation. A saved array keeps whatever length it was
                // stored with.
                _lastBoosterUsageTime = new double[6];
                lastBoosterUsageTime = _lastBoosterUsageTime;
            }
            return _lastBoosterUsageTime;
        }
        set
        {
            serData = SerializeData(value);
            PlayerPrefs.SetString(idBoostersUsageTime, serData);
        }
    }

    public Double[] freeBonusIncomeTimes
    {
        get
        {
            serData = PlayerPrefs.GetString(idFreeUsageTimes, string.Empty);
            if (serData != string.Empty)
            {
                _freeBonusIncomeTimes = DeserializeData<double[]>(serData);
            }
            else
            {
                _freeBonusIncomeTimes = new double[65];
                freeBonusIncomeTimes = _freeBonusIncomeTimes;
            }
            return _freeBonusIncomeTimes;
        }
        set
        {
            serData = SerializeData(value);
            PlayerPrefs.SetString(idFreeUsageTimes, serData);
        }
    }

	public bool[] powerExplanation
	{
		get
		{
			serData = PlayerPrefs.GetString(idPowerExplanation, string.Empty);
			if (serData != string.Empty)
			{
				_powerExplanation = DeserializeData<bool[]>(serData);
			}
			else
			{
				_powerExplanation = new bool[5];
				powerExplanation = _powerExplanation;
			}
			return _powerExplanation;
		}
		set
		{
			serData = SerializeData(value);
			PlayerPrefs.SetString(idPowerExplanation, serData);
		}
	}



	public int livesCountRegular{
		get{
			// With no saved value, each mode starts at GameDataContainer.maxLives.
			return PlayerPrefs.GetInt(idLivesCountRegular	, GameDataContainer.maxLives);
		}
		set{
			PlayerPrefs.SetInt(idLivesCountRegular , value);
		}
	}
	
	/// <summary>
	/// With no saved value (the "p" marker), the current Unix time is stored and returned, so the
	/// first read starts the clock. A saved value is parsed back; if it does not parse, TryParse
	/// sets t to 0 and 0 is returned. The endless variant works the same way on its own key.
	/// </summary>
	public double lastLifeTimeRegular{
		get{
			try{
				string val = PlayerPrefs.GetString(idLastLifeTimeRegular, "p");
				double t = Utility.GetUnixTimestamp();
				
				if (val != "p")
					double.TryParse (val, out t);
				else
					lastLifeTimeRegular = t;
				
				return t;
			}
			catch (Exception e)
			{
				return 0;
			}
		}
		set{
			PlayerPrefs.SetString(idLastLifeTimeRegular , value.ToString());
		}
	}


	public int livesCountEndless{
		get{
			return PlayerPrefs.GetInt(idLivesCountEndless	, GameDataContainer.maxLives);
		}
		set{
			PlayerPrefs.SetInt(idLivesCountEndless , value);
		}
	}
	
	public double lastLifeTimeEndless{
		get{
			try{
				string val = PlayerPrefs.GetString(idLastLifeTimeEndless, "p");
				double t = Utility.GetUnixTimestamp();
				
				if (val != "p")
					double.TryParse (val, out t);
				else
					lastLifeTimeEndless = t;
				
				return t;
			}
			catch (Exception e)
			{
				return 0;
			}
		}
		set{
			PlayerPrefs.SetString(idLastLifeTimeEndless , value.ToString());
		}
	}

	
	
	private void Awake()
	{
		encoding = new System.Text.UTF8Encoding();
		
		// While the stored flag is 0, every PlayerPrefs key is deleted, including keys written by
		// other code, and then the defaults are written. The flag is raised to 1 only after
		// DeleteAll, since DeleteAll would erase it too.
		if (defaultValuesLoaded == 0)
		{
			 PlayerPrefs.DeleteAll();
			 SetDefaultValues();

			defaultValuesLoaded = 1;
		}
	}
	
	
	
	private void SetDefaultValues()
	{
		StateIsSaved = 0;
		livesCountRegular = GameDataContainer.maxLives;
		livesCountEndless = GameDataContainer.maxLives;
	}
	
	
	/// <summary>
	/// Writes the object as XML into a memory stream and turns the bytes into a string with the
	/// UTF-8 encoding created in Awake. Any exception is logged rather than thrown.
	/// </summary>
	private string SerializeData<T>( T data ) where T : class
	{
		try{	
			
			xs = new System.Xml.Serialization.XmlSerializer(typeof(T));
			ms=new System.IO.MemoryStream();
			xs.Serialize(ms, data );
			byteData = ms.ToArray();

			serData = encoding.GetString(byteData);
		}
		catch (Exception e)
		{
			Debug.LogError("Serialization Error 1:  " + e.ToString());
		}
		return serData;
	}
	
	private T DeserializeData<T>( string data ) where T : class
	{
		T obj = null;
		try	{
			
			byteData = encoding.GetBytes(data);
			ms = new System.IO.MemoryStream(byteData);
			xs = new System.Xml.Serialization.XmlSerializer(typeof(T));

			System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
			// A null XmlResolver stops the reader from fetching external resources, such as DTDs,
			// while it parses the saved string.
			readerSettings.XmlResolver = null;
			
			obj = xs.Deserialize(System.Xml.XmlReader.Create(ms, readerSettings)) as T;
		}
		catch (Exception e)
		{
			Debug.LogError("Deserialization Error 2: " + e.ToString());
		}
		
		return obj;	
	}
	
}
