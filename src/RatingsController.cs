/*
 * Averages per-part environmental and safety scores over the parts currently on the car. Start
 * parses the ratings text asset into a dictionary keyed by button texture name and publishes the
 * instance through Get. Recalculate, called by CarBuilderController after each change, averages
 * the matching entries into the values the getters return.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class RatingsController : MonoBehaviour {

	public TextAsset _ratingsAsset;
	Dictionary<string, Rating> _savedRatings;
	public CarBuilderController _cbc;

	int _lastSafetyRating = 3;
	int _lastEnvironmentalRating = 3;
	static RatingsController _self = null;

	/// <summary>
	/// Null until Start runs; the last instance started wins.
	/// </summary>
	static public RatingsController Get {
		get { return _self; }
	}

	public struct Rating
	{
		public int environmental;
		public int safety;
	}


	/// <summary>
	/// Needs the dictionary built in Start. Integer division truncates: safety 4, 5 and 4 give 13/3
	/// = 4. With no matching parts both scores fall back to 3.
	/// </summary>
	public void Recalculate()
	{
		_lastSafetyRating = 0;
		_lastEnvironmentalRating = 0;

		int safety = 0;
		int environment = 0;
		int count = 0;

		foreach(var part in _cbc._parts)
		{
			if( part._currentPrefabs != null && part._currentPrefabs.Count > 0 )
			{
				foreach( var meshPart in part._currentPrefabs )
				{
					Rating rating;
					if( _savedRatings.TryGetValue( meshPart._buttonTextureUp, out rating ) )
					{
						environment += rating.environmental;
						safety += rating.safety;
						count++;
					}
				}
			}
		}

		if( count > 0 )
		{
			_lastSafetyRating = safety/count;
			_lastEnvironmentalRating = environment/count;
		}
		else
		{
			_lastSafetyRating = 3;
			_lastEnvironmentalRating = 3;
		}
	}

	// Use this for initialization
	void Start () {

		_self = this;

		_savedRatings = new Dictionary<string, Rating>();

		string fullText = _ratingsAsset. text ;
		StringReader reader = new StringReader(fullText);

		while (reader.Peek() != -1) 
		{
			string s = reader.ReadLine ();

			if( s == string.Empty )
				continue;

			// A line like "WHEEL : E4 S2" yields key "WHEEL" after Trim, environmental 4 and
			// safety 2; each score is one digit.
			Match match = Regex.Match(s, @"(.+)\s*:\s*E(\d)\s*S(\d)");
			if( match.Success )
			{
				string key = match.Groups[1].Value.Trim();
				// After the assert, Dictionary.Add still throws on a duplicate key.
				DebugEx.Assert(!_savedRatings.ContainsKey( key ), "Ratings tried to add duplicate key:"+key );
				_savedRatings.Add( match.Groups[1].Value.Trim(), new Rating() { environmental = int.Parse( match.Groups[2].Value ), safety = int.Parse( match.Groups[3].Value ) } );
			}
			else
			{
				Debug.LogWarning( "Couldn't deduce rating from line: " + s );
			}

		}

	}

	public int GetEnvironmentalRating()
	{
		return _lastEnvironmentalRating;
	}

	public int GetSafetyRating()
	{
		return _lastSafetyRating;
	}

	public string GetCurrentScoreString()
	{
		return string.Format( "S{0} E{1}", _lastSafetyRating, _lastEnvironmentalRating );
	}
}
