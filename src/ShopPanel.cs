using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 商城界面
/// </summary>
public class ShopPanel : MonoBehaviour
{
}
