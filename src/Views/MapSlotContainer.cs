/*
 * Binds a map character view to a fixed character slot and drives its placement and looping
 * animations. The slot supplies position, facing and default animation; SetUICharacter attaches a
 * view and applies them in order, while the panic and tutorial animations replace a single DOTween
 * sequence held in _seq, killing the running one first. AnimationRemainTime holds a random 15 to
 * 30 second countdown that SetExhibitCaretaker and PlayCaretakerMapAnimation reset.
 */
using LORVAFEN.Models;
using LORVAFEN.Enums;
using DG.Tweening;
using UnityEngine;

public class MapSlotContainer
{
    /// <summary>
    /// Bounds in seconds for the random delay between caretaker idle animations.
    /// </summary>
    private const float CaretakerAnimateMinTime = 15f;
    private const float CaretakerAnimateMaxTime = 30f;

    public MapSlotContainer(MapCharacterSlot slot, int caretakerId)
    {
        CharacterId = caretakerId;
        MapCharacterSlot = slot;
    }

    public int CharacterId { get; protected set; }
    public MapCharacter MapCharacter { get; protected set; }
    public MapCharacterSlot MapCharacterSlot { get; protected set; }
    public Vector3 Position { get; set; }
    public Vector3 PositionDelta { get; set; }
    public int ExhibitId { get; protected set; }
    public float AnimationRemainTime { get; set; }

    /// <summary>
    /// The one active tween sequence; panic and tutorial animations replace it and UnsetUICharacter
    /// kills it.
    /// </summary>
    private Sequence _seq = null;

    public void SetUICharacter(MapCharacter mapCharacter, Vector3 positionDelta)
    {
        MapCharacter = mapCharacter;
        // A null view only clears the reference; position, animation and facing are applied only
        // to a real view.
        if (MapCharacter != null)
        {
            PositionDelta = positionDelta;
            // Debug label built from the slot's block id and slot id.
            MapCharacter.ReferenceID = string.Format("B: {0}, Id: {1}", MapCharacterSlot.BlockId, MapCharacterSlot.MapCharacterSlotId);

            UpdatePosition();
            PlayAnimation();
            SetDirection();
            MapCharacter.SetFacing(MapCharacterSlot.IsBackFacing);
        }
    }

    public void UnsetUICharacter()
    {
        // Only a sequence that is currently playing is killed before the view is released.
        if (_seq != null && _seq.IsPlaying())
        {
            _seq.Kill();
        }

        MapCharacter = null;
    }

    public void SetExhibitCaretaker(int exhibitId)
    {
        ExhibitId = exhibitId;
        // Float Random.Range, so any time from 15 to 30 seconds.
        AnimationRemainTime = Random.Range(CaretakerAnimateMinTime, CaretakerAnimateMaxTime);
    }

    public void UpdatePosition()
    {
        if (MapCharacter != null && MapCharacterSlot != null)
        {
            // Slot X and Y plus PositionDelta with z at 0; MapVisitor.SetZPosition then sets the
            // depth from the transform.
            MapCharacter.transform.localPosition = new Vector3(MapCharacterSlot.X + PositionDelta.x, MapCharacterSlot.Y + PositionDelta.y, 0);
            MapVisitor.SetZPosition(MapCharacter.transform);
        }
    }

    public void SetDirection()
    {
        SetDirection(MapCharacterSlot.IsLeft);
    }

    public void SetDirection(bool isLeft)
    {
        if (MapCharacter != null && MapCharacterSlot != null)
        {
            // Facing left mirrors the display root with a negative x scale; facing right restores
            // unit scale.
            MapCharacter.DisplayRoot.localScale = isLeft ? new Vector3(-1, 1, 1) : Vector3.one;
        }
    }

    public void PlayAnimation()
    {
        if (MapCharacter != null && MapCharacter != null)
        {
            MapCharacter.PlayAnimation(MapCharacterSlot.Animation, false, true);
        }
    }

    public void PlayPanicAnimation(float duration)
    {
        if (MapCharacter != null && MapCharacterSlot != null)
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }

            _seq = DOTween.Sequence();
            // Slot id parity picks the clip: even ids play GuestScreamRunFront1, odd ids
            // GuestScreamRunFront2.
            MapCharacter.PlayAnimation(string.Format("GuestScreamRunFront{0}", (MapCharacterSlot.MapCharacterSlotId % 2) + 1), false, true);
            _seq.AppendCallback(() =>
            {
                SetDirection(false);
            });

            // Run distance varies with slot id so neighbours spread out: id 4 gives 30 + 10 * 1 =
            // 40, running to X + 40, back to X - 40, then to X.
            float move = 30 + (10 * (MapCharacterSlot.MapCharacterSlotId % 3));
            // Each of the three legs takes duration / 3, so one loop lasts the full duration;
            // facing flips between legs.
            _seq.Append(MapCharacter.transform.DOLocalMoveX(MapCharacterSlot.X + move, duration/3f).SetEase(Ease.Linear));
            _seq.AppendCallback(() =>
            {
                SetDirection(true);
            });
            _seq.Append(MapCharacter.transform.DOLocalMoveX(MapCharacterSlot.X - move, duration/3f).SetEase(Ease.Linear));
            _seq.AppendCallback(() =>
            {
                SetDirection(false);
            });
            _seq.Append(MapCharacter.transform.DOLocalMoveX(MapCharacterSlot.X, duration/3f).SetEase(Ease.Linear));
            // -1 loops forever until the sequence is killed.
            _seq.SetLoops(-1);
            _seq.Play();

        }
        else
        {
            Debug.LogError("Failed to play panic animation");
        }
    }

    public void PlayTutorialAnimation()
    {
        if (MapCharacter != null && MapCharacterSlot != null)
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }

            _seq = DOTween.Sequence();

            if (MapCharacterSlot.IsWalking)
            {
                // Walking slots pace 30 units toward their facing side over 3 seconds and yoyo
                // back, looping forever.
                float toPos = MapCharacterSlot.IsLeft ? -30 : 30;
                _seq.AppendCallback(() =>
                {
                   MapCharacter.PlayAnimations(new string[]
                       {
                           MapCharacterSlot.Animation,
                           MapCharacter.Character.GetWalkAnimation(MapCharacter.IsBackFacing),
                       }, false, true);
                });
                _seq.Append(MapCharacter.transform.DOLocalMoveX(MapCharacterSlot.X + toPos, 3f).SetEase(Ease.Linear));
                _seq.SetLoops(-1, LoopType.Yoyo);
                _seq.Play();
            }
            else
            {
                // Standing slots wait slotId % 3 seconds (id 5 waits 2) before playing, then pause
                // 6 seconds, so slots don't play in step.
                _seq.AppendInterval(MapCharacterSlot.MapCharacterSlotId%3);
                _seq.AppendCallback(() =>
                {
                    MapCharacter.PlayAnimation(MapCharacterSlot.Animation, true, false);
                });
                _seq.AppendInterval(6f);
                _seq.SetLoops(-1);
                _seq.Play();
            }

        }
    }

    public void PlayCaretakerMapAnimation()
    {
        if (MapCharacter != null && MapCharacterSlot != null)
        {
            switch (MapCharacter.Character.PrefabType)
            {
                case "Knowledge":
                    // Integer Random.Range(0, 3) yields 0, 1 or 2, one per clip.
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            MapCharacter.PlayAnimation("KnowledgeAnswerCallFront", true, false);
                            break;
                        case 1:
                            MapCharacter.PlayAnimation("KnowledgeUseIpadFront", true, false);
                            break;
                        case 2:
                            MapCharacter.PlayAnimation("KnowledgeNotebookFront", true, false);
                            break;
                    }
                    break;
                case "Thief":
                    MapCharacter.PlayAnimation("ThiefHappyFront", true, false);
                    break;
                case "Guard":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            MapCharacter.PlayAnimation("GuardWalkieTalkieFront", true, false);
                            break;
                        case 1:
                            MapCharacter.PlayAnimation("GuardFlashLightFront", true, false);
                            break;
                    }
                    break;
            }
            // The countdown is reset for every prefab type, including ones that play no clip.
            AnimationRemainTime = Random.Range(CaretakerAnimateMinTime, CaretakerAnimateMaxTime);
        }
    }
}
