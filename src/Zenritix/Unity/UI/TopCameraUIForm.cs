/*
 * Base form for UI that must draw above all other forms. Awake marks the form type as TopCamera
 * and raises its panel depth. The input handlers are empty, so subclasses override only what they
 * need.
 */
using System;
using player.Util.ngui;
using UnityEngine;

namespace Zenritix.Unity.UI {
  /// ///////////////////////////////////////////////////////
  /// UI界面：用在必须在最上层显示的UI
  /// ///////////////////////////////////////////////////////

  public class TopCameraUIForm : BaseUIForm
  {

    public override void Awake()
    {
      base.Awake();
      Type.formType = UIFormType.TopCamera;
      // A panel with a higher depth draws over panels with a lower one.
      panel.depth = 10;
    }

    public override void OnClick( GameObject go ) {
    }

    public override void OnDrag( GameObject go, Vector2 delta ) {
    }

    public override void OnPress( GameObject go, bool pressed ) {
    }

    public override void OnHover( GameObject go, bool isOver ) {
    }
  }
}
