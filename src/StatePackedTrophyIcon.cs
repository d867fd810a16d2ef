/// <summary>
/// Sprite states of the trophy icon, best first (the order AreaButton.SetTrophy uses).
/// </summary>
public enum StatePackedTrophyIcon
{
	Platina,
	Gold,
	Silver,
	Bronze,
}
