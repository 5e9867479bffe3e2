/// <summary>
/// Kinds of boost: a speed boost or slowed time.
/// </summary>
public enum boostType
{speed, slowTime}
