/*
 * Runs the skin shop page, where the player browses cars or road-and-tail pairings, previews the
 * selected one, equips it, or buys it with gold. Car, road-tail, road and tail configs are loaded
 * from the game model and sorted with unlocked items first, then by their sort field. curIndex and
 * maxIndex track the position in whichever list is active, while curCarIndex and curRoadTailIndex
 * remember each tab's own position. The active tab is read from which container GameObject is
 * active, so ResetCar and ResetRoadTail set the containers before calling SetSkin and
 * RefreshProgress. The chosen items are written to GameContext's car_config, road_config and
 * tail_config.
 */
using System.Collections.Generic;
using Zenritix.Unity;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using Zenritix.Unity.UI;
using DG.Tweening;
using jalriNor.Unity.GameObjects;
using Zenritix.Doodle;
using Game;
using Car;
using Control;

public class PageSkin : FullScreenUIForm
{
    /// <summary>
    /// Holds the sorted car list and finds where the equipped car sits in it.
    /// </summary>
    private class CarManager
    {
        /// <summary>
        /// Stays null until InitSkinCars runs, so NumCar and CurEquipedCarIndex must not be read
        /// before then.
        /// </summary>
        public List<CarConfig> carConfigs;
        private Transform skinCars;

        public CarManager(Transform skinCars)
        {
            this.skinCars = skinCars;
        }

        public int NumCar
        {
            get { return carConfigs.Count; }
        }

        /// <summary>
        /// Searches the sorted list linearly for GameContext.car_config. If no id matches, it falls
        /// back to 0, so the first car in the list is shown.
        /// </summary>
        public int CurEquipedCarIndex
        {
            get
            {
                for (int i = 0; i < carConfigs.Count; i++)
                {
                    CarConfig carConfig = carConfigs[i];
                    if (carConfig.id == Singleton<GameContext>.Instance.car_config)
                    {
                        return i;
                    }

                }

                return 0;
            }

        }


        public void InitSkinCars()
        {
            carConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<CarConfig>();
            // Puts unlocked entries before locked ones, then orders by ascending sort. For
            // example, an unlocked car with sort 5 comes before a locked car with sort 1, and two
            // unlocked cars with sort 3 and 7 compare as 3 - 7 = -4. List.Sort is not stable, so
            // entries with equal sort values may come out in either order.
            carConfigs.Sort(delegate (CarConfig car1, CarConfig car2)
            {
                if (car1.unlock && !car2.unlock)
                {
                    return -1;
                }
                else if (!car1.unlock && car2.unlock)
                {
                    return 1;
                }
                else
                {
                    return car1.sort - car2.sort;
                }
            });
        }
    }

    /// <summary>
    /// Holds the sorted list of road-and-tail pairings, which the road tab pages through as single
    /// items.
    /// </summary>
    private class RoadTailManager
    {
        public List<RoadTailConfig> roadTailConfigs =new List<RoadTailConfig>();
        public int CurRoadTailEquipIndex
        {
            get
            {
                for(int i = 0; i < roadTailConfigs.Count; i++)
                {
                    RoadTailConfig roadTailConfig = roadTailConfigs[i];
                    // Both the road id and the tail id must match the equipped pair. If only the
                    // road matches, the search goes on and can end at the fallback of 0.
                    if(roadTailConfig.roadID == Singleton<GameContext>.Instance.road_config &&
                        roadTailConfig.tailID == Singleton<GameContext>.Instance.tail_config)
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        public void InitRoadTail()
        {
            roadTailConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<RoadTailConfig>();
            roadTailConfigs.Sort(delegate (RoadTailConfig a, RoadTailConfig b)
            {
                if (a.unlock && !b.unlock)
                {
                    return -1;
                }
                else if (!a.unlock && b.unlock)
                {
                    return 1;
                }
                else
                {
                    return a.sort - b.sort;
                }
            });
        }

        /// <summary>
        /// Marks the entry at idx as unlocked and checked, then stores it through the model. The
        /// list is not re-sorted, so idx still points at the same pairing until the next
        /// InitRoadTail.
        /// </summary>
        public void Unlock(int idx)
        {
            roadTailConfigs[idx].unlock = true;
            roadTailConfigs[idx].isCheck = true;
            SingletonScript<GameModel>.Instance.model.Update<RoadTailConfig>(roadTailConfigs[idx]);
        }
    }



    /// <summary>
    /// Caches the status widgets under the page. Each Set method shows one state group (used
    /// marker, use button, gold price button, or condition progress) and hides the rest.
    /// </summary>
    private class SkinPossessInfo
    {
        private GameObject btnGold;

        private UILabel lbPrice;
        private UILabel lbUnlockInfo;
        private GameObject unlockProgress;

        private UILabel lbCount;
        private UIStretch progressStretch;

        private GameObject btnUse;
        private GameObject used;

        public SkinPossessInfo(Transform transform)
        {
            GameObject go = transform.gameObject;
            btnUse = GameObjectTransformExtensions.FindChildRecursive(go, "skin_02_shiyong").gameObject;
            used = GameObjectTransformExtensions.FindChildRecursive(go, "label_skin_02_used").gameObject;

            btnGold = GameObjectTransformExtensions.FindChildRecursive(go, "skin_02_jinbi").gameObject;
            // The price label and the progress parts are looked up under btnGold and
            // unlockProgress rather than the whole page, so the search is limited to those
            // subtrees.
            lbPrice = GameObjectTransformExtensions.FindChildRecursive(btnGold, "label_skin_02_shiyong").GetComponent<UILabel>();

            lbUnlockInfo = GameObjectTransformExtensions.FindChildRecursive(go, "label_skin_02_xuetiao").GetComponent<UILabel>();
            unlockProgress = GameObjectTransformExtensions.FindChildRecursive(go, "skin_02_xuetiao_01").gameObject;
            lbCount = GameObjectTransformExtensions.FindChildRecursive(unlockProgress, "label_skin_02_xuetiao_count").GetComponent<UILabel>();
            progressStretch = GameObjectTransformExtensions.FindChildRecursive(unlockProgress, "skin_02_xuetiao_02").GetComponent<UIStretch>();
        }

        public void SetUsed()
        {
            used.SetActive(true);

            btnUse.SetActive(false);
            btnGold.SetActive(false);

            lbUnlockInfo.gameObject.SetActive(false);
            unlockProgress.SetActive(false);


        }

        public void SetUnUse()
        {
            used.SetActive(false);

            btnUse.SetActive(true);
            btnGold.SetActive(false);

            lbUnlockInfo.gameObject.SetActive(false);
            unlockProgress.SetActive(false);
        }

        public void SetGold(int goldNum)
        {
            used.SetActive(false);

            btnUse.SetActive(false);
            btnGold.SetActive(true);
            lbPrice.text = goldNum.ToString();

            lbUnlockInfo.gameObject.SetActive(false);
            unlockProgress.SetActive(false);
        }

        /// <summary>
        /// type doubles as the preference key for how far the player has got on that unlock
        /// condition. unlockCount is the target count.
        /// </summary>
        public void SetConditionUnlock(string type, int unlockCount, string unlockContext)
        {
            used.SetActive(false);

            btnUse.SetActive(false);
            btnGold.SetActive(false);

            lbUnlockInfo.gameObject.SetActive(true);
            unlockProgress.SetActive(true);

            // A condition type with no progress recorded yet reads 0.
            int completeCount = Singleton<GameContext>.Instance.GetKvPref<int>(type);
            lbCount.text = completeCount + "/" + unlockCount;
            lbUnlockInfo.text = unlockContext;
            // Fills up to 95% of the bar's relative width. For example, 3 of 10 gives 0.95 * 3 /
            // 10 = 0.285.
            progressStretch.relativeSize.x = 0.95f * completeCount / unlockCount;
            // With no progress yet, the fill is hidden and only the empty bar remains.
            progressStretch.gameObject.SetActive(completeCount > 0);
        }
    }
    
    /// <summary>
    /// Swipe threshold that OnDrag compares against, after scaling the accumulated drag by
    /// Screen.width / 800.
    /// </summary>
    public float dragWidth;

    private Transform containerCar;
    private UIAnchor carsAnchor;

    private Transform containerRoad;
    private DisplayRoad displayRoad;

    private DisplayCar displayCar;

    private Transform containerTail;
    private UIAnchor tailsAnchor;

    private GameObject btnRewardAd;

    private List<RoadConfig> roadConfigs;
    private List<TailConfig> tailConfigs;

    /// <summary>
    /// Position within the list of the active tab. The two per-tab fields keep each tab's last
    /// position, so switching tabs with resetIndex false returns to it.
    /// </summary>
    public int curIndex;
    public int curCarIndex;
    public int curRoadTailIndex;

    /// <summary>
    /// Last valid index of the active list, which is its count minus 1.
    /// </summary>
    public int maxIndex;


    private Camera skinCamera;

    /// <summary>
    /// Gold cost of the locked gold item currently shown, set by the RefreshProgress methods when
    /// they choose SetGold. The gold button charges this amount.
    /// </summary>
    private int price;

    private UILabel lbType;
    private UILabel lbPage;

    private GameObject btnBgCar;
    private GameObject btnBgRoad;


    private GameObject carNew;
    private GameObject roadTailNew;

    private CarManager carManager;
    private RoadTailManager roadTailManager;

    public override BaseUIForm LastPage
    {
        get
        {
            return SingletonScript<UIManager>.Instance.GetPage<PageMain>();
        }
    }


    private SkinPossessInfo skinPossessInfo;


    /// <summary>
    /// Looks up the widgets, builds the managers, and loads all four config lists before ResetCar.
    /// ResetCar reads carConfigs through the car manager, so the lists must be filled first. A
    /// "UseSkin" message refreshes the status widgets.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        btnRewardAd = GameObjectTransformExtensions.FindChildRecursive(gameObject, "btn_reward_ad").gameObject;
        carNew = transform.Find("btn_car/icon_new").gameObject;
        roadTailNew= transform.Find("btn_road_tail/icon_new").gameObject;

        Type.showType = UIFormShowType.ReverseChange;

        skinPossessInfo = new SkinPossessInfo(transform);

        roadTailManager = new RoadTailManager();

        containerCar = GameObjectTransformExtensions.FindChildRecursive(gameObject, "container_car");
        carManager = new CarManager(containerCar);
        carsAnchor = containerCar.GetComponent<UIAnchor>();

        containerRoad = GameObjectTransformExtensions.FindChildRecursive(gameObject, "container_road");
        displayRoad = containerRoad.GetComponent<DisplayRoad>();

        displayCar = containerCar.GetComponent<DisplayCar>();

        containerTail = GameObjectTransformExtensions.FindChildRecursive(gameObject, "container_tail");
        tailsAnchor = containerTail.GetComponent<UIAnchor>();

        lbType = GameObjectTransformExtensions.FindChildRecursive(gameObject, "label_skin_02_che").GetComponent<UILabel>();
        lbPage = GameObjectTransformExtensions.FindChildRecursive(lbType.gameObject, "label_skin_02_shuliang").GetComponent<UILabel>();
        btnBgCar= GameObjectTransformExtensions.FindChildRecursive(gameObject, "skin_02_pifu_x").gameObject;
        btnBgRoad = GameObjectTransformExtensions.FindChildRecursive(gameObject, "skin_02_lu_x").gameObject;

        carManager.InitSkinCars();
        roadTailManager.InitRoadTail();
        

        InitSkinRoads();
        InitSkinTails();

        ResetCar();

        base.ReceiveMessage("UseSkin", delegate (KeyValuesUpdate kv) {
            RefreshProgress();
        });
    }

    /// <summary>
    /// skinCamera stays null until this runs, which is why Freeze and Show test it before use.
    /// </summary>
    private void Start()
    {
        skinCamera = GameObject.Find("SkinCamera").GetComponent<Camera>();
    }


    /// <summary>
    /// Turns off the preview camera and hides the tail skins as well as running the base freeze.
    /// </summary>
    public override void Freeze()
    {
        base.Freeze();

        if (skinCamera)
        {
            skinCamera.enabled = false;
        }

        SingletonScript<TailSkinManager>.Instance.HideSkins();
    }


    public override void OnBack()
    {
        base.OnBack();

        Freeze();

        SingletonScript<UIManager>.Instance.Close("FixedSkinNavi");

    }

    Sequence seqCarAnim;
    /// <summary>
    /// While the car tab is shown, Back does not leave at once. It reloads the equipped car, runs
    /// it, blocks clicks through frozeClick, and after 0.5 seconds calls PaochuEnd. Any earlier
    /// sequence is killed first without completing, so its pending callback does not also fire.
    /// </summary>
    public override void ClickBackKey()
    {
        if (displayCar.gameObject.activeSelf)
        {
            if (seqCarAnim != null)
            {
                seqCarAnim.Kill(false);
                seqCarAnim = null;
            }

            // Cleared again in Show, so clicks work once the page is shown.
            GlobalData.Instance.frozeClick = true;

            displayCar.LoadCar(SingletonScript<GameModel>.Instance.GetCar(GameContext.Instance.car_config), true);
            displayCar.Run();

            seqCarAnim = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate
            {
                CarAnimatorFunc.Instance.PaochuEnd();
            });
        }
        else
        {
            base.ClickBackKey();
        }
    }


    private void OnVideoReady()
    {
        // The reward-ad button is visible only while a video ad reports ready.
        btnRewardAd.SetActive(DoodlePlatform.IsVideoAdsReady());
    }

    private void OnVideoClosed()
    {
        // Grants 50 gold whenever the video ad closes.
        DataManager.Instance.AddGold(50);
    }

    /// <summary>
    /// Clears frozeClick, shows the overlays and lighting for the skin view, and hooks the video-ad
    /// events. Everything else is rebuilt only when the page was closed beforehand.
    /// </summary>
    public override void Show(params object[] messages)
    {
        GlobalData.Instance.frozeClick = false;
        // Read before base.Show so it gives the state from before this call.
        bool isClose = IsClose();

        base.Show();

        btnRewardAd.SetActive(DoodlePlatform.IsVideoAdsReady());

        SingletonScript<UIManager>.Instance.Show("FixedSkinNavi");

        if (isClose)
        {
            carManager.InitSkinCars();
            roadTailManager.InitRoadTail();
            SingletonScript<TailSkinManager>.Instance.LoadTailSkins();

            // ResetRoadTail runs before ResetCar, so the page comes back on the car tab, with the
            // tail skins that ResetRoadTail showed hidden again by ResetCar.
            ResetRoadTail();
            ResetCar();
            SingletonScript<GameModel>.Instance.CheckCar();
            displayCar.Run();
        }

        if (skinCamera)
        {
            skinCamera.enabled = true;

        }

        // Tail skins are shown only when the road tab is the one left active.
        if (containerTail.gameObject.activeSelf)
        {
            SingletonScript<TailSkinManager>.Instance.ShowSkins();
        }

        SingletonScript<RewardManager>.Instance.OnToggle(string.Empty, 0, 0);
        RefreshProgress();

        SingletonScript<UIManager>.Instance.Show("FixedCoin");
        SingletonScript<UIManager>.Instance.Show("FixedBtnBack");

        SingletonScript<LightManager>.Instance.SetSkin();

        // Removed first, so a Show that is not paired with a Close leaves one of each.
        SingletonScript<UnityHandler>.Instance.onVideoReady -= OnVideoReady;
        SingletonScript<UnityHandler>.Instance.onVideoClosed -= OnVideoClosed;
        SingletonScript<UnityHandler>.Instance.onVideoReady += OnVideoReady;
        SingletonScript<UnityHandler>.Instance.onVideoClosed += OnVideoClosed;

        AndroidModel.AdShowVideoAd();
    }


    /// <summary>
    /// Undoes Show: it hides the tail skins, switches the lighting back to play, closes the
    /// navigation overlay and removes both video handlers.
    /// </summary>
    public override void Close()
    {
        base.Close();
        SingletonScript<TailSkinManager>.Instance.HideSkins();
        SingletonScript<LightManager>.Instance.SetPlay();
        SingletonScript<UIManager>.Instance.Close("FixedSkinNavi");
        SingletonScript<UnityHandler>.Instance.onVideoReady -= OnVideoReady;
        SingletonScript<UnityHandler>.Instance.onVideoClosed -= OnVideoClosed;
    }

    /// <summary>
    /// Sets the "new" badges from the model's queries for unchecked cars and unchecked road-tail
    /// pairings.
    /// </summary>
    public void UpdateIconNew()
    {
        carNew.SetActive(SingletonScript<GameModel>.Instance.HasCarUncheck());
        roadTailNew.SetActive(SingletonScript<GameModel>.Instance.HasRoadTailUncheck());
    }

    /// <summary>
    /// Switches to the car tab. resetIndex true jumps to the equipped car; false restores
    /// curCarIndex from the last visit to the tab.
    /// </summary>
    public void ResetCar(bool resetIndex = true)
    {
        // The containers are set first because SetSkin, RefreshProgress, UseSkin and UnlockSkin
        // pick their branch from which container is active.
        containerCar.gameObject.SetActive(true);
        containerRoad.gameObject.SetActive(false);
        containerTail.gameObject.SetActive(false);

        SingletonScript<TailSkinManager>.Instance.HideSkins();
        if (resetIndex)
        {
            curCarIndex = curIndex = carManager.CurEquipedCarIndex;
        }
        else
        {
            curIndex = curCarIndex;
        }
        carsAnchor.relativeOffset.x = 0.5f;

        maxIndex = carManager.NumCar - 1;
        lbType.text = "CAR";

        btnBgCar.SetActive(true);
        btnBgRoad.SetActive(false);

        RefreshProgress();
        SetSkin(curIndex);
    }

    /// <summary>
    /// Switches to the road tab, which activates both the road and the tail containers and resets
    /// the tail skin display. resetIndex works the same way as in ResetCar.
    /// </summary>
    public void ResetRoadTail(bool resetIndex = true)
    {
        containerCar.gameObject.SetActive(false);
        containerRoad.gameObject.SetActive(true);
        containerTail.gameObject.SetActive(true);
        SingletonScript<TailSkinManager>.Instance.ShowSkins();
        SingletonScript<TailSkinManager>.Instance.Reset();

        if (resetIndex)
        {
            curRoadTailIndex = curIndex = roadTailManager.CurRoadTailEquipIndex;
        }
        else
        {
            curIndex = curRoadTailIndex;
        }
        tailsAnchor.relativeOffset.x = 0.5f;

        maxIndex =roadTailManager.roadTailConfigs.Count - 1;
        lbType.text = "ROAD";

        btnBgCar.SetActive(false);
        btnBgRoad.SetActive(true);

        RefreshProgress();
        SetSkin(curIndex);
    }


    /// <summary>
    /// Loads the tail configs and sorts them with the same unlocked-first, then sort, rule as the
    /// other lists.
    /// </summary>
    private void InitSkinTails()
    {
        tailConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<TailConfig>();
        tailConfigs.Sort(delegate (TailConfig tail1, TailConfig tail2)
        {
            if (tail1.unlock && !tail2.unlock)
            {
                return -1;
            }
            else if (!tail1.unlock && tail2.unlock)
            {
                return 1;
            }
            else
            {
                return tail1.sort - tail2.sort;
            }
        });
    }

    /// <summary>
    /// Loads the road configs and sorts them with the same rule. SetSkin uses this list to turn a
    /// pairing's roadID into a RoadConfig.
    /// </summary>
    private void InitSkinRoads()
    {
        roadConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<RoadConfig>();
        roadConfigs.Sort(delegate (RoadConfig road1, RoadConfig road2)
        {
            if (road1.unlock && !road2.unlock)
            {
                return -1;
            }
            else if (!road1.unlock && road2.unlock)
            {
                return 1;
            }
            else
            {
                return road1.sort - road2.sort;
            }
        });
    }

    public void NextSkin()
    {
        // Wraps forward. With 5 items (maxIndex 4), index 4 becomes 5 % 5 = 0.
        curIndex = (curIndex + 1) % (maxIndex + 1);
        SetSkin(curIndex);
        RefreshProgress();
    }

    public void PreSkin()
    {
        // Adds the count before the modulo because C# % keeps the sign of the dividend. With 5
        // items, index 0 gives (0 - 1 + 5) % 5 = 4, whereas -1 % 5 would give -1.
        curIndex = (curIndex - 1 + (maxIndex + 1)) % (maxIndex + 1);

        SetSkin(curIndex);
        RefreshProgress();
    }

    /// <summary>
    /// Previews the item at index and stores index as that tab's remembered position.
    /// </summary>
    private void SetSkin(int index)
    {
        if (containerCar.gameObject.activeSelf)
        {
            var carConfig = carManager.carConfigs[index];
            curCarIndex = index;
            displayCar.LoadCar(carConfig, false);
        }
        else
        {
            var roadTailConfig = roadTailManager.roadTailConfigs[index];
            curRoadTailIndex = index;

            // If no road id matches, idx stays 0 and the first road in the sorted list is
            // displayed.
            int idx = 0;
            for (int i = 0; i < roadConfigs.Count; i++)
            {
                if (roadConfigs[i].id == roadTailConfig.roadID)
                {
                    idx = i;
                    break;
                }
            }

            displayRoad.LoadRoad(roadConfigs[idx]);
            // The tail is drawn with the light-or-dark setting of the road it is shown on.
            bool isLight = SingletonScript<GameModel>.Instance.GetTailColorIsLight(roadConfigs[idx].id);
            SingletonScript<TailSkinManager>.Instance.ShowTail(roadTailConfig.tailID, isLight);
        }
    }

    private void RefreshProgress()
    {
        // Page label is 1-based. For example, curIndex 2 with maxIndex 6 reads "3/7".
        lbPage.text = (curIndex + 1) + "/" + (maxIndex + 1);
        if (containerCar.gameObject.activeSelf)
        {
            RefreshProgressCar();
        }
        else if (containerRoad.gameObject.activeSelf)
        {
            RefreshProgressRoadTail();
        }

        UpdateIconNew();
    }

    /// <summary>
    /// Same status rules as RefreshProgressCar, applied to tailConfigs at curIndex.
    /// </summary>
    private void RefreshProgressTail()
    {
        TailConfig tailConfig = tailConfigs[curIndex];

        // The checks run in priority order: equipped, then owned (or all skins unlocked by
        // Release.unlockAllSkin), then buyable with gold, then condition progress.
        if (tailConfig.id.Equals(GameContext.Instance.tail_config))
        {
            skinPossessInfo.SetUsed();
        }
        else if (tailConfig.unlock || Release.unlockAllSkin)
        {
            skinPossessInfo.SetUnUse();
        }
        else if (tailConfig.type.Equals("gold"))
        {
            // For gold items, unlockCount is the price rather than a condition count.
            price = tailConfig.unlockCount;
            skinPossessInfo.SetGold(price);
        }
        else
        {
            skinPossessInfo.SetConditionUnlock(tailConfig.type, tailConfig.unlockCount, tailConfig.unlockContext);
        }
    }

    private void RefreshProgressRoadTail()
    {
        RoadTailConfig roadTailConfig = roadTailManager.roadTailConfigs[curIndex];

        // Counts as in use only when both the road and the tail match the equipped pair.
        if (roadTailConfig.roadID.Equals(GameContext.Instance.road_config)&&
            roadTailConfig.tailID.Equals(GameContext.Instance.tail_config))
        {
            skinPossessInfo.SetUsed();
        }
        else if (roadTailConfig.unlock || Release.unlockAllSkin)
        {
            skinPossessInfo.SetUnUse();
        }
        else if (roadTailConfig.type.Equals("gold"))
        {
            price = roadTailConfig.unlockCount;
            skinPossessInfo.SetGold(price);
        }
        else
        {
            skinPossessInfo.SetConditionUnlock(roadTailConfig.type, roadTailConfig.unlockCount, roadTailConfig.unlockContext);
        }
    }


    private void RefreshProgressCar()
    {
        // Uses the same priority order as the tail status: an equipped car shows as used even if
        // the unlock flags would also apply.
        CarConfig carConfig = carManager.carConfigs[curIndex];

        if (carConfig.id.Equals(GameContext.Instance.car_config))
        {
            skinPossessInfo.SetUsed();
        }
        else if (carConfig.unlock || Release.unlockAllSkin)
        {
            skinPossessInfo.SetUnUse();
        }
        else if (carConfig.type.Equals("gold"))
        {
            price = carConfig.unlockCount;
            skinPossessInfo.SetGold(price);
        }
        else
        {
            skinPossessInfo.SetConditionUnlock(carConfig.type, carConfig.unlockCount, carConfig.unlockContext);
        }
    }

    /// <summary>
    /// Equips the item on the active tab. On the road tab, it sets both the road and the tail. The
    /// refresh then shows the used state.
    /// </summary>
    public void UseSkin()
    {
        if (containerCar.gameObject.activeSelf)
        {
            GameContext.Instance.car_config = carManager.carConfigs[curIndex].id;
        }
        else if (containerRoad.gameObject.activeSelf)
        {
            RoadTailConfig roadTailConfig = roadTailManager.roadTailConfigs[curIndex];
            GameContext.Instance.road_config = roadTailConfig.roadID;
            GameContext.Instance.tail_config = roadTailConfig.tailID;
        }

        RefreshProgress();
    }

    /// <summary>
    /// Logs the spend, marks the current item unlocked and checked, and stores it. Gold is deducted
    /// by OnClick before this is called, and the item is not equipped. Without a re-sort, curIndex
    /// stays on the item just bought.
    /// </summary>
    public void UnlockSkin()
    {
        if (containerCar.gameObject.activeSelf)
        {
            FlurryLogger.Instance.Gold_Spent(carManager.carConfigs[curIndex].id);
            carManager.carConfigs[curIndex].unlock = true;
            carManager.carConfigs[curIndex].isCheck = true;
            SingletonScript<GameModel>.Instance.model.Update(carManager.carConfigs[curIndex]);
        }
        else if (containerRoad.gameObject.activeSelf)
        {
            FlurryLogger.Instance.Gold_Spent(roadTailManager.roadTailConfigs[curIndex].id);
            roadTailManager.Unlock(curIndex);
        }

        RefreshProgress();
    }




    /// <summary>
    /// Ignores all clicks while frozeClick is set, and otherwise dispatches on the clicked object's
    /// name.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        if (GlobalData.Instance.frozeClick)
        {
            return;
        }

        switch (go.name)
        {
            case "btn_reward_ad":
                if (DoodlePlatform.IsVideoAdsReady())
                {
                    DoodlePlatform.ShowVideoAds();
                }
                break;
            case "btn_car":
                // Clicking the tab that is already active does nothing, which keeps the current
                // position.
                if (containerCar.gameObject.activeSelf)
                {
                    return;
                }

                ResetCar(false);
                break;
            case "btn_road_tail":
                // The tail container is active only on the road tab, so it serves as that tab's
                // marker.
                if (containerTail.gameObject.activeSelf)
                {
                    return;
                }
                SingletonScript<GameModel>.Instance.CheckRoadTail();
                ResetRoadTail(false);
                break;
            case "skin_02_huan_01":
                PreSkin();
                break;
            case "skin_02_huan_02":
                NextSkin();
                break;
            case "skin_02_shiyong":
                UseSkin();
                break;
            case "skin_02_jinbi":
                // Charges the price left by the last refresh. A false result from AddGold leads to
                // the not-enough-gold toast and no unlock. The unlock dialog receives the config
                // that was just unlocked.
                if (DataManager.Instance.AddGold(-price))
                {
                    UnlockSkin();
                    if (containerCar.gameObject.activeSelf)
                    {
                        SingletonScript<UIManager>.Instance.Show("DlgNewSkinUnlock", carManager.carConfigs[curIndex]);
                    }
                    else if (containerRoad.gameObject.activeSelf)
                    {
                        SingletonScript<UIManager>.Instance.Show("DlgNewSkinUnlock", roadTailManager.roadTailConfigs[curIndex]);
                    }
                }
                else
                {
                    DoodlePlatform.Toast("NOT ENOUGH GOLD");
                }
                break;

        }
    }

    /// <summary>
    /// Horizontal drag gathered since the last press or skin change.
    /// </summary>
    private float moveWidth = 0f;

    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {
            case "skin_02_beijing":
                // A change of direction restarts the total from the new delta, so a back-and-forth
                // wiggle does not build up to a switch.
                if (delta.x > 0 && moveWidth < 0 || delta.x < 0 && moveWidth > 0)
                {
                    moveWidth = delta.x;
                }
                else
                {
                    moveWidth += delta.x;
                }

                // Scales the total by Screen.width / 800. For example, with dragWidth 100 on a
                // 1600-pixel-wide screen, a rightward total above 50 goes to the previous skin.
                // The total is then zeroed, so a long drag can switch again after another full
                // threshold.
                if (moveWidth * Screen.width / 800f > dragWidth)
                {
                    PreSkin();
                    moveWidth = 0;
                }

                // A leftward total past the negative threshold goes to the next skin.
                if (moveWidth * Screen.width / 800 < (-dragWidth))
                {
                    NextSkin();
                    moveWidth = 0;
                }
                break;
        }
    }

    public override void OnPress(GameObject go, bool pressed)
    {
        switch (go.name)
        {
            case "skin_02_beijing":
                // Pressing on or releasing the background drops any leftover drag total.
                moveWidth = 0f;
                break;
        }
    }

    public override void OnHover(GameObject go, bool isOver)
    {

    }

}
