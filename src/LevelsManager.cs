/*
 * Holds a fixed table of championship level settings and hands one entry out by level number.
 * LevelSettings describes a level: a style for each lap, the lap count, a coin amount, four
 * per-style MaxV values, two world-record values and an AISettings for each of two computer
 * opponents. ChampionshipLevelsSettings builds the table once as a static array, and GetSettings
 * clamps the requested level into the array's range, so every int maps to some entry. Callers get
 * the same instance that sits in the table, not a copy, so writing to its fields changes that
 * level for every later caller.
 */
#pragma warning disable 0219

using UnityEngine;

/// <summary>
/// Plain data holder with public fields and no logic; every instance in this file is filled by an
/// object initializer in the championship table.
/// </summary>
public class LevelSettings 
{
	/// <summary>
	/// One style per slot; in every table entry this array's length equals lapsCount and the length
	/// of both opponents' averageSpeed arrays.
	/// </summary>
	public SwimmingStyle[] swimmingStyles;
	/// <summary>
	/// The table uses 2, 4 or 8, always matching the swimmingStyles length.
	/// </summary>
	public int lapsCount;
	/// <summary>
	/// The table uses 200, 500, 1000 and 1700, with 1700 only on the first of the two all-Butterfly
	/// eight-lap entries.
	/// </summary>
	public int coins;

	/// <summary>
	/// Each entry sets all four MaxV values even when it swims a single style; index 0 is all
	/// Freestyle yet still sets backstrokeMaxV to 187.
	/// </summary>
	public float backstrokeMaxV;
	public float breaststrokeMaxV;
	public float butterflyMaxV;
	public float freestyleMaxV;

	/// <summary>
	/// Both record values are kept per level; in every table entry the women's value is the larger,
	/// for example 20.30 against 23.25 at index 0.
	/// </summary>
	public float mensWorldRecord;
	public float womensWorldRecord;

	/// <summary>
	/// The first opponent's settings; each table entry builds its own AISettings instance for AI1
	/// and another for AI2.
	/// </summary>
	public AISettings AI1;
	/// <summary>
	/// AI2 is a separate object even where its values match AI1, as with the identical averageSpeed
	/// arrays in the last four entries.
	/// </summary>
	public AISettings AI2;
}

/// <summary>
/// Per-opponent values for one level: three equipment numbers, jumpDelay, one averageSpeed per
/// style slot and a Turns value.
/// </summary>
public class AISettings
{
	/// <summary>
	/// cup, goggles and suit rise by tier in the table: 1 in the first four levels, 2 from index 4
	/// to 9, and 3 or 4 in the last five.
	/// </summary>
	public int cup;
	public int goggles;
	public int suit;
	
	/// <summary>
	/// The table uses values from 0.1 to 0.7; the widest spread, 0.3 to 0.7, is in the first four
	/// levels.
	/// </summary>
	public float jumpDelay;

	/// <summary>
	/// Written in the table as value * 60 / 12f, which is the value times 5: 15 * 60 / 12f first
	/// multiplies as ints to 900, then divides by 12f to give 75f, while 15.2f * 60 / 12f gives
	/// about 76f.
	/// </summary>
	public float[] averageSpeed;
	/// <summary>
	/// kWorst appears only for AI1 at index 0, and every opponent from index 9 onward uses kBest.
	/// </summary>
	public Turns turns;
}

/// <summary>
/// Static owner of the championship table; the array is private, so GetSettings is the only way to
/// reach its entries.
/// </summary>
public static class ChampionshipLevelsSettings
{
	/// <summary>
	/// Fifteen entries, index 0 to 14, read by level number through GetSettings. Lap counts run 2
	/// for indices 0 to 3, 4 for 4 to 8, 8 at index 9, 2 again at index 10, and 8 for 11 to 14. The
	/// array is built once before the class is first used, and no code here replaces its entries.
	/// </summary>
	static LevelSettings[] championshipLevelsSettings = new LevelSettings[]
	{
		new LevelSettings()
		{
			// Entries at indices 3, 7 and 13 size this array without listing styles, so each of
			// their slots holds the SwimmingStyle default value rather than a chosen style.
			swimmingStyles = new SwimmingStyle[2] {SwimmingStyle.Freestyle, SwimmingStyle.Freestyle},
			lapsCount = 2,
			coins = 200,

			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191f,
			freestyleMaxV = 230.81f,

			mensWorldRecord = 20.30f,
			womensWorldRecord = 23.25f,

			AI1 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,

				averageSpeed = new float[2] {15 * 60 / 12f, 15 * 60 / 12f},
				turns = Turns.kWorst,
				jumpDelay = 0.5f
			},
			AI2 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,

				averageSpeed = new float[2] {15.2f * 60 / 12f, 15.2f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.7f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[2] {SwimmingStyle.Breaststroke, SwimmingStyle.Breaststroke},
			lapsCount = 2,
			coins = 200,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 183.70f,
			butterflyMaxV = 191f,
			freestyleMaxV = 207f,
			
			mensWorldRecord = 25.25f,
			womensWorldRecord = 28.08f,
			
			AI1 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15 * 60 / 12f, 15.8f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.3f
			},
			AI2 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15.4f * 60 / 12f, 15.4f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.6f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[2] {SwimmingStyle.Butterfly, SwimmingStyle.Butterfly},
			lapsCount = 2,
			coins = 200,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 207f,
			freestyleMaxV = 207f,
			
			mensWorldRecord = 21.8f,
			womensWorldRecord = 24.38f,
			
			AI1 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15 * 60 / 12f, 15.8f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.3f
			},
			AI2 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15.4f * 60 / 12f, 15.4f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.6f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[2],
			lapsCount = 2,
			coins = 200,
			
			backstrokeMaxV = 207f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191f,
			freestyleMaxV = 207f,

			mensWorldRecord = 22.61f,
			womensWorldRecord = 25.7f,

			AI1 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15 * 60 / 12f, 15.8f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.3f
			},
			AI2 = new AISettings()
			{
				cup = 1,
				goggles = 1,
				suit = 1,
				
				averageSpeed = new float[2] {15.4f * 60 / 12f, 15.4f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.6f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[4] {SwimmingStyle.Butterfly, SwimmingStyle.Backstroke, SwimmingStyle.Breaststroke, SwimmingStyle.Freestyle},
			lapsCount = 4,
			coins = 500,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167,
			butterflyMaxV = 191,
			freestyleMaxV = 207,

			mensWorldRecord = 50.71f,
			womensWorldRecord = 57.74f,

			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {15.8f * 60 / 12f, 15.4f * 60 / 12f, 15 * 60 / 12f, 14.6f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.1f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {15 * 60 / 12f, 15 * 60 / 12f, 15.8f * 60 / 12f, 15.8f * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.1f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[4] {SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle},
			lapsCount = 4,
			coins = 500,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167,
			butterflyMaxV = 191,
			freestyleMaxV = 207,
			
			mensWorldRecord = 44.94f,
			womensWorldRecord = 51.01f,
			
			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {16 * 60 / 12f, 16 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {17 * 60 / 12f, 17 * 60 / 12f, 16 * 60 / 12f, 16 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[4] {SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly},
			lapsCount = 4,
			coins = 500,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167,
			butterflyMaxV = 191,
			freestyleMaxV = 207,
			
			mensWorldRecord = 48.48f,
			womensWorldRecord = 55.05f,
			
			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {17 * 60 / 12f, 17 * 60 / 12f, 16 * 60 / 12f, 16 * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {17 * 60 / 12f, 17 * 60 / 12f, 15 * 60 / 12f, 15 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[4],
			lapsCount = 4,
			coins = 500,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191f,
			freestyleMaxV = 207f,
			
			mensWorldRecord = 48.94f,
			womensWorldRecord = 55.23f,
			
			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {15 * 60 / 12f, 16 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {17 * 60 / 12f, 17 * 60 / 12f, 16 * 60 / 12f, 16 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[4] {SwimmingStyle.Breaststroke, SwimmingStyle.Breaststroke, SwimmingStyle.Breaststroke, SwimmingStyle.Breaststroke},
			lapsCount = 4,
			coins = 1000,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191f,
			freestyleMaxV = 207f,
			
			mensWorldRecord = 55.61f,
			womensWorldRecord = 62.70f,
			
			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {16 * 60 / 12f, 16 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f},
				turns = Turns.kAverage,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[4] {15 * 60 / 12f, 15 * 60 / 12f, 16 * 60 / 12f, 16 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[8] {SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Backstroke, SwimmingStyle.Backstroke, SwimmingStyle.Breaststroke, SwimmingStyle.Breaststroke, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle},
			lapsCount = 8,
			coins = 1000,
			
			backstrokeMaxV = 171.73f,
			breaststrokeMaxV = 153.37f,
			butterflyMaxV = 175.3f,
			freestyleMaxV = 190.09f,

			mensWorldRecord = 109.63f,
			womensWorldRecord = 124.6f,

			AI1 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[8] {16 * 60 / 12f, 16 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f, 17 * 60 / 12f, 18 * 60 / 12f, 18 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.3f
			},
			AI2 = new AISettings()
			{
				cup = 2,
				goggles = 2,
				suit = 2,
				
				averageSpeed = new float[8] {17 * 60 / 12f, 17 * 60 / 12f, 18 * 60 / 12f, 18 * 60 / 12f, 18 * 60 / 12f, 18 * 60 / 12f, 19 * 60 / 12f, 19 * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.3f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[2] {SwimmingStyle.Freestyle, SwimmingStyle.Freestyle},
			lapsCount = 2,
			coins = 1000,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167,
			butterflyMaxV = 191,
			freestyleMaxV = 230.81f,

			mensWorldRecord = 20.3f,
			womensWorldRecord = 23.25f,

			AI1 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 3,
				
				averageSpeed = new float[2] {19 * 60 / 12f, 19.2f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.3f
			},
			AI2 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 3,
				
				averageSpeed = new float[2] {19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.3f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[8] {SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly},
			lapsCount = 8,
			coins = 1700,

			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 172.79f,
			freestyleMaxV = 207f,

			mensWorldRecord = 109.11f,
			womensWorldRecord = 120.78f,

			AI1 = new AISettings()
			{
				cup = 4,
				goggles = 4,
				suit = 3,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 4,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.3f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[8] {SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly, SwimmingStyle.Butterfly},
			lapsCount = 8,
			coins = 1000,

			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 172.79f,
			freestyleMaxV = 207f,

			mensWorldRecord = 109.11f,
			womensWorldRecord = 120.78f,

			AI1 = new AISettings()
			{
				cup = 4,
				goggles = 4,
				suit = 3,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 4,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.1f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[8],
			lapsCount = 8,
			coins = 1000,

			backstrokeMaxV = 175.55f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191,
			freestyleMaxV = 207,

			mensWorldRecord = 106.11f,
			womensWorldRecord = 120.03f,

			AI1 = new AISettings()
			{
				cup = 4,
				goggles = 4,
				suit = 3,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 4,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.1f
			}
		},
		new LevelSettings()
		{
			swimmingStyles = new SwimmingStyle[8] {SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle, SwimmingStyle.Freestyle},
			lapsCount = 8,
			coins = 1000,
			
			backstrokeMaxV = 187f,
			breaststrokeMaxV = 167f,
			butterflyMaxV = 191,
			freestyleMaxV = 179.87f,

			mensWorldRecord = 99.37f,
			womensWorldRecord = 111.17f,

			AI1 = new AISettings()
			{
				cup = 4,
				goggles = 4,
				suit = 3,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.2f
			},
			AI2 = new AISettings()
			{
				cup = 3,
				goggles = 3,
				suit = 4,
				
				averageSpeed = new float[8] {19 * 60 / 12f, 18.2f * 60 / 12f, 18.6f * 60 / 12f, 18.4f * 60 / 12f, 18 * 60 / 12f, 19.6f * 60 / 12f, 19.2f * 60 / 12f, 19.4f * 60 / 12f},
				turns = Turns.kBest,
				jumpDelay = 0.1f
			}
		}
	};

	/// <summary>
	/// Returns the entry for a level, clamping out-of-range numbers to the nearest end instead of
	/// throwing.
	/// </summary>
	public static LevelSettings GetSettings(int Level)
	{
		// With 15 entries the clamp range is 0 to 14: level -3 reads index 0, level 7 reads index
		// 7, and level 20 reads index 14, so every level past 14 shares the last entry.
		return championshipLevelsSettings[Mathf.Clamp(Level, 0, championshipLevelsSettings.Length - 1)];
	}
}
