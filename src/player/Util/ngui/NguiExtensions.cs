/*
 * Extension helpers that drive NGUI layout and tweens on a game object. An anchor, stretch or
 * alpha is first snapped to its start value. A tween component is then added or reused on the same
 * object, reset to its start and played. For Once-style tweens, a finish handler runs the caller's
 * action and then tidies up the component or the object's visibility. Looping styles never get
 * that handler. The slider helpers only look up a UIWidget on the given object and assign it.
 */
using System;
using System.Linq;
using player.Util;
using UnityEngine;
using DG.Tweening;
using jalriNor.Unity.GameObjects;


namespace player.Util.ngui {
  public static class NguiExtensions {

    /// <summary>
    /// Chooses what AnchorTween does to the object when a Once tween ends: leave it as is,
    /// deactivate it with its children, or fade its UIWidget from 1 to 0 over 0.5 s and hide it.
    /// </summary>
    public enum DeActiveType {
      None,
      UnActive,
      Fade,
    }
    /// <summary>
    /// runOnlyOnce is cleared so the anchor keeps re-positioning while the tween changes its
    /// offset. The offset is applied to `from` at once, so the first visible frame is already at
    /// the start point. `_anchor` is the same object as `anchor`.
    /// </summary>
    public static TweenAnchor AnchorTween(this UIAnchor anchor, Vector2 from, Vector2 to, float duration = 0.8f, Action onFinished = null, DeActiveType deActiveType = DeActiveType.UnActive, bool ignoreTimeScale = true, UITweener.Style style = UITweener.Style.Once ) {
      var _anchor = anchor;
      _anchor.runOnlyOnce = false;
      _anchor.relativeOffset = from;
      _anchor.enabled = true;
      RePosition(_anchor, from);
      
      // An existing TweenAnchor is reused, so its earlier settings are overwritten here.
      var tween = anchor.gameObject.AddMissingComponent<TweenAnchor>();
      tween.useBezier = false;
      tween.from = from;
      tween.to = to;
      tween.ignoreTimeScale = ignoreTimeScale; 
      tween.enabled = true;
      tween.tweenFactor = 0;
      tween.style = style;
      tween.duration = duration;
      if ( style == UITweener.Style.Once ) {
        // EventDelegate.Set replaces any earlier finish handlers, so only this call's cleanup
        // runs.
        EventDelegate.Set( tween.onFinished, () => {
          if ( onFinished != null ) {
            onFinished();
          }
          // The component is removed, so the next AnchorTween call starts with a fresh
          // TweenAnchor.
          _anchor.gameObject.RemoveComponent<TweenAnchor>();
          //  不要 禁用 动画脚本， 因为 widget 被隐藏时 动画不会修改 bound， 导致 如果反复的 显示隐藏 就会变 就会出现只有 几个动画效果能用
          _anchor.runOnlyOnce = true;
          switch ( deActiveType ) {
          case DeActiveType.Fade:
            var widget = anchor.gameObject.GetComponent<UIWidget>();
            if ( widget != null ) {
              widget.TweenAlpha( 1, 0, 0.5f, style:UITweener.Style.Once, hideOnFinished:true );
            }
            break;
          case DeActiveType.None:
            break;
          case DeActiveType.UnActive:
            anchor.gameObject.SetActiveRecursively( false );
            break;
          }
        }
        );
      }
      // This reset, together with tweenFactor 0, makes playback begin exactly at `from`.
      tween.ResetToBeginning();
      tween.Play();
      anchor.gameObject.UIShow();
      return tween;
    }
    /// <summary>
    /// This follows the same pattern as AnchorTween, but on a stretch's relative size. On a Once
    /// finish, the handler disables the tween and clears its own handler list rather than removing
    /// the component. onUpdate is assigned directly and replaces any earlier one.
    /// </summary>
    public static TweenStretch TweenStretchScale( this UIStretch stretch, Vector2 from, Vector2 to, float duration = 1.0f, 
        UITweener.Style style = UITweener.Style.Once, bool ignoreTimeScale = true,  Action onFinished = null, Action onUpdate = null ) {
      var _stretch = stretch;
      _stretch.runOnlyOnce = false;
      _stretch.enabled = true;
      _stretch.Resize( from.x, from.y );
      var tween = stretch.gameObject.AddMissingComponent<TweenStretch>();
      tween.enabled = true;
      tween.duration = duration;
      tween.ignoreTimeScale = ignoreTimeScale;
      tween.style = style;
      tween.from = from;
      tween.to = to;
      tween.tweenFactor = 0;
      tween.onUpdate = onUpdate;
      if ( style == UITweener.Style.Once ) {
        EventDelegate.Set( tween.onFinished, () => {
          if ( onFinished != null ) {
            onFinished();
          }
          _stretch.runOnlyOnce = true;
          tween.enabled = false;
          tween.onFinished.Clear();
        } );
      }
      tween.ResetToBeginning();
      tween.Play();
      return tween;
    }

    /// <summary>
    /// With the defaults, the scale ping-pongs between (1,1,1) and (1.05,1.05,1.05) every 0.8 s
    /// with BounceIn easing. onFinished is wired only for the Once style.
    /// </summary>
    public static void AddScaleTween(
        this GameObject obj, float scaleFrom = 1.0f, float scaleTo = 1.05f, float duration = 0.8f, 
        UITweener.Style style = UITweener.Style.PingPong, bool ignoreTimeScale = false, Action onFinished = null ) {

      var stretch = obj.GetComponent<UIStretch>();

      // A UIStretch on the same object is set to run only once, so it does not keep running
      // alongside the scale tween.
      if ( stretch != null ) {
        stretch.runOnlyOnce = true;
      }
      var tween = obj.AddMissingComponent<TweenScale>();
      tween.style = style;
      tween.from = Vector3.one * scaleFrom;
      tween.to = Vector3.one * scaleTo;
      tween.enabled = true;
      tween.duration = duration;
      tween.ResetToBeginning();
      // The method is set after ResetToBeginning, and it applies from the first frame of Play.
      tween.method = UITweener.Method.BounceIn;
      if ( onFinished != null && style == UITweener.Style.Once ) {
        EventDelegate.Set( tween.onFinished, () => {
          onFinished();
          tween.onFinished.Clear();
        }
        );
      }
      tween.Play();
    }

    public static void Resize(this UIStretch stretch, Vector2 size) {
      stretch.Resize (size.x, size.y);
    }
    /// <summary>
    /// Both Resize overloads end here: they write both relativeSize components, then apply them
    /// with the parameterless Resize.
    /// </summary>
    public static void Resize( this UIStretch stretch, float x, float y ) {
      stretch.relativeSize.x = x;
      stretch.relativeSize.y = y;
      stretch.Resize();
    }
    /// <summary>
    /// GetComponentsInChildren also returns this stretch itself, so it is resized a second time in
    /// the loop. Inactive children are not returned.
    /// </summary>
    public static void ResizeRecursize( this UIStretch stretch) {
      stretch.Resize();
      var stretches = stretch.GetComponentsInChildren< UIStretch >();
      foreach ( var s in stretches ) {
        s.Resize();
      }
    }
    /// <summary>
    /// Both RePosition overloads write the offset and then re-position at once, so the change shows
    /// without waiting for the anchor's own update.
    /// </summary>
    public static void RePosition( this UIAnchor anchor, float x, float y ) {
      anchor.relativeOffset.x = x;
      anchor.relativeOffset.y = y;
      anchor.rePosition();
    }
    public static void RePosition( this UIAnchor anchor, Vector2 pos ) {
      anchor.relativeOffset.x = pos.x;
      anchor.relativeOffset.y = pos.y;
      anchor.rePosition();
    }
    /// <summary>
    /// Alpha is set to `from` before the tween is added, so the first frame does not flash the old
    /// alpha. At the end of a Once fade, alpha goes back to 1 before the hide, so the next show is
    /// not invisible.
    /// </summary>
    public static void TweenAlpha<T> (  this T widget, float @from, float to, float duration, 
          UITweener.Style style = UITweener.Style.Once, bool hideOnFinished = true ) where T: UIWidget {
      widget.gameObject.UIShow();

      widget.alpha = from;
      var tween = AddTweenAlpha( widget.gameObject, from, to, duration, style );
      if ( hideOnFinished && style == UITweener.Style.Once ) {
        EventDelegate.Set( tween.onFinished, () => {
          // The style is checked again because the caller may have switched the tween to a looping
          // style after this call.
          if ( tween.style == UITweener.Style.Once ) {
            widget.gameObject.RemoveComponent< TweenAlpha >();
            widget.alpha = 1;
            widget.gameObject.UIHide();
          }
        } );
      }
    }

    /// <summary>
    /// There is no Play call here: enabling the reset component is what starts it. The style is set
    /// after the reset.
    /// </summary>
    public static TweenAlpha AddTweenAlpha( this GameObject obj, float @from, float to, float duration, 
        UITweener.Style style = UITweener.Style.Once ) {
      var tween = obj.GetComponentOrNew< TweenAlpha >();
      tween.enabled = true;
      tween.from = from;
      tween.to = to;
      tween.duration = duration;
      tween.ResetToBeginning();
      tween.style = style;
      return tween;
    }
    /// <summary>
    /// This is the panel version of TweenAlpha, but it does not show the object before fading.
    /// </summary>
    public static void TweenPanelAlpha( this UIPanel panel, float from, float to, float duration, 
        UITweener.Style style = UITweener.Style.Once, bool hideOnFinished = true ) {
      panel.alpha = from;
      var tween = AddTweenAlpha( panel.gameObject, from, to, duration, style );
      if ( hideOnFinished && style == UITweener.Style.Once ) {
        EventDelegate.Set( tween.onFinished, () => {
          if ( tween.style == UITweener.Style.Once ) {
            panel.gameObject.RemoveComponent<TweenAlpha>();
            panel.alpha = 1;
            panel.gameObject.UIHide();
          }
        } );
      }
    }

    /// <summary>
    /// If `fore` has no UIWidget, null is assigned and returned.
    /// </summary>
    public static UIWidget SliderSetForeground( this UISlider slider, Transform fore ) {
      slider.foregroundWidget = fore.GetComponent<UIWidget>();

      return slider.foregroundWidget;
    }
    /// <summary>
    /// The GameObject overloads forward through the object's transform.
    /// </summary>
    public static UIWidget SliderSetForeground( this UISlider slider, GameObject fore ) {
      return SliderSetForeground( slider, fore.transform );
    }
    public static UIWidget SliderSetBackground( this UISlider slider, Transform back ) {
      slider.backgroundWidget = back.GetComponent<UIWidget>();

      return slider.backgroundWidget;
    }
    public static UIWidget SliderSetBackground( this UISlider slider, GameObject back ) {
      return SliderSetBackground( slider, back.transform );
    }
  }
}
