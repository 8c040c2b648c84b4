/// <summary>
/// Kind of track cell.
/// </summary>
public enum enCellType
{
	Run,
	Broken_Bridge
}
