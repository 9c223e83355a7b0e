using UnityEngine;
using System;

/// <summary>
/// Map for official Maneuvers
/// </summary>
[CreateAssetMenu]
public class OfficialManeuversMap : ScriptableObject
{

	/// <summary>
	/// Pairs an AerobaticFigure with the playBoxID string that identifies it.
	/// </summary>
	[Serializable]
	public class OfficialManeuverMap
	{

		/// <summary>
		/// Figure of this Maneuver
		/// </summary>
		public AerobaticFigure figure;

		/// <summary>
		/// identifier for this maneuver
		/// </summary>
		public string playBoxID;

		
	}

	/// <summary>
	/// Map tables of each figure
	/// </summary>
	public OfficialManeuverMap[] figures;

}
