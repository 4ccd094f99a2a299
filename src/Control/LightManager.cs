/*
 * Switches between the skin-preview light and the car's own light. Start caches the game's car and
 * begins with the car's light on.
 */
using Zenritix.Unity;
using UnityEngine;
using Control;
using player;

namespace Control{
	public class LightManager : SingletonScript<LightManager>
	{
		CarManager player = null;
		public Light skinCarLight;
		void Start()
		{
			player = GameManager.Instance.Car;
			SetPlay();
		}

		public void SetSkin(){
			skinCarLight.gameObject.SetActive (true);
			player.apperance.SetLight(false);
		}

		public void SetPlay(){
			skinCarLight.gameObject.SetActive (false);
			player.apperance.SetLight(true);
		}
	}
}
