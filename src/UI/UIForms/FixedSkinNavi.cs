/*
 * A navigation form drawn on the top camera layer whose two buttons step the skin page back or
 * forward. Awake moves the object and its children onto that layer.
 */
using System.Collections.Generic;
using player.Util.ngui;
using UnityEngine;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using jalriNor.Cs;
using Game;


namespace UI.UIForms {
  public class FixedSkinNavi : TopCameraUIForm {
    static Dictionary< string, int > map;

    public override void Awake() {
      base.Awake();
      gameObject.transform.SetLayer( "top_camera", true );
    }
    public override void OnClick( GameObject go ) {
      // While the global freeze flag is set, every click is dropped.
      if ( Singleton< GlobalData >.Instance.frozeClick ) {
        return;
      }
      switch ( go.name ) {
        case "btn_last":
          SingletonScript< UIManager >.Instance.GetPage< PageSkin >().PreSkin();
          break;
        case "btn_next":
          SingletonScript< UIManager >.Instance.GetPage< PageSkin >().NextSkin();
          break;
      }
      return;
    }
  }
}
