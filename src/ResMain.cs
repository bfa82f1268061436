/*
 * Static helpers that put art on UI images and scene objects. Sprites come from the "icons" or
 * "icon_borders" atlases through the Lua res manager, or from Resources. Spine avatars and body
 * parts come from skeleton data in Resources, and 3D models come from "model/" asset bundles and
 * are copied under a parent. Remote images are downloaded from URLs and cached in
 * DownloadImagePool. Many loaders only map a small id, mostly 1 to 5, to an atlas name for
 * LoadIcon. The instance set in Awake hosts the download coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;
using LuaFramework;
using System;

public class ResMain : MonoBehaviour
{
    public static ResMain instance;

    /// <summary>
    /// 分别对应：（物品图片外）金、木、水、火、土
    /// </summary>
    private static string[] ITEM_SCHOOL_BG = { "school_yellow", "school_green", "school_blue", "school_red", "school_purple" };
    /// <summary>
    /// LoadItemBG indexes this list by quality id minus one. The artifact list is read only at
    /// index 0.
    /// </summary>
    private static string[] ITEM_QUALITY_BG = { "quality_putong", "quality_jingliang", "quality_youxiu", "quality_xiyou", "quality_wanmei" };
    private static string[] ITEM_ARTIFACT_QUALITY_BG = { "artifact_quality_putong", "artifact_quality_jingliang", "artifact_quality_youxiu", "artifact_quality_xiyou", "artifact_quality_wanmei" };

    /// <summary>
    /// Maps a URL to a list: the first element is the downloaded texture, and the later ones are
    /// the flag objects now showing it. An empty list means the download is still running. Each
    /// flag's name is set to its URL, so the flag can be found in that URL's list again.
    /// </summary>
    public static Dictionary<string, List<UnityEngine.Object>> DownloadImagePool = new Dictionary<string, List<UnityEngine.Object>>();

    public Sprite unknowIcon;

    public static string GetSchoolResName(int id)
    {
        // Ids 1 to 5 give the school suffix for avatar paths; any other id, including the default
        // 0, gives "base".
        switch (id)
        {
            case 1: return "music";
            case 2: return "act";
            case 3: return "dance";
            case 4: return "art";
            case 5: return "sports";
            default: return "base";
        }
    }

    public static Spine.Unity.SkeletonGraphic LoadPetAvatar(int breed
        , GameObject go, int school = 0)
    {
        string name = ConfigMain.Pet[breed].image;
        Spine.Unity.SkeletonGraphic skeleton = go.AddComponent<Spine.Unity.SkeletonGraphic>();
        // For example, an image name "x" with school 2 loads "Avatar/x/x_act_SkeletonData".
        skeleton.skeletonDataAsset = Resources.Load<Spine.Unity.SkeletonDataAsset>("Avatar/" + name + "/" + name + "_" + GetSchoolResName(school) + "_SkeletonData");
        skeleton.Initialize(false);
        go.AddComponent<SpineGraphicAnim>();
        return skeleton;
    }

    public static void LoadPetAvatar3DAsync(int breed, Transform parent, Action<GameObject> action, bool isAutoUnload = true)
    {
        Load3DAsync(ConfigMain.Pet[breed].image, parent, action, isAutoUnload);
    }

    public static void LoadPetVfx3DAsync(string res, Transform parent, Action<GameObject> action, bool isAutoUnload = true)
    {
        Load3DAsync(res, parent, action, isAutoUnload);
    }

    /// <summary>
    /// 加载 model 文件
    /// </summary>
    public static void Load3DAsync(string res, Transform parent
        , Action<GameObject> action, bool isAutoUnload = true)
    {
        // The bundle is "model/" plus res, and the asset inside it is also named res. The first
        // loaded object is copied under parent. With isAutoUnload, the copy gets an
        // AutoUnloadBehaviour told the bundle name.
        var ab = "model/" + res;
        LuaHelper.GetResManager().LoadPrefab(ab, res, delegate (UnityEngine.Object[] objs)
        {
            LogManager.DebugLogError("1 Load3DAsync:" + objs);
            GameObject newObj = (objs[0] as GameObject).Copy(parent);
            ResetEditorShardr(newObj);
            if (isAutoUnload)
            {
                newObj.AddComponent<AutoUnloadBehaviour>().SetABName(ab);
            }
            if (action != null)
            {
                action(newObj);
            }
        });
    }

    public static AudioClip LoadPetSfx(string res)
    {
        return Resources.Load("Audio/faqi_tongyong") as AudioClip;
    }

    public static void LoadNPC3DAsync(string path, Transform parent
        , Action<GameObject> action)
    {
        // All NPCs come from the one "model/npc" bundle, with path as the asset name. No
        // auto-unload component is added.
        LuaHelper.GetResManager().LoadPrefab("model/npc", path, delegate (UnityEngine.Object[] objs)
        {
            GameObject newObj = (objs[0] as GameObject).Copy(parent);
            ResetEditorShardr(newObj);
            if (action != null)
                action(newObj);
        });
    }

    public static void LoadTreasureBoxAsync(string path, Transform parent
        , Action<GameObject> action)
    {
        // Works like LoadNPC3DAsync but loads from the "model/treasurebox" bundle.
        LuaHelper.GetResManager().LoadPrefab("model/treasurebox", path, delegate (UnityEngine.Object[] objs)
        {
            GameObject newObj = (objs[0] as GameObject).Copy(parent);
            ResetEditorShardr(newObj);
            if (action != null)
                action(newObj);
        });
    }

    /// <summary>
    /// 替换宠物装备
    /// </summary>
    public static void ChangeBodyPart(Spine.Skeleton sk, string assetPath, int part)
    {
        string part_name = "";
        // Part 0 is head, 1 body and 3 foot. Part 2 and any other value leave the skeleton
        // unchanged. The chosen name is used as a slot-name prefix.
        switch (part)
        {
            case 0:
                part_name = "head"; //头部
                break;
            case 1:
                part_name = "body"; //身体
                break;
            case 2:
                return; //翅膀
            case 3:
                part_name = "foot"; //脚部 
                break;
            default:
                return;
        }

        string skeletonPath = "Avatar/" + assetPath + "_SkeletonData";
        Spine.Unity.SkeletonDataAsset sd = Resources.Load<Spine.Unity.SkeletonDataAsset>(skeletonPath);
        if (sd == null)
        {
            LogManager.DebugLogError(skeletonPath + " is not found");
            return;
        }

        // A throwaway skeleton in setup pose supplies the new attachments, looked up by slot name.
        Spine.Skeleton tempSk = new Spine.Skeleton(sd.GetSkeletonData(true));
        foreach (Spine.Slot dest in sk.slots)
        {
            // This is a prefix match: part 0 changes every slot whose name begins with "head",
            // such as "head" or "head_hat".
            if (dest.data.name.StartsWith(part_name))
            {
                // A slot missing from the new data is logged and keeps its current attachment.
                if (tempSk.FindSlot(dest.data.name) == null)
                {
                    LogManager.DebugLogError(dest.data.name + " is not found");
                    continue;
                }
                Spine.Attachment mid = tempSk.FindSlot(dest.data.name).attachment;
                // For mesh attachments the renderer, size and UVs are copied onto the slot's copy;
                // anything else, or a missing source attachment, replaces the attachment outright,
                // which can clear it.
                if (mid != null && dest.attachment is Spine.MeshAttachment)
                {
                    // The skeleton data's attachment is shared by every skeleton made from it, so
                    // this skeleton's slot gets its own copy.
                    Spine.MeshAttachment mAtt = dest.attachment.Copy() as Spine.MeshAttachment;
                    dest.attachment = mAtt;
                    Spine.MeshAttachment tempAtt = mid as Spine.MeshAttachment;
                    mAtt.RendererObject = tempAtt.RendererObject;
                    mAtt.Height = tempAtt.Height;
                    mAtt.Width = tempAtt.Width;
                    mAtt.UVs = tempAtt.UVs;
                }
                else dest.attachment = mid;
            }
        }
    }

    public static void LoadBG(string name, Image img)
    {
        LoadImage("BG/" + name, img);
    }

    /// <summary>
    /// 加载图标
    /// </summary>
    public static void LoadIcon(string name, Image img)
    {
        // An empty name loads nothing, which is how the id-mapping loaders below skip ids they do
        // not know. A null name throws here.
        if (name.Length == 0) return;
        LuaHelper.GetResManager().LoadImageFromAtlas("icons", name, null, delegate (Sprite sprite)
        {
            // Unity's bool check is false for a destroyed Image, so a sprite that arrives late is
            // dropped.
            if (img)
            {
                img.sprite = sprite;
                img.enabled = true;
            }
        });
    }

    public static void LoadApproachMask(string name, Image img)
    {
        LoadImage("ApproachMask/" + name, img);
    }

    /// <summary>
    /// 加载头像
    /// </summary>
    public static void LoadHead(string name, Image img)
    {
        LoadImage("Pic/Head/" + name, img);
    }

    /// <summary>
    /// 加载物品图标
    /// </summary>
    public static void LoadItemIcon(ItemInfo item, Image img)
    {
        // Score 0 uses the plain icon name. Otherwise the score, capped at 5, is appended: res
        // "gem" with score 7 gives "gem5", and with score 3 gives "gem3".
        if (item.score == 0)
        {
            LoadIcon(ConfigMain.Item[item.conf].res, img);
        }
        else
        {
            LoadIcon(ConfigMain.Item[item.conf].res + Mathf.Min(item.score, 5), img);
        }

    }

    /// <summary>
    /// 通过物品ID加载物品图标
    /// </summary>
    public static void LoadItemIDIcon(int id, Image img)
    {
        LoadIcon(ConfigMain.Item[id].res, img);
    }

    /// <summary>
    /// 货币图标
    /// </summary>
    public static void LoadCurrIcon(int id, Image img)
    {
        // Ids 1 to 6 name currency icons. Any other id leaves the name empty, so LoadIcon does
        // nothing.
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "icons_coin"; //金豆
                break;
            case 2:
                iconName = "fabaojingliang";//法宝精炼
                break;
            case 3:
                iconName = "jinbi2" ; //金场币
                break;
            case 4:
                iconName = "key"; //夹层钥匙
                break;
            case 5:
                iconName = "fabaoyouxiu"; //法宝优秀
                break;
            case 6:
                iconName = "lottery_ticket"; //抽奖券
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载仅剩数量的图标-发法力使用（5个）
    public static void LoadRestTimeIcon(int id, Image img)
    {
        // Ids 1 to 5 pick an icon, and other ids leave the name empty so nothing loads.
        // LoaddaIcon, LoadssIcon, LoadBtnIcon, LoadKZIcon and LoadBotdownIcon work the same way.
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "jinfali";
                break;
            case 2:
                iconName = "mufali";
                break;
            case 3:
                iconName = "shuifali";
                break;
            case 4:
                iconName = "huofali";
                break;
            case 5:
                iconName = "tufali";
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载仅剩数量的图标-挑战使用（5个）
    public static void LoaddaIcon(int id, Image img)
    {
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "jin-da";
                break;
            case 2:
                iconName = "mu-da";
                break;
            case 3:
                iconName = "shui-da";
                break;
            case 4:
                iconName = "huo-da";
                break;
            case 5:
                iconName = "tu-da";
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载仅剩数量的图标-大师使用（5个）
    public static void LoadssIcon(int id, Image img)
    {
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "jin-ss";
                break;
            case 2:
                iconName = "mu-ss";
                break;
            case 3:
                iconName = "shui-ss";
                break;
            case 4:
                iconName = "huo-ss";
                break;
            case 5:
                iconName = "tu-ss";
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载按钮
    public static void LoadBtnIcon(int id, Image img)
    {
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "A-1";
                break;
            case 2:
                iconName = "A-2";
                break;
            case 3:
                iconName = "A-3";
                break;
            case 4:
                iconName = "A-4";
                break;
            case 5:
                iconName = "A-5";
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载对抗图标
    public static void LoadKZIcon(int id, Image img)
    {
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "b-1"; //金
                break;
            case 2:
                iconName = "b-2";//木
                break;
            case 3:
                iconName = "b-3"; //水
                break;
            case 4:
                iconName = "b-4"; //火
                break;
            case 5:
                iconName = "b-5"; //土
                break;
        }
        LoadIcon(iconName, img);
    }
    //加载对抗背包底部颜色图片
    public static void LoadBotdownIcon(int id, Image img)
    {
        string iconName = "";
        switch (id)
        {
            case 1:
                iconName = "challenge_fraction_bottom_gold"; //金
                break;
            case 2:
                iconName = "challenge_fraction_bottom_tree";//木
                break;
            case 3:
                iconName = "challenge_fraction_bottom_water"; //水
                break;
            case 4:
                iconName = "challenge_fraction_bottom_fire"; //火
                break;
            case 5:
                iconName = "challenge_fraction_bottom_soil"; //土
                break;
        }
        LoadIcon(iconName, img);
    }
    //挑战战胜
    public static int LoadKZid(int id)
    {
        // A fixed table over ids 1 to 5: 1 gives 4, 2 gives 1, 3 gives 5, 4 gives 3 and 5 gives 2.
        // Following it from 1 visits 4, 3, 5 and 2 and returns to 1, so each id appears once as a
        // result. Any other id gives 1.
        switch (id)
        {
            case 1: return 4;
            case 2: return 1;
            case 3: return 5;
            case 4: return 3;
            case 5: return 2;
        }
        return 1;
    }
    //被挑战者战胜
    public static int LoadBKZid(int id)
    {
        // A table over ids 1 to 5: 1 gives 5, 2 gives 4, 3 gives 2, 4 gives 1 and 5 gives 3. It
        // differs from LoadKZid's table for every id, and any other id gives 1.
        switch (id)
        {
            case 1: return 5;
            case 2: return 4;
            case 3: return 2;
            case 4: return 1;
            case 5: return 3;
        }
        return 1;
    }

    /// <summary>
    /// 加载物品校色
    /// </summary>
    public static void LoadItemSchoolBG(int school, Image img)
    {
        // Schools 1 to 5 map to indices 0 to 4. Zero and negative values are left as they are, so
        // 0 shows the same border as 1. Negative values and values above 5 fall outside the array
        // and throw.
        if (school >= 1) school--;
        LuaHelper.GetResManager().LoadImageFromAtlas("icon_borders", ITEM_SCHOOL_BG[school], null, delegate (Sprite sprite)
        {
            if (img != null)
            {
                img.sprite = sprite;
                img.enabled = true;
            }
        });
    }

    public static void LoadItemBG(int id, Image img, int type)
    {
        string res = "";
        // Type 2 always uses the first artifact border, whatever the id. Other types need id 1 to
        // 5, e.g. id 3 reads "quality_youxiu"; id 0 or an id above 5 throws.
        if (type == 2)
        {
            res = ITEM_ARTIFACT_QUALITY_BG[0];
        }
        else
        {
            res = ITEM_QUALITY_BG[id - 1];
        }

        LuaHelper.GetResManager().LoadImageFromAtlas("icon_borders", res, null, delegate (Sprite sprite)
        {
            if (img != null)
            {
                img.sprite = sprite;
                img.enabled = true;
            }
        });
    }

    /// <summary>
    /// 加载找属性图标
    /// </summary>
    public static void LoadAttributesIcon(int id, Image img)
    {
        string iconName = "";
        // Ids outside 1 to 5 return before any load. Otherwise the icon name is the id written as
        // a string.
        switch (id)
        {
            case 1:
                iconName = "1"; break;
            case 2:
                iconName = "2"; break;
            case 3:
                iconName = "3"; break;
            case 4:
                iconName = "4"; break;
            case 5:
                iconName = "5"; break;
            default:
                return;
        }
        LoadIcon(iconName, img);
    }

    /// <summary>
    /// 加载金币图标
    /// </summary>
    public static void LoadCoinIcon(string path, Image image)
    {
        LoadIcon("Coin/" + path, image);
    }
    /// <summary>
    /// 通过类型加载图标
    /// </summary>
    public static void LoadIDIcon(int id, Image image)
    {
        // Only coin and item ids load an icon; any other type leaves the image as it is.
        ItemIDType type = DataMain.GetItemIDType(id);
        if (type == ItemIDType.Coin) LoadCurrIcon(id, image);
        else if (type == ItemIDType.Item) LoadItemIDIcon(id, image);
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    public static void LoadImage(string path, Image image)
    {
        ResourceRequest rq = Resources.LoadAsync(path);
        // An image that already has a sprite keeps showing it while the new one loads. An image
        // with no sprite is hidden until then.
        if (image.sprite == null)
            image.enabled = false;
        rq.completed += delegate (AsyncOperation m)
        {
            // The Image may be destroyed before the load finishes; Unity's null check catches
            // that.
            if (image == null) return;
            Texture2D tex = rq.asset as Texture2D;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            image.enabled = true;
        };
    }

    /// <summary>
    /// 下载图片  mark防止重复下载
    /// </summary>
    public static void DownloadImage(Image image, string path, UnityEngine.Object flag = null)
    {
        // Runs on the instance set in Awake, so a ResMain must have awakened first.
        instance.StartCoroutine(instance.DownloadImageAsync(image, path, flag));
    }

    private void Awake()
    {
        instance = this;
    }

    IEnumerator DownloadImageAsync(Image image, string path, UnityEngine.Object flag = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            // A null or empty URL shows unknowIcon at once and downloads nothing.
            image.sprite = unknowIcon;
            yield break;
        }
        // The flag records, through its name, which URL it shows; the image is used when no flag
        // is given. Setting a component's name renames its GameObject.
        if (flag == null) flag = image;
        // The flag is taken out of the list for the URL it showed last. For example, a flag named
        // after an earlier URL is dropped from that URL's entry before the new request starts.
        if (DownloadImagePool.ContainsKey(flag.name))
        {
            DownloadImagePool[flag.name].Remove(flag);
        }
        Texture2D texture;

        // A URL already requested waits until its texture is in the list; if that first download
        // failed, the URL is gone from the pool and this request shows nothing.
        if (DownloadImagePool.ContainsKey(path))
        {
            while (DownloadImagePool.ContainsKey(path) && DownloadImagePool[path].Count == 0)
            {
                yield return 0;
            }
            if (!DownloadImagePool.ContainsKey(path)) yield break;
            texture = DownloadImagePool[path][0] as Texture2D;
        }
        else
        {
            // The empty list marks the URL as being downloaded, so later requests for it wait
            // above instead of downloading it again.
            DownloadImagePool.Add(path, new List<UnityEngine.Object>());
            using WWW www = new WWW(path);
            yield return www;
            // A failed download frees the URL, so a later request downloads it again.
            if (!string.IsNullOrEmpty(www.error))
            {
                DownloadImagePool.Remove(path);
                yield break;
            }
            texture = www.texture;
            texture.name = path;
            DownloadImagePool[path].Add(texture);
        }
        // A destroyed flag or image compares equal to null here; the texture stays for the URL's
        // other requests.
        if (flag == null || image == null) yield break;
        // Each request creates its own sprite over the shared texture.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        image.sprite = sprite;
        // The flag is named after the URL and appended after the texture, so index 0 of the list
        // stays the texture.
        flag.name = path;
        DownloadImagePool[path].Add(flag);

    }

    public static void ResetEditorShardr(GameObject obj)
    {
    }
}
