/*
 * Plain data classes with no logic. They hold identity-check results, follower and mail lists with
 * paging counts, star-core game levels, another user's profile, and a site match between a winner
 * and a challenger.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdentityVerification
{
    public int age;
    public string birthday;
    public string city;
    public string county;
    public string idNo;
    public string name;
    public string province;
    public string respCode;
    public string respMessage;
    public string sex;
}
public class FollowingList
{
    public int totalCount;
    public int totalPage;
    public int totalOnline;
    public OtherInfo[] list;
}
public class StarCoreGameInfo
{
    public string gmt_today_level;
    public int[] levels;
    public int today_level;
}

public class PersonalUserInfo
{
    public LocationInfo location;
    public int follow_status;
    public int win_num;
    public string username;
    public string avatar;
    /// <summary>
    /// List of the user's pets. PetInfo is declared elsewhere.
    /// </summary>
    public List<PetInfo> pets;
    public LocationMatch site_match;
    public int fail_num;
    public int follower_num;
    public StarCoreGameInfo starCoreGame;

}

public class LocationMatch
{
    public int brill_max;
    public StarLocationUserInfo winner;
    public StarLocationUserInfo challenger;
    public int winner_brill;
    public int winner_cd;
    public int challenger_brill;
    public int challenger_cd;
    public bool finished;
    public int winner_init_pop;
    public int challenger_init_pop;
    /// <summary>
    /// A jagged array, so each inner row can have its own length.
    /// </summary>
    public int[][] brills;
    public bool success;
    public int winner_star;
    public int challenger_star;
    public string site_name;


}
public class MailList
{
    public int totalCount;
    public int totalPage;
    public int totalOnline;
    public List<MailInfo> list;
}
