/// <summary>
/// SceneChanger.Param for a level scene: the play mode and the result of this one play, which the
/// level fills in and the result scenes read.
/// </summary>
public class ParamGame
{
	public enum Mode
	{
		Play,
	}

	private Mode mode;

	/// <summary>Callers replace it with a clone of the saved result; a fresh one is empty.</summary>
	public LevelResultInfo OneTimesLevelResult {get; set;}

	public ParamGame(Mode mode)
	{
		this.mode = mode;
		OneTimesLevelResult = new LevelResultInfo();
	}
}
