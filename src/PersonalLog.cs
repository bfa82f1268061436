using UnityEngine;


/// <summary>
/// Every method does nothing, so a call costs only its arguments.
/// </summary>
public static class PersonalLog 
{
	public static void Eric(object s, Object o = null){
	}

	public static void JYY(object s, Object o = null){
	}

	public static void ZALLETIX(object s, Object o = null){
	}
}
