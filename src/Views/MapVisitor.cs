/*
 * Draws one visitor on the map. SetVisitor binds it to a visitor container, sets its Spine skin
 * and follows the container's animation. UpdatePosition, called each frame by MapVisitorView,
 * copies the container's position, sets depth from height and turns the sprite toward the current
 * target, while SetVisible toggles the display object.
 */
using Melsatra;
using Spine.Unity;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

public class MapVisitor : DisposableMono, IMapVisitor
{
  private const float PathErrorMargin = 10f;

  public IVisitorContainer Visitor { get; protected set; }

  public IPath Path { get; set; }
  public bool IsVisible { get; set; }

  public Transform DisplayObject;
  public Transform DisplayRoot;
  public GameObject Parent;
  public SkeletonAnimation SkeletonAnimation;

  public Vector3 Position { get { return transform.position; } }

  public string Name { get { return transform.name; } }

  public Vector3 TapEffectPosition { get { return transform.position + new Vector3(0, 120); } }

  public void Init()
  {
  }

  public void SetVisitor(IVisitorContainer newVisitor)
  {
    // Clears subscriptions from a previous visitor, so a pooled instance follows only the new
    // container.
    ClearDisposables();
    Visitor = newVisitor;

    SkeletonAnimation.Skeleton.SetSkin(newVisitor.SkinName);
    SkeletonAnimation.Skeleton.SetSlotsToSetupPose();
    SkeletonAnimation.AnimationState.Apply(SkeletonAnimation.Skeleton);

    AddDisposable(Visitor.SubscribeWeakly(() => Visitor.Animation, OnAnimationChanged));

    OnAnimationChanged();
  }

  public void OnAnimationChanged()
  {
    if (Visitor.Animation != null)
    {
      SkeletonAnimation.AnimationState.SetAnimation(0, Visitor.Animation, Visitor.IsLoop);
    }
  }

  //Changing the facing direction of the agent
  public void SetFacingDirection()
  {
    if (Visitor.State == VisitorState.Walk || Visitor.State == VisitorState.ActionExit)
    {
      // Faces right when at or left of the target's x; otherwise DisplayRoot is mirrored by a
      // negative x scale. Other states keep the last facing.
      var isMovingRight = transform.localPosition.x <= Visitor.CurrentTarget.Position.x;
      DisplayRoot.localScale = isMovingRight ? Vector3.one : new Vector3(-1f, 1f, 1f);
    }
  }

  public static void SetZPosition(Transform displayObject)
  {
    // Depth follows height as z = y / 10000, so y = 500 gives z = 0.05.
    displayObject.transform.position = new Vector3(displayObject.transform.position.x, displayObject.transform.position.y, displayObject.transform.position.y / 10000f);
  }

  public void SetVisible(bool isVisible, bool force = false)
  {
    // The state changes only when the request differs from IsVisible, unless force is set: with
    // IsVisible true, SetVisible(true) does nothing.
    if (!isVisible && (IsVisible || force))
    {
      IsVisible = false;
      DisplayObject.gameObject.SetActive(false);
    }
    else if (isVisible && (!IsVisible || force))
    {
      IsVisible = true;
      DisplayObject.gameObject.SetActive(true);
    }
  }

  public void UpdatePosition()
  {
    transform.localPosition = Visitor.Position;
    SetZPosition(DisplayObject);
    SetFacingDirection();
  }
}
