/// <summary>
/// Carries the player's bag items along with the star-soul merge game state.
/// </summary>
public class StarCoreData
{
    public ItemInfo[] items; //玩家背包道具
    public StarCoreGameInfo starCoreGame; //怪兽星魂合体游戏
}
