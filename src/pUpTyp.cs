/// <summary>
/// The kind of a power-up, as pUpModel keeps it.
/// </summary>
public enum pUpTyp
{
}
