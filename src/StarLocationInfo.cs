/// <summary>
/// 星位，星星核
/// </summary>
public class StarLocationInfo
{
    public string id;
    public string name;
    public int status;
    public int rank;
    public string site_name;
    public int brill_max;
    public StarLocationUserInfo winner;
    public StarLocationUserInfo challenger;

    /// <summary>
    /// The match at this location.
    /// </summary>
    public LocationMatch match;

    public int challenger_star;
    public int challenger_init_pop;
    public int winner_init_pop;
}
