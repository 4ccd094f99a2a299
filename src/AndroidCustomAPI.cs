/*
 * Keeps a callback receiver alive across scene loads and logs each string call it gets, branching
 * on the ad or payment type. Awake names its GameObject after the type, so lookups by that name
 * find it.
 */
using UnityEngine;
using System;
using System.Timers;

public class AndroidCustomAPI : MonoBehaviour
{
	
	public static AndroidCustomAPI instance;

	private void Awake()
	{	
		gameObject.name = this.GetType().ToString();
        DontDestroyOnLoad(this);
    }


    /// <summary>
    /// Each matching string runs only its own branch, and an unmatched type just logs the entry
    /// line.
    /// </summary>
    public void OnRewardCall(string adtype) {
        Debug.Log("pay_ AndroidCustomAPI.OnRewardCallback(), adtype is " + adtype);
        if (adtype.Equals("reward"))
        {
            Debug.Log("");
        }
        if (adtype.Equals("Pay_success"))
        {
            Debug.Log("");
        }
        if (adtype.Equals("raffle"))
        {
            Debug.Log("");
        }
        if (adtype.Equals("skin"))
        {
            Debug.Log("");
        }
    }

	public void OnTestCall(string str)
	{
		
	}
}
