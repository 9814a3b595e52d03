/*
 * Runs a timed ship rental that outlives scene loads through a static instance. Action_Rent stores
 * the expiry and pack in PlayerPrefs and boosts the rented ship's power values, and Start resumes
 * a stored rental after a restart. Update counts down against the time from TimeFromToGoogle until
 * Out_date puts the saved values back. Handle_MiniRentPack and HandleLiveOps only record an offer
 * and raise a GAMESTATE flag.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using AbiClientLib.Data;

public class Rentmanager: MonoBehaviour {

	public static Rentmanager instance = null;
	public static TimeSpan _time_remaing;
	public DateTime _S_time_remaing;
	public Mini_RentPack _current_minirent = new Mini_RentPack();
	public LiveOps currentLiveOps = new LiveOps();

	public static bool _is_count_time = false;
	/// <summary>
	/// Mirrors the remaining whole seconds every frame.
	/// </summary>
	public int a;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	public void Start()
	{
		// IS_RENT is 2 only between Action_Rent and Out_date.
		if (PlayerPrefs.GetInt("IS_RENT") == 2)
		{
			// With no stored expiry the default is now, so the remaining time starts at 0 and the
			// rental ends within a couple of frames.
			_S_time_remaing = ReadTimestamp("TimeForRent", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
			Debug.Log("day s_time" + _S_time_remaing);

			Debug.Log("day s_now" + Singleton<TimeFromToGoogle>.Instance.Now());

			_time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();
			Debug.Log((Singleton<TimeFromToGoogle>.Instance.Now() - Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(60)).TotalSeconds);
			_current_minirent = JsonUtility.FromJson<Mini_RentPack>(PlayerPrefs.GetString("INFOR_RENT_PACK"));
			_is_count_time = true;
		}
	}

	void Update()
	{
		a = (int)_time_remaing.TotalSeconds;
		if (_is_count_time)
		{
			// The test uses the value from the previous frame, so Out_date runs on the first frame
			// after the recomputed time has gone negative.
			if (_time_remaing.TotalSeconds >= 0)
			{

				_time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();
			}
			else
			{
				Out_date();
			}
		}
	}
	public void Handle_MiniRentPack(Mini_RentPack _minirentpack)
	{
		// A reference set to 1 marks a pack that is rented now. Out_date sets it back to 0, so the
		// pack can be offered again.
		if (_minirentpack._reference != string.Empty && PlayerPrefs.GetInt(_minirentpack._reference) != 1)
		{
			GAMESTATE._has_rentpack = 1;
			_current_minirent = _minirentpack;
		}
	}
	public void Action_Rent(int TimeForRent)
	{
		Debug.Log("rent");
		_S_time_remaing = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(TimeForRent);
		WriteTimestamp("TimeForRent", _S_time_remaing);
		_time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();
		string _jsonRentPackData = JsonUtility.ToJson(_current_minirent);
		PlayerPrefs.SetString("INFOR_RENT_PACK", _jsonRentPackData);
		PlayerPrefs.SetInt("IS_RENT", 2);
		PlayerPrefs.SetInt(_current_minirent._reference, 1);
		// These PlayerPrefs keys grant the rented ship's power while the rental lasts. Out_date
		// puts back the ship's own values, kept here.
		PlayerPrefs.SetInt("RentLimitPower", PlayerPrefs.GetInt("LimitPower" + _current_minirent.index));
		PlayerPrefs.SetInt("RentPowerUpShip", PlayerPrefs.GetInt("PowerUpShip" + _current_minirent.index));
		// These two writes must follow the two saves above, or the ship's own values would be
		// lost.
		PlayerPrefs.SetInt("LimitPower" + _current_minirent.index, 3);
		PlayerPrefs.SetInt("PowerUpShip" + _current_minirent.index, 7);
		_is_count_time = true;
		GAMESTATE._has_rentpack = 0;
	}
	public void Out_date()
	{
		Debug.Log("Out_Date");
		PlayerPrefs.SetInt(_current_minirent._reference, 0);
		PlayerPrefs.SetInt("LimitPower" + _current_minirent.index, PlayerPrefs.GetInt("RentLimitPower"));
		PlayerPrefs.SetInt("PowerUpShip" + _current_minirent.index, PlayerPrefs.GetInt("RentPowerUpShip"));
		_is_count_time = false;
		PlayerPrefs.SetInt("IS_RENT", 0);
		_current_minirent = null;
		if (ItemManager.isInUpgrade == true)
			Singleton<IconPickUpgrade>.Instance.uiRentGun.SetActive(false);
	}
	DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		// The expiry is kept as DateTime.ToBinary text, and the stored "0" default means no
		// timestamp.
		long _long = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		if (_long == 0L)
			return defaultValue;
		return DateTime.FromBinary(_long);
	}

	void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}
	public void HandleLiveOps(LiveOps liveops)
	{
		if (PlayerPrefs.GetInt(liveops.referenceShip) != 0 && PlayerPrefs.GetInt(liveops.reference) != 1)
		{
			GAMESTATE.hasLiveOps = 1;
			currentLiveOps = liveops;
		}
	}
}
