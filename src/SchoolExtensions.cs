/// <summary>
/// Extension methods on School: one maps each element to the element it returns as support, and the
/// other gives each element a one-character label.
/// </summary>
public static class SchoolExtensions
{
    /// <summary>
    /// The five named values form one cycle: Gold to Earth to Fire to Wood to Water and back to
    /// Gold. Any other value gives Unknown.
    /// </summary>
    public static School GetSupportElements(this School school)
    {
        switch (school)
        {
            case School.Gold:
            return School.Earth;
            case School.Wood:
            return School.Water;
            case School.Water:
            return School.Gold;
            case School.Fire:
            return School.Wood;
            case School.Earth:
                return School.Fire;
            default:
            return School.Unknown;
        }
    }

    /// <summary>
    /// Any value outside the five named ones gives the English word "Unknown".
    /// </summary>
    public static string ToWord(this School school)
    {
        switch (school)
        {
            case School.Gold:
                return "金";
            case School.Wood:
                return "木";
            case School.Water:
                return "水";
            case School.Fire:
                return "火";
            case School.Earth:
                return "土";
            default:
                return "Unknown";
        }
    }
}
