/*
 * Owns the car's visible state: three colour variants of one configured body, a swappable tail,
 * and pooled effect objects. It also turns colour collisions into game events or a failed run.
 * Awake subscribes to car_config and tail_config changes, so a skin change rebuilds the body or
 * tail at runtime, and OnDestroy removes both listeners. Start runs InitTail, InitCar and then
 * InitEffect. Only one colour body is shown at a time, and the ColorState field decides which
 * collisions pass. Game code drives it through Play/Stop, the effect toggles, CollideBucket,
 * CollideMiss, CollideChange and Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Excel;
using Random = UnityEngine.Random;
using DG.Tweening;
using jalriNor.Unity.GameObjects;
using Control;
using Game;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using Zenritix.Unity.Effect;
using Zenritix.Unity.UI;
using game.mode;
using jalriNor.Cs;
using brinenor.unity.@extension;

namespace Car
{
	public class CarApperance : BaseMonoBehaviour {

		/// <summary>
		/// Sibling CarManager; CollideBucket reads its IsPlaying to ignore hits outside a run.
		/// </summary>
		CarManager manager;

		public UnityEngine.Light carLight;
		public float tailOffsetY;

		private GameObject goTail;
		private GameObject redCar;
		private GameObject yellowCar;
		private GameObject blueCar;
		private GameObject jiasuxian;
		private GameObject jiasu;
		private GameObject penshe;
		private GameObject luodi;
		private GameObject jumpAirTail;
		private GameObject boom;
		private GameObject gameOverEffect;
		private GameObject jinbilizi;

		/// <summary>
		/// Wheels from all three colour bodies, up to four each, so up to 12; ReleaseCar clears the
		/// list and AddCar refills it.
		/// </summary>
		private List<SpeedCarWheel> wheels = new List<SpeedCarWheel>();
		/// <summary>
		/// Used for collision checks and tail colour; ChangeColorState keeps it in step with the
		/// shown body, while InitCar shows blue without changing it.
		/// </summary>
		public ColorState ColorState = ColorState.RED;
		
		public Transform mainCamera;
		
		public Transform carTrans;
		private Sequence jumpEffect;

		/// <summary>
		/// True activates goTail, enables whichever trail renderers exist, plays the particle and
		/// restarts a Tail (stop, reset, draw). False only disables the renderers and stops the
		/// particle, and goTail stays active. Setting true needs InitTail to have run, since goTail
		/// is used without a null check.
		/// </summary>
		public bool trailOpen{
			set
			{
				if(value)
					goTail.SetActive(value);
				if (trailRenderer)
					trailRenderer.enabled = value;
				if (trailLineRenderer)
					trailLineRenderer.enabled = value;
				if(tailParticle)
				{
					if (value)
						tailParticle.Play();
					else
						tailParticle.Stop();
				}

				if(tail && value)
				{
					tail.stop();
					tail.reset();
					tail.draw();
				}
					
			}
		} 

		private LineRenderer[] jumpLineRenderers;

		private TailLineRenderer[] tailLineRenderers;


		// Use this for initialization
		void Awake () {
			manager = GetComponent<CarManager>();
			
			// Falls back to the first child Camera; InitEffect parents the jiasuxian effect under
			// this transform.
			if (mainCamera == null)
			{
				mainCamera = GetComponentInChildren<Camera>().transform;
			}
			
			Singleton<GameContext>.Instance.RegisterKvListener<string>("car_config", ChangeCarSkin);
			Singleton<GameContext>.Instance.RegisterKvListener<string>("tail_config", ChangeTailSkin);

			carLight = GetComponentInChildren<Light>();
		}

		void Start()
		{
			// The tail comes first because InitCar re-enables goTail after deactivating carTrans's
			// hierarchy. InitEffect runs last, so during this first InitCar jumpAirTail is still
			// null and ReleaseCar skips it.
			InitTail(Singleton<GameContext>.Instance.tail_config);
			InitCar(Singleton<GameContext>.Instance.car_config);
			InitEffect();
		}

		public void Play()
		{
			for (int i = 0; i < wheels.Count; i++)
			{
				wheels[i].enabled = true;
			}
			SetBoom(false);
		}
		
		public void Stop()
		{
			for (int i = 0; i < wheels.Count; i++)
			{
				wheels[i].enabled = false;
			}
		}

		public void SetBoom(bool flag)
		{
			// Shows or hides the explosion object and switches its particles to match.
			boom.SetActive(flag);
			ParticleHelper.TurnParticles(boom, flag);
		}

		public void ChangeCarSkin(string key, string oldValue, string newValue, params object[] messages)
		{
			InitCar(newValue);
		}
		
		
		public void ChangeTailSkin(string key, string oldValue, string newValue, params object[] messages)
		{
			InitTail(newValue);
		}
		
		/// <summary>
		/// 换拖尾皮肤
		/// </summary>
		public void InitTail(string tailID)
		{
			// Hands the previous tail back to ResourcesMgr before loading the object named by the
			// tail config.
			ReleaseTail();
			TailConfig conf = Zenritix.Unity.SingletonScript<GameModel>.Instance.GetTail(tailID);

			goTail = ResourcesMgr.Instance.GetObj(conf.id, conf.path, true);
			goTail.SetActive(true);
			GameObjectHelper.SetParentZero(goTail.transform, carTrans);
			// The tail sits tailOffsetY up and 0.5 behind the car; a FollowLocalPosition is set to
			// track carTrans on x only.
			goTail.transform.localPosition = new Vector3(0, tailOffsetY, -0.5f);
			FollowLocalPosition followLocalPosition = goTail.GetComponent<FollowLocalPosition>();
			if (followLocalPosition)
			{
				followLocalPosition.target = carTrans;
				followLocalPosition.followX = true;
				followLocalPosition.followY = followLocalPosition.followZ = false;
			}
			trailRenderer = goTail.GetComponentInChildren<TrailRenderer>();
			tailParticle = goTail.GetComponentInChildren<ParticleSystem>();
			trailLineRenderer = goTail.GetComponentInChildren<LineRenderer>();
			tail = goTail.GetComponent<Tail>();
			// A Tail object is moved out from under carTrans to the scene root and given carTrans
			// as its target instead.
			if (tail)
			{
				GameObjectHelper.SetParentZero(goTail.transform, null);
				tail.target = carTrans;
			}
			
			// Applies start and end colours for the current ColorState and road, but only when a
			// LineRenderer trail was found.
			SetTailColor();
		}

		private void InitCar(string carID)
		{
			// Rebuild order: clear carTrans, deactivate its hierarchy while keeping carTrans
			// itself active, release the old bodies and pools, add three new bodies, then show
			// blue with the wheels stopped.
			GameObjectHelper.ClearChildren(carTrans);
			
			carTrans.gameObject.SetActiveRecursively(false);
			carTrans.gameObject.SetActive(true);
			ReleaseCar();
			redCar = AddCar(ColorState.RED, carID);
			yellowCar = AddCar(ColorState.YELLOW, carID);
			blueCar = AddCar(ColorState.BLUE, carID);
			GetComponent<CarBlink>().CachedRenderer();
			SetCarColor(ColorState.BLUE);
			Stop();
			// Deactivating carTrans recursively also deactivates a tail parented under it, so the
			// tail is switched back on here.
			if (goTail)
			{
				goTail.SetActive(true);
			}
		}

		private void ReleaseCar()
		{
			// The air trail is put back under carTrans before the body objects are released.
			if (jumpAirTail)
			{
				GameObjectHelper.SetParentZero(jumpAirTail.transform, carTrans);
			}

			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.ReleaseObj(redCar);
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.ReleaseObj(blueCar);
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.ReleaseObj(yellowCar);
			// The pools use the same Utils.GetCarName keys that AddCar loads from, and all three
			// are destroyed here.
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.DestroyPool(Utils.GetCarName(ColorState.RED));
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.DestroyPool(Utils.GetCarName(ColorState.YELLOW));
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.DestroyPool(Utils.GetCarName(ColorState.BLUE));
			wheels.Clear();
		}

		private void ReleaseTail()
		{
			Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.ReleaseObj(goTail);
		}

		private Tail tail;

		private TrailRenderer trailRenderer;

		private LineRenderer trailLineRenderer;
		private ParticleSystem tailParticle;

		private void InitEffect()
		{
			// Speed lines go under the camera and the win effect under the UI camera; every other
			// effect goes under carTrans, each placed with SetParentZero.
			jiasuxian = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("jiasuxian",null, false);
			GameObjectHelper.SetParentZero(jiasuxian.transform, mainCamera);
					
			jiasu = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("jiasu",null, false);
			GameObjectHelper.SetParentZero(jiasu.transform, carTrans);

			penshe = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("penshe",null, false);
			GameObjectHelper.SetParentZero(penshe.transform, carTrans);
			
			luodi = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("luodi",null, false);
			GameObjectHelper.SetParentZero(luodi.transform, carTrans);

			jumpAirTail = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("kongzhongtuowei",null, false);
			GameObjectHelper.SetParentZero(jumpAirTail.transform, carTrans);
			// Cached once; SetJumpAirEffect toggles these line renderers and drives the first two
			// TailLineRenderers.
			jumpLineRenderers = jumpAirTail.GetComponentsInChildren<LineRenderer>();

			tailLineRenderers = jumpAirTail.GetComponentsInChildren<TailLineRenderer>();

			boom = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("boom",null, false);
			GameObjectHelper.SetParentZero(boom.transform, carTrans);
			
			gameOverEffect = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("fx_shengli",null, false);
			GameObjectHelper.SetParentZero(gameOverEffect.transform, UIManager.Instance.uiCamera.transform);
			
			jinbilizi = Zenritix.Unity.SingletonScript<ResourcesMgr>.Instance.GetObj("jinbilizi", null, false);
			GameObjectHelper.SetParentZero(jinbilizi.transform, carTrans);
			
			SetJumpAirEffect(false);
		}
		
		public void OnCoin()
		{
			ParticleHelper.TurnParticles(jinbilizi, true);
		}
		
		public void WinEffect()
		{
			WinParticle();
			FinishedRaceAnim();
		}

		public void WinParticle()
		{
			ParticleHelper.TurnParticles(gameOverEffect, true);
		}
		
		public void SpeedUpEffect()
		{
			ParticleHelper.TurnParticles(jiasuxian, true);
			ParticleHelper.TurnParticles(penshe, true);
			ParticleHelper.TurnParticles(jiasu, true);
		}
		
		public void SpeedUpEffectOff()
		{
			ParticleHelper.TurnParticles(jiasuxian, false);
			ParticleHelper.TurnParticles(penshe, false);
			ParticleHelper.TurnParticles(jiasu, false);
		}


		/// <summary>
		/// Enables or disables every cached jump line. On true it calls LateUpdate directly on
		/// tailLineRenderers[0] and [1], so kongzhongtuowei must hold at least two of them.
		/// </summary>
		public void SetJumpAirEffect(bool flag)
		{
			if (jumpLineRenderers != null) {
				for (int i = 0; i < jumpLineRenderers.Length; i++) {
					jumpLineRenderers [i].enabled = flag;
				}
			}
			
			if (flag) {
				tailLineRenderers [0].LateUpdate ();
				tailLineRenderers [1].LateUpdate ();

			}

		}
		
		public void Luodi()
		{
			ParticleHelper.TurnParticles(luodi	, true);
		}
		
		public void StageJumpEffect()
		{
			ParticleHelper.TurnParticles(jiasuxian, true);
			ParticleHelper.TurnParticles(jiasu, true);
			
			if (jumpEffect != null)
				jumpEffect.Kill();
			GameObject car = redCar;
			if (ColorState == ColorState.BLUE)
			{
				car = blueCar;
			}
			else if (ColorState == ColorState.YELLOW)
			{
				car = yellowCar;	
			}
			//通过动画来播
			Animator colorCarAnimator = GetComponentInChildren<Animator>();
			// The first Animator found in the children is enabled and plays xuanzhuan_01, after
			// any running jumpEffect tween has been killed.
			colorCarAnimator.enabled = true;
			colorCarAnimator.Play("xuanzhuan_01");

		}

		public void StageJumpEffectOff()
		{
			ParticleHelper.TurnParticles(jiasuxian, false);
			ParticleHelper.TurnParticles(jiasu, false);
			
			
			//拖尾隐藏特效
			
			SetJumpAirEffect (false);
			
			// Returns that animator to chedong and puts the air trail back under carTrans with
			// zero local position and rotation.
			Animator animator = GetComponentInChildren<Animator>();
			animator.Play ("chedong");


			jumpAirTail.transform.parent = carTrans;
			jumpAirTail.transform.ZeroLocalPosRot();
		}
		
		public void FinishedRaceAnim()
		{
			//win anim
			Animator animator = GetComponentInChildren<Animator>();
			animator.enabled = true;
			animator.Play ("zhongdian");
		}
		
		/// <summary>
		/// 换汽车皮肤
		/// </summary>
		private GameObject AddCar(ColorState color, string carId)
		{
			// Each colour body comes from ResourcesMgr by colour name and by a path built from the
			// colour and the car config. It then sits at carTrans's origin with no rotation.
			CarConfig conf = SingletonScript<GameModel>.Instance.GetCar(carId);
			GameObject car = SingletonScript<ResourcesMgr>.Instance.GetObj(Utils.GetCarName(color), Utils.GetCarPath(color, conf), true);
			car.transform.SetParent(carTrans);
			car.transform.localPosition = Vector3.zero;
			car.transform.localEulerAngles = Vector3.zero;
			carTrans.tag = "Car";
			car.tag = "Car";
			NGUITools.SetLayer(car, LayerMask.NameToLayer("che"));
		
			// A trigger BoxCollider plus a gravity-free Rigidbody lets the body raise trigger
			// events without falling; AddMissingComponent keeps any existing ones.
			BoxCollider collider = NGUITools.AddMissingComponent<BoxCollider>(car);
			collider.isTrigger = true;

			Rigidbody rigidbody = NGUITools.AddMissingComponent<Rigidbody>(car);
			rigidbody.useGravity = false;
			
			
			// Looks for children lun1 to lun4 and skips any that are missing. Each one found gets
			// a SpeedCarWheel at speed 400, which InitCar's Stop then disables.
			for(int i=1; i<=4; i++)
			{
				Transform child = car.transform.Find(string.Format("lun{0}", i));
				if (!child)
					continue;
				SpeedCarWheel wheel = NGUITools.AddMissingComponent<SpeedCarWheel>(child.gameObject);
				wheel.speed = 400;
				wheels.Add(wheel);
			}
			return car;
		}


		public virtual void ChangeColorState(ColorState colorState)
		{
			// The field is set before SetCarColor because SetTailColor reads ColorState, not the
			// argument.
			ColorState = colorState;
			SetCarColor(colorState);
		}
		void SetCarColor(ColorState color)
		{
			
			// All three bodies are hidden first, so a colour other than RED, BLUE or YELLOW leaves
			// none visible.
			redCar.SetActiveRecursively(false);
			blueCar.SetActiveRecursively(false);
			yellowCar.SetActiveRecursively(false);
			
			switch (color)
			{
			case ColorState.RED:
				redCar.SetActiveRecursively(true);
				redCar.SetRenderEnable(true);
				break;
			case ColorState.BLUE:
				blueCar.SetActiveRecursively(true);
				blueCar.SetRenderEnable(true);
				break;
			case ColorState.YELLOW:
				yellowCar.SetActiveRecursively(true);
				yellowCar.SetRenderEnable(true);
				break;
			}
			SetTailColor();
		}

		public void SetTailColor()
		{
			if (trailLineRenderer == null)
				return;
			// The colour pair is looked up by ColorState together with whether the current
			// road_config uses light tail colours.
			bool isLight = SingletonScript<GameModel>.Instance.GetTailColorIsLight(Singleton<GameContext>.Instance.road_config);
			
			Color startColor = SingletonScript<ThemeColorConfig>.Instance.GetTailColorStart(ColorState, isLight);
			Color endColor = SingletonScript<ThemeColorConfig>.Instance.GetTailColorEnd(ColorState, isLight);

			trailLineRenderer.SetColors(startColor, endColor);
		}

		private Sequence seqEnter;

		public void CarEnterStage()
		{
			// A pending sequence is killed, so repeated calls show PageMain once, 0.5 s after the
			// latest call.
			if (seqEnter != null)
			{
				seqEnter.Kill();
				seqEnter = null;
			}
			GameObject carObj;
			// The visible body is found by activeSelf in the order blue, red, yellow; if none is
			// active, yellow is used.
			if (blueCar.activeSelf)
			{
				carObj = blueCar;

			}
			else if (redCar.activeSelf)
			{
				carObj = redCar;

			}
			else
			{
				carObj = yellowCar;
			}
			Animator animator = carObj.GetComponent<Animator>();
			animator.Play ("jinru");
			seqEnter = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
			{
				SingletonScript<UIManager>.Instance.Show("PageMain");
			});
		}

		private static DG.Tweening.TweenCallback gs;


		/// <summary>
		/// 碰撞颜色桶
		/// </summary>
		/// <param name="barrier"></param>
		public virtual void CollideBucket(ColorState barrier)
		{
			if (!manager.IsPlaying)
				return;

			// Colour rules apply only when isFromLaunch is set; otherwise only the hit effect
			// below plays, and only during a run.
			if (Singleton<GlobalData>.Instance.isFromLaunch)
			{
				// On a colour match, special barriers raise the matching CollideSpecial event and
				// others raise the plain colour event or CollideScoreEmtpy. A mismatch ends the
				// run through OnFail(false).
				if (Utils.IsSameColor(ColorState, barrier))
				{
					if (Utils.IsSpecialBarrier(ColorState, barrier))
					{
						switch (barrier)
						{
							case ColorState.RED_SPECIAL:
								SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideSpecialRed);
								break;
							case ColorState.BLUE_SPECIAL:
								SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideSpecialBlue);
								break;
							case ColorState.YELLOW_SPECIAL:
								SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideSpecialYellow);
								break;
						}
					}
					else
					{
						switch (barrier)
						{
								case ColorState.RED:
									SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideRed);
									break;
								case ColorState.BLUE:
									SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideBlue);
									break;
								case ColorState.YELLOW:
									SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideYellow);
									break;
								case ColorState.SCORE_EMPTY:
									SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.CollideScoreEmtpy);
									break;
						}

					}
				}
				else
				{
					GameManager.Instance.OnFail(false);
				}
			}
			// The effect mesh always comes from the blue body's cheshen child, whatever colour is
			// shown.
			MeshFilter mf = blueCar.transform.Find("cheshen").GetComponent<MeshFilter>();
			SingletonScript<Zenritix.Unity.Effect.EffectManager>.Instance.PlayCollideBucketEffect(Utils.GetEffectName(barrier), Vector3.zero, 
				Vector3.zero, carTrans, 2f, mf.mesh);

		}
		
		public void CollideMiss(ColorState barrierColor, bool avoidScore)
		{
			// A passed barrier of another colour counts as a SCORE_EMPTY hit only when avoidScore
			// is true. A passed same-coloured special barrier raises Miss, and a same-coloured
			// plain one does nothing.
			if (!Utils.IsSameColor(barrierColor, ColorState))
			{
				if (avoidScore)
				{
					CollideBucket(ColorState.SCORE_EMPTY);
				}
			}
			else if (Utils.IsSpecialColor(barrierColor))
			{
				SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.Miss);
			}
		}

		public virtual void CollideChange(ColorState color)
		{
			// Switches the body, the tail colour and the theme, then plays the change effect at
			// offset (0, 0.42, 0) and raises ChangeColor.
			ChangeColorState(color);
			Zenritix.Unity.SingletonScript<ColorThemeManager>.Instance.SetTheme(color);
			MeshFilter mf = blueCar.transform.Find("cheshen").GetComponent<MeshFilter>();
			SingletonScript<Zenritix.Unity.Effect.EffectManager>.Instance.PlayCollideBucketEffect(Utils.GetChangeEffectName(color), new Vector3(0, 0.42f,0), 
				Vector3.zero, carTrans, 2f, mf.mesh);
			SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.ChangeColor);
		}

		public void SetLight(bool active)
		{
			carLight.gameObject.SetActive(active);
		}

		
		
		void OnDestroy ()
		{
			Singleton<GameContext>.Instance.UnregisterKvListener<string>("car_config", ChangeCarSkin);
			Singleton<GameContext>.Instance.UnregisterKvListener<string>("tail_config", ChangeTailSkin);
		}

		public void Reset()
		{
			// Clears the boom, speed-up and jump effects, which also replays chedong and
			// re-parents the air trail. Then it zeros the local position and rotation of each body
			// that exists.
			SetBoom(false);
			SpeedUpEffectOff();
			StageJumpEffectOff();
			if (redCar)
			{
				redCar.transform.ZeroLocalPosRot();
			}
			if (blueCar)
			{
				blueCar.transform.ZeroLocalPosRot();
			}
			if (yellowCar)
			{
				yellowCar.transform.ZeroLocalPosRot();
			}
		}
	}
}
