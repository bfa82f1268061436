/*
 * Keeps the logged-in user's info, item list and newly seen items as static state, and raises
 * events when they change. SetUserInfo must run first, because GetCoin, SetCoins, SetBagSpace and
 * ConsumeCoin read userInfo without a null check. SetUserInfo then starts the map and InitSocket,
 * which asks the server for the chat address and opens the "chat" socket. InitSocket also listens
 * for game notifications and loads the first item list. The Refresh methods query the server and
 * pass the result to the matching setter. RefreshItems compares the new list against the old one
 * first, to find items that were not held before.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;
using Google.Protobuf;
using System;

public class DataMain : MonoBehaviour
{
    public static UserInfo userInfo;
    public static List<UserItem> items;

    /// <summary>
    /// Items from a refresh that had no match in the previous list. They stay here until
    /// DeleteNewItemFlag removes them.
    /// </summary>
    public static List<UserItem> newItems = new List<UserItem>(50);

    public static event UnityAction<CoinType, int> onCoinsUpdate;
    public static event UnityAction<UserItem> onItemsUpdate;

    public static event Action OnItemUpdate;
    public static event Action OnPetUpdate;

    public static event Action<bool> OnCoinsUpdate;
    public static event Action OnBagSpaceUpdate;
    public static event Action OnItemsUpdate;
    public static bool levelup = false;


    public static void SetUserInfo(UserInfo info)
    {
        userInfo = info;
        // userInfo is assigned before StartUp and InitSocket run, so anything they trigger can
        // already read it.
        MapMain.instance.StartUp();
        InitSocket();

    }

    public static void InitSocket()
    {
        ServerMain.Send<System_Server_ImResponse>(new System_Server_ImRequest(), (re) =>
        {
            // The chat client is created only when this reply arrives, with the IP and port the
            // server returns.
            SocketMain.NewClient("chat", re.resultData.public_ip, re.resultData.port);
        }, true, null);

        SocketMain.AddListener<Im.GameNotification>((Im.GameNotification response) =>
        {
            switch (response.Type)
            {
                // StarFriendChallenge notifications are ignored here; every other type shows its
                // Content as a message.
                case Im.GameNotificationType.StarFriendChallenge:
                    break;
                default:
                    UIMain.ShowMessage(response.Content);
                    break;
            }
        });

        ServerMain.Send<Items_QueryResponse>(new Items_QueryRequest { }, (m) =>
        {
            // Unlike SetItems, this first load stores the list without raising OnItemsUpdate.
            items = m.resultData.list;
        });
    }

    public static void AddStar(int num)
    {
    }


    public static void SetCoins(List<int[]> coins)
    {
        // A reply without a coin list leaves the stored coins as they are.
        if (coins == null)
        {
            return;
        }
        // Listeners get OnCoinsUpdate first, then RefreshCoins broadcasts COINS_REQUEST to the Lua
        // EventManager.
        userInfo.coins = coins;
        OnCoinsUpdate?.Invoke(true);
        RefreshCoins();
    }

    /// <summary>
    /// 更新items
    /// </summary>
    /// <param name="_items"></param>
    public static void SetItems(List<UserItem> _items)
    {
        items = _items;
        LogManager.DebugLogError("SetItems");
        OnItemsUpdate?.Invoke();
    }


    /// <summary>
    /// 刷新钱
    /// </summary>
    public static void RefreshCoins()
    {
        LuaFramework.Util.CallMethod("EventManager", "Brocast", "COINS_REQUEST");
    }

    
    /// <summary>
    /// 刷新自己的资料
    /// </summary>
    /// <param name="action"></param>
    public static void RefreshUsersInfo(Action action)
    {
        ServerMain.Send<Users_InfoResponse>(new Users_InfoRequest { token = ServerMain.auth.token, uid = ServerMain.auth.uid }, (m) =>
        {
            SetCoins(m.resultData.coins);
            if (action != null)
            {
                action();
            }
        });
    }

    public static void RefreshBagspace()
    {
        LogManager.DebugLogError("RefreshBagSpace");
        // Sends the same request as RefreshUsersInfo, but only bag_max_conf is taken from the
        // reply.
        ServerMain.Send<Users_InfoResponse>(new Users_InfoRequest { token = ServerMain.auth.token, uid = ServerMain.auth.uid }, m =>
        {
            SetBagSpace(m.resultData.bag_max_conf);
        });

    }

    public static void SetBagSpace(int bagmax)
    {
        userInfo.bag_max_conf = bagmax;
        OnBagSpaceUpdate?.Invoke();
    }

    /// <summary>
    /// 刷新items
    /// </summary>
    public static void RefreshItems()
    {
        LogManager.DebugLogError("RefreshItems");
        ServerMain.Send<Items_QueryResponse>(new Items_QueryRequest { }, (m) =>
        {
            LogManager.DebugLogError("Items_QueryRequest");
            foreach (var item in m.resultData.list)
            {
                // items must already be loaded. A held item matches when the id is equal and
                // either both are type 1 with equal brill[0] and brill[1], or both are type 2. Any
                // other type never matches, so it always counts as new. Example: held id 5, type
                // 1, brill [1,2] against incoming id 5, type 1, brill [1,3] gives no match, so the
                // item is added to newItems.
                if (items.Find(held => held.id == item.id
                    && ((held.type == 1 && item.type == 1 && held.brill[0] == item.brill[0] && held.brill[1] == item.brill[1]) || (held.type == 2 && item.type == 2))) == null)
                {
                    newItems.Add(item);
                }
            }

            // The list is replaced only after the loop, so the comparison runs against the
            // previous list.
            SetItems(m.resultData.list);
        }, true, null);
    }


    public static void DeleteNewItemFlag(UserItem userItem)
    {
        PersonalLog.Eric("DeleteNewItemFlag:    -------------------   " + userItem);
        if (newItems.Contains(userItem))
        {
            // Remove takes out only the first equal entry.
            newItems.Remove(userItem);
        }
    }

    public static int LadderID
    {
        get
        {
            // Returns 0 until user info has been set.
            if (userInfo == null)
            {
                return 0;
            }
            // With fewer than three path entries the last one is used; for example, [4, 9] gives
            // 9.
            if (userInfo.location.regionPath.Length < 3)
            {
                return userInfo.location.regionPath[userInfo.location.regionPath.Length - 1];
            }
            // A third entry from the listed values wins over the last entry. For example, [1, 2,
            // 248, 300] gives 248, while [1, 2, 250, 300] gives 300.
            switch (userInfo.location.regionPath[2])
            {
                case 247:
                case 248:
                case 255:
                case 268:
                case 279:
                case 280:
                    return userInfo.location.regionPath[2];
                default:
                    return userInfo.location.regionPath[userInfo.location.regionPath.Length - 1];
            }
        }
    }


    /// <summary>
    /// 处理通用扣钱
    /// </summary>
    /// <param name="consumetype"></param>
    /// <param name="coinType"></param>
    /// <param name="_num"></param>
    /// <param name="call"></param>
    public static void ConsumeCoin(int consumetype, CoinType coinType, int _num, Action call)
    {
        // The check uses the locally stored balance. GetCoin returns -1 for an unknown coin, so a
        // non-negative cost then takes the else branch without asking the server.
        if (GetCoin(coinType) >= _num)
        {
            PersonalLog.Eric("ConsumeCoin:" + _num);
            ServerMain.Send<users_consumeCoinResponse>(new users_consumeCoinRequest { coin_id = (int)coinType, num = _num, type = consumetype }, (response) =>
            {
                // call runs only after the coins from the server reply have been stored and
                // announced.
                DataMain.SetCoins(response.resultData.coins);

                call();
            }, true, null);
        }
        else
        {
            // Too few stars opens the exchange UI through a Lua broadcast. Any other coin shows
            // its configured name followed by translated text.
            if (coinType == CoinType.Star)
            {
                LuaFramework.Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "exchange");
            }
            else
            {
                UIMain.ShowMessage(ConfigMain.Coin[(int)coinType].name + TranslateNMain.T("DATAMAIN_03"));
            }
        }
    }

    public static string GetItemName(int id)
    {
        // Drop ids and unknown ids both give an empty name.
        switch (GetItemIDType(id))
        {
            case ItemIDType.Unknown:
                return "";
            case ItemIDType.Coin:
                return ConfigMain.Coin[id].name;
            case ItemIDType.Item:
                return ConfigMain.Item[id].name;
            default:
                return "";
        }
    }

    public static ItemIDType GetItemIDType(int id)
    {
        // The ranges leave gaps: for example, 500 or 6000 return Unknown.
        if (id > 0 && id <= 100)
            return ItemIDType.Coin;
        else if (id > 1000 && id <= 5000)
            return ItemIDType.Drop;
        else if (id > 10000 && id <= 100000)
            return ItemIDType.Item;
        else
            return ItemIDType.Unknown;
    }

    public static int GetCoin(CoinType type)
    {
        if (userInfo.coins == null)
        {
            return -1;
        }

        // Only the first entry whose [0] equals the coin type's value is used, and its [1] is
        // returned. For example, coins [[3,120],[5,7]] with type 5 give 7.
        List<int[]> tempList = userInfo.coins.FindAll(m => m[0] == (int)type);

        if (tempList.Count > 0)
        {
            return tempList[0][1];
        }
        else
        {
            return -1;
        }
    }


}
