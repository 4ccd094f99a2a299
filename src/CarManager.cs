/*
 * Drives the player car. A MyFollower moves it along the current road's spline, while this
 * component steers it sideways and keeps the main camera's x at half the car's offset. It also
 * turns barrier collisions into colour, speed, event and failure reactions. OnMoveInput and most
 * collision handlers return early until Play sets isPlaying and the follower has a spline user.
 * Speed is tracked twice: the speed field holds the requested total and follower.speed the
 * applied, clamped value, and OnSpeedUp boosts change only the latter. Speed-up effects are
 * DOTween sequences queued in seqSpeedUps, and field-of-view tweens share the static seqFov.
 */
using DG.Tweening;
using UnityEngine;
using Barrier;
using Car;
using game.mode;
using System.Collections.Generic;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using Control;
using Dreamteck.Splines;

/// <summary>
/// RequireComponent makes Unity add these three siblings, which Awake fetches when the public
/// fields are unset; MyFollower is not required, so follower can stay null.
/// </summary>
[RequireComponent(typeof(CarBlink))]
[RequireComponent(typeof(CarBehavior))]
[RequireComponent(typeof(CarApperance))]
public class CarManager : MonoBehaviour
{
    public MyFollower follower;
    public CarApperance apperance;
    public CarBlink blink;
    public CarBehavior behavior;

    /// <summary>
    /// Last value given to Speed, kept unclamped; ClearSpeedSeq2Effect reapplies it to drop any
    /// temporary boost left in follower.speed.
    /// </summary>
    float speed;//疊加的總速度
    [SerializeField]
    bool isPlaying;

    void Awake()
    {
        if (follower == null)
            follower = GetComponent<MyFollower>();
        if (apperance == null)
            apperance = GetComponent<CarApperance>();
        if (blink == null)
            blink = GetComponent<CarBlink>();
        if (behavior == null)
            behavior = GetComponent<CarBehavior>();
        // Falls back to the scene's main camera when none is assigned in the inspector.
        if (transMainCamera == null)
            transMainCamera = Camera.main;

        isPlaying = false;

        if (follower)
        {
            // Hands the follower these callbacks; OnEndReached either lets the game mode finish or
            // switches to the next road.
            follower.onEndReached = OnEndReached;
            follower.onMidReached = OnMidReached;
        }
    }

    public float Speed
    {
        set
        {
            speed = value;
            // Only the follower's copy is clamped, so with a range of 10 to 30, setting 35 stores
            // 35 here but drives the follower at 30.
            follower.speed = Mathf.Clamp(value, GameConfig.MinSpeed, GameConfig.MaxSpeed);
        }
    }

    /// <summary>
    /// Static, so a new FOV tween started by any CarManager kills the one already running.
    /// </summary>
    static DG.Tweening.Sequence seqFov;
    DG.Tweening.Tweener tweenChangeLane;
    public bool IsPlaying { get { return isPlaying; } }
    public Camera transMainCamera;
    public Transform carTrans;
    public Vector3 originCameraLocalPos;

    public LevelSection curLevelSection;
    SplineComputer computer;
    /// <summary>
    /// One entry per running SpeedEffect; each finishing callback removes index 0, and the effect
    /// ends only when the list is empty.
    /// </summary>
    List<DG.Tweening.Sequence> seqSpeedUps = new List<DG.Tweening.Sequence>();

    public SplineComputer CurSplineComputer
    {
        set
        {
            // The assigned spline must carry a LevelSection, which steering and lane placement
            // later read for road widths.
            curLevelSection = value.GetComponent<LevelSection>();
            if (follower)
                follower.user = curLevelSection;
            else
                Debug.LogError("follower null");
            follower.Restart();			//设置可走的轨道
            // Shows the road's root object name on the debug page, only when UI debugging is on
            // and the scene is not MeshBuilder.
            if (Release.openUIDebug && Application.loadedLevelName != "MeshBuilder" && SingletonScript<UIManager>.Instance)
            {
                var p = SingletonScript<UIManager>.Instance.GetPage<UI.UIForms.FixedDebug>();
                if (p)
                    p.SetRoadName(value.transform.root.name);
            }
        }
    }

    void Start()
    {
        // Recorded once so Reset can return the camera here after steering offsets and shakes.
        originCameraLocalPos = transMainCamera.transform.localPosition;
    }

    public void Play()
    {
        follower.autoFollow = true;
        isPlaying = true;
        apperance.Play();
        SetCollider(true);
        apperance.trailOpen = true;
    }

    public void SetCollider(bool enable)
    {
        // Only the first BoxCollider found in the car's hierarchy is toggled.
        var stageCar = GetComponentInChildren<BoxCollider>();
        stageCar.enabled = enable;
    }

    public void Stop()
    {
        follower.autoFollow = false;
        isPlaying = false;
        apperance.Stop();
        apperance.trailOpen = false;

        // Stopping also resets finger input and clears speed effects, which restores
        // follower.speed from the speed field.
        SingletonScript<SpeedCar.FingerInput.SpeedCarFingerInput>.Instance.Reset();

        ClearSpeedSeq2Effect();
    }

    void OnMidReached()
    {
    }

    // a new road start
    void OnEndReached()
    {
        // Stops following and faces forward before deciding what comes next. In launch mode, the
        // game mode handles the road end; otherwise the next map is generated, assigned as the
        // current road, and the car flies to it.
        follower.autoFollow = false;
        follower.dir = MyFollower.DirEnum.Forward;
        // 最後一場完成特殊關卡
        if (jalriNor.Cs.Singleton<Game.GlobalData>.Instance.isFromLaunch)
        {
            SingletonScript<GameManager>.Instance.currentGameMode.OnRoadEndReach();
        }
        else
        {
            StageManager.Instance.GenerateMap();
            this.CurSplineComputer = StageManager.Instance.GetNextMap().Road;
            behavior.FlyToNextRoad();
        }
    }

    public void OnMoveInput(float deltaX)
    {
        if (follower == null || follower.HasSplineUser == false)
            return;
        if (!IsPlaying)
            return;
        // Scales the input by the L3 half-width and fixed factors: with half-width 3 and deltaX
        // 0.1, x moves 0.1 × 3 × 2 × 2.5974026 ≈ 1.56.
        deltaX = curLevelSection.GetHalfL3Width() * deltaX * 2 * 2.5974026f;
        var p = carTrans.transform.localPosition;
        // The half road width bounds the car's x to the road on both sides; y is forced back to
        // the behaviour's offset.
        var width2 = curLevelSection.GetHalfRoadWidth();
        //  5-1 角色卡在邊角，許多偵比較好
        p.x = Mathf.Clamp(carTrans.transform.localPosition.x + deltaX, -width2, width2);
        p.y = behavior.carOffsetY;
        SetCarPosition(p);
    }

    /// <summary>
    /// Moves the camera together with the car at once, using the same half-x rule as FixedUpdate,
    /// so steering shows no one-step lag.
    /// </summary>
    void SetCarPosition(Vector3 position)
    {
        carTrans.localPosition = position;
        var pos2 = transMainCamera.transform.localPosition;
        pos2.x = carTrans.transform.localPosition.x * 0.5f;
        transMainCamera.transform.localPosition = pos2;
    }

    /// <summary>
    /// Keeps the camera following during moves not made through SetCarPosition, such as the
    /// lane-change tween.
    /// </summary>
    void FixedUpdate()
    {
        // 跟随车移动
        var pos2 = transMainCamera.transform.localPosition;
        // 降低镜头抖动,车向左右移动动画的幅度
        pos2.x = carTrans.transform.localPosition.x * 0.5f;
        transMainCamera.transform.localPosition = pos2;
    }

    //跳過感應器設置車道
    public void SetCarLane(int lane)
    {
        var p = carTrans.transform.localPosition;
        // L3 roads accept lane indices 0 to 3 and the other layout 0 to 4, before the spacing
        // below is applied.
        if (curLevelSection.laneType == LevelSection.LaneType.L3)
            lane = Mathf.Clamp(lane, 0, 3);
        else
            lane = Mathf.Clamp(lane, 0, 4);
        // Lanes are evenly spaced from the left edge: on an L3 road 6 wide, lanes 0, 1 and 2 land
        // at -3, 0 and 3; on a road 9 wide with the other layout the step is 3, giving -4.5, -1.5,
        // 1.5 and 4.5.
        p.x = -curLevelSection.GetHalfRoadWidth()
            + curLevelSection.GetRoadWidth() / (curLevelSection.laneType == LevelSection.LaneType.L3 ? 2.0f : 3.0f) * lane;
        p.y = 0.1f;
        // Kills a running lane tween first so two moves do not pull the car toward different
        // targets.
        if (tweenChangeLane != null)
        {
            tweenChangeLane.Kill();
            tweenChangeLane = null;
        }
        tweenChangeLane = carTrans.DOLocalMove(p, 0.2f);
    }

    /// <summary>
    /// Returns the car and camera to their start state: centred car, recorded camera position,
    /// initial FOV, appearance and behaviour cleared, and invincibility off.
    /// </summary>
    public void Reset()
    {
        SingletonScript<SpeedCar.FingerInput.SpeedCarFingerInput>.Instance.Reset();
        apperance.trailOpen = false;
        carTrans.transform.localPosition = Vector3.zero + new Vector3(0, behavior.carOffsetY, 0f);
        carTrans.transform.localEulerAngles = Vector3.zero;
        transMainCamera.transform.localPosition = originCameraLocalPos;
        transMainCamera.fieldOfView = GameConfig.InitFov;

        // Re-enables the animators that FailedCrashEffect switched off.
        var animators = GetComponentsInChildren<Animator>();
        foreach (var a in animators)
            a.enabled = true;
        behavior.Clear();
        apperance.Reset();
        ClearSpeedSeq2Effect();
        // ClearSpeedSeq2Effect has just reapplied the old speed; this then drops it to the
        // minimum.
        Speed = GameConfig.MinSpeed;

        SingletonScript<GameManager>.Instance.Unvincible = false;
        ResetFov();
    }

    /// <summary>
    /// Shakes the camera, freezes all child animators and shows the explosion; Reset undoes the
    /// animator freeze.
    /// </summary>
    public void FailedCrashEffect()
    {
        transMainCamera.transform.DOShakePosition(0.8f, 0.8f, 30, 90, false, true);
        var animators = GetComponentsInChildren<Animator>();
        foreach (var a in animators)
            a.enabled = false;
        apperance.SetBoom(true);
    }

    public void OnChangeColor(ColorState color)
    {
        if (!isPlaying)
            return;
        // A colour change also makes the car jump, and OnCollideBlock ignores blocks while
        // behaviour reports a jump.
        behavior.JumpPlatform();
        apperance.CollideChange(color);
    }

    public void OnCollideBucket(ColorState colorState)
    {
        if (!isPlaying)
            return;
        apperance.CollideBucket(colorState);
    }

    public void OnCollideGas(ColorState color)
    {
        if (!isPlaying)
            return;
        // Only gas matching the car's current colour boosts it: speed rises permanently by
        // gasAddSpeed and the FOV widens to 60 for a 0.5 second effect.
        if (color == apperance.ColorState)
        {
            AddSpeed(GameConfig.gasAddSpeed);
            SpeedEffect(0.5f, 60f);
            // easter : gains speed when picking up color gas
            SingletonScript<Game.GameEventHandler>.Instance.Notify(GameEvent.CollideGas);
            MessageCenter.SendMessage("addspeed", null);

        }
        else
        {
            // Wrong-coloured gas fails the run only in launch mode; otherwise it is ignored.
            if (jalriNor.Cs.Singleton<Game.GlobalData>.Instance.isFromLaunch)
            {
                SingletonScript<GameManager>.Instance.OnFail(false);
            }
        }
    }

    public void OnMiss(ColorState barrierColor, bool avoidScore)
    {
        if (!isPlaying)
            return;
        apperance.CollideMiss(barrierColor, avoidScore);
    }

    public void OnCollideBlock()
    {
        // Blocks are ignored while stopped or jumping, and even then cause failure only in launch
        // mode.
        if (!isPlaying || behavior.isJump)
            return;
        if (jalriNor.Cs.Singleton<Game.GlobalData>.Instance.isFromLaunch)
        {
            SingletonScript<GameManager>.Instance.OnFail(false);
        }
    }

    public void OnCoin()
    {
        // Unlike the other handlers, this runs whether or not the car is playing.
        apperance.OnCoin();
        SingletonScript<Game.GameEventHandler>.Instance.Notify(GameEvent.CollideCoin);
    }

    public void OnEndPoint()
    {
        if (!isPlaying)
            return;
        SingletonScript<Game.GameEventHandler>.Instance.Notify(GameEvent.OnEndPoint);
    }

    public void AddSpeed(float add)
    {
        // Clearing first kills every temporary boost, whose undo callbacks then never run. The
        // Speed reapply inside the clear removes the boosts, then the new total is clamped: speed
        // 10 plus 3 with a maximum of 12 gives 12.
        ClearSpeedSeq2Effect();
        Speed = Mathf.Clamp(speed + add, GameConfig.MinSpeed, GameConfig.MaxSpeed);
    }


    public void OnSpeedUp()
    {
        if (!isPlaying)
            return;
        SingletonScript<Game.GameEventHandler>.Instance.Notify(GameEvent.SpeedUp);
        // A temporary boost that leaves the speed field alone: follower 20 with SpeedUpAdd 5 and
        // SpeedUpMax 22 becomes 22, so add is 2 and the effect's callback later subtracts 2.
        var oldSpeed = follower.speed;
        follower.speed = Mathf.Min(follower.speed + GameConfig.SpeedUpAdd, GameConfig.SpeedUpMax);
        var add = follower.speed - oldSpeed;
        SpeedEffect(GameConfig.SpeedUpDuration, 85, () => { follower.speed -= add; });

    }

    /// <summary>
    /// Each call queues its own timer, so overlapping boosts keep the visual effect on until the
    /// last one finishes.
    /// </summary>
    public void SpeedEffect(float duration = 0.5f, float targetFov = 65, System.Action finished = null)
    {
        apperance.SpeedUpEffect();
        SingletonScript<GameManager>.Instance.SpeedUpStart();
        seqSpeedUps.Add(DOTween.Sequence().AppendInterval(duration)
            .AppendCallback(() =>
            {
                if (finished != null)
                    finished();
                // Removes the oldest entry rather than the finishing one; only the count matters
                // for deciding when to turn the effect off.
                seqSpeedUps.RemoveAt(0);
                if (seqSpeedUps.Count == 0)
                {
                    apperance.SpeedUpEffectOff();
                    SingletonScript<GameManager>.Instance.SpeedUpEnd();
                }
            }));

        float toWiderTime = 2;
        // The FOV widens over half the duration, then returns over 3.5 times it: for 0.5 seconds,
        // 0.25 seconds out to the target and 1.75 seconds back.
        float toWiderAduration = duration / 2;
        float toNormalAduration = duration * 3.5f;
        // This uses Camera.main rather than transMainCamera, and replaces any FOV tween still
        // running.
        if (seqFov != null)
            seqFov.Kill();
        seqFov = DOTween.Sequence()
            .Append(Camera.main.DOFieldOfView(targetFov, toWiderAduration))
            .Append(Camera.main.DOFieldOfView(GameConfig.InitFov, toNormalAduration));

    }

    //清空加速特效相关参数
    public void ClearSpeedSeq2Effect(bool resetFov = false)
    {
        // Killed sequences skip their callbacks, so the effect is turned off and SpeedUpEnd is
        // called here directly.
        for (int i = 0; i < seqSpeedUps.Count; i++)
        {
            seqSpeedUps[i].Kill();
        }
        seqSpeedUps.Clear();
        apperance.SpeedUpEffectOff();
        SingletonScript<GameManager>.Instance.SpeedUpEnd();
        // Reapplying the stored speed overwrites any temporary OnSpeedUp boost left in
        // follower.speed.
        Speed = speed;
        if (resetFov)
            ResetFov();
    }

    /// <summary>
    /// Stops any FOV tween and snaps the camera straight to the initial field of view.
    /// </summary>
    public void ResetFov()
    {
        if (seqFov != null)
        {
            seqFov.Kill();
            seqFov = null;
        }
        transMainCamera.fieldOfView = GameConfig.InitFov;
    }

    /// <summary>
    /// Narrows the FOV to 48 over 2 seconds, replacing any running FOV tween; it stays narrowed
    /// until ResetFov or Reset.
    /// </summary>
    public void ClassicWinFovEffect()
    {
        if (seqFov != null)
            seqFov.Kill();
        seqFov = DOTween.Sequence()
            .Append(Camera.main.DOFieldOfView(48, 2));
    }

}
