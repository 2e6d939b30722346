/// <summary>
/// Serializable stage record; the constructor starts place at -1 and bestTime at 0, and settings
/// reads the clamped championship entry for level.
/// </summary>
[System.Serializable]
public struct StageVal 
{
	public int level;
	public int place;

	public float bestTime;
	
	
	public StageVal(int level){
		this.level = level;
		this.place = -1;
		this.bestTime = 0f;
		
	}

    public override string ToString()
    {
        return string.Format("[StageVal] Level:{0} Place:{1}", level, place);
    }

	public LevelSettings settings {
		get { 
			return ChampionshipLevelsSettings.GetSettings(level);
		}
	}
}
