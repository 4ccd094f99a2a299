/*
 * Debug panel that shows the name of the map the car is on. Each Show reads the front map of the
 * current game mode and displays its root object's name without Unity's "(Clone)" suffix.
 */
using UnityEngine;
using Zenritix.Unity.UI;
using System;
using Control;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using game.mode;

namespace UI.UIForms
{
    public class FixedDebug : FixedUIForm
    {

        UILabel lbRoadName;

        public override void OnClick(GameObject go)
        {
        }

        public override void Awake()
        {
            base.Awake();
            Type.showType = UIFormShowType.Normal;
            lbRoadName = transform.Find("lb_road_name").GetComponent<UILabel>();
        }

        public void SetRoadName(string name)
        {
            // Unity appends "(Clone)" to instantiated objects, so "Road3(Clone)" is shown as
            // "Road3".
            lbRoadName.text = name.Replace("(Clone)", string.Empty);
        }

        public override void Show(params object[] messages)
        {
            base.Show(messages);

            // The game mode must have at least one loaded map, or First is null and this throws.
            Map currentMap = SingletonScript<GameManager>.Instance.currentGameMode.loadedMap.First.Value;
            SetRoadName(currentMap.transform.root.name);
        }
    }
}
