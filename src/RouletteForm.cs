using UnityEngine;
using UnityEngine.UI;
using Protocol;

/// <summary>
/// Roulette form component with no members.
/// </summary>
public class RouletteForm : MonoBehaviour 
{

}
