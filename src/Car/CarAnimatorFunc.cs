/*
 * When PaochuEnd is called, all UI closes and the car plays its entry animation, which shows
 * PageMain half a second later.
 */
using UnityEngine;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using Control;

namespace Car
{
	/// <summary>
	/// 主要是car向前跑
	/// </summary>
	public class CarAnimatorFunc : SingletonScript<CarAnimatorFunc>
	{
		public void PaochuEnd()
		{
			UIManager.Instance.CloseAll();
			GameManager.Instance.Car.apperance.CarEnterStage();
		}
		
		public void MainEnterAnimatorEnd()
		{
		}
	}
}
