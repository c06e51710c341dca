/*
 * Base for popups. Awake wires the optional close button to Hide, and Show bounces root through
 * scale 0, 1.05, 0.95 and 1. Hide shrinks root to 0 over 0.3 s, deactivates it, then restores
 * scale 1.
 */
using DG.Tweening;

using UnityEngine;

using UnityEngine.UI;

public class PopupManager : MonoBehaviour {
  public Transform root;
  public   Button closeBtn;

  public virtual void Awake() {
    if (closeBtn != null) {
      closeBtn.onClick.AddListener(_OnCloseBtnClick);
    }
  }

  public virtual void Show() {
    gameObject.SetActive(true);
    root.DOScale(Vector2.zero, 0f);
    root.DOScale(Vector2.one * 1.05f, 0.2f).onComplete = () => {
      root.DOScale(Vector2.one * 0.95f, 0.07f).onComplete = () => {
        root.DOScale(Vector2.one, 0.07f);
      };
    };
  }

  public virtual void Hide() {
    root.DOScale(Vector2.zero, 0.3f).onComplete = () => {
      gameObject.SetActive(false);
      root.DOScale(Vector2.one, 0f);
    };
  }

  void _OnCloseBtnClick() {
    Hide();
  }
}
