/// <summary>
/// SceneChanger.Param for the main menu: which contents it opens with.
/// </summary>
public class ParamMainMenu
{
	public enum Contents
	{
		Title,
		SelectArea,
		SelectLevel,
		Options,
	}

	public Contents ContentsNumber {get; private set;}

	public ParamMainMenu(Contents contents)
	{
		ContentsNumber = contents;
	}
}
