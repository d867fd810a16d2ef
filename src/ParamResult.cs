/// <summary>
/// SceneChanger.Param for the failed result: why the level failed and the result of that play.
/// </summary>
public class ParamResult
{
	public enum Failed
	{
		Failed,
		TimeUp,
		TooBad,
		TooMuch,
	}

	public Failed FailedNumber {get; private set;}

	public LevelResultInfo OneTimesLevelResult {get; set;}

	public ParamResult(Failed failed)
	{
		FailedNumber = failed;
		OneTimesLevelResult = new LevelResultInfo();
	}
}
