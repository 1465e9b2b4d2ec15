/*
 * Plays thief-and-guard cutscenes on the map by building one DOTween Sequence per call. Each
 * cutscene step arrives as its own PlayCutscene call. Characters spawned in earlier steps stay in
 * fields so that later steps can animate them. The Insert helpers place callbacks and tweens at a
 * given time and return how long they last. Callers add these lengths up to decide when the finish
 * callback fires. Init must supply the character service before any character loads.
 */
using System;
using System.Linq;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
  public class MapCutsceneView : MapView
  {
    private const int FlashFrames = 6;
    private const int BlackoutFrames = 12;
    /// <summary>
    /// Speed in units per second, so a 600-unit run takes 2 seconds.
    /// </summary>
    private const float RunSpeed = 300f;

    public MapCharacter ThiefCharacterPrefab;
    public MapCharacter GuardCharacterPrefab;

    public Transform ThiefEntrancePosition;
    public Transform ThiefProceedPosition;
    public Transform ThiefArtifactPosition;
    public Transform ThiefWallArtifactPosition;
    public Transform GuardEntrancePosition;
    public Transform Guard1Position;
    public Transform Guard2Position;

    public Image ImageUICameraFlash;
    public Image ImageUIBlackout;

    private ICharacterService CharacterService { get; set; }
    private IThiefController ThiefController { get; set; }

    private MapCharacter _thief;
    private MapCharacter _guard1;
    private MapCharacter _guard2;
    /// <summary>
    /// Each Play method kills this timeline before building a new one, so only one step animates at
    /// a time.
    /// </summary>
    private Sequence _seq;

    public void Init(ICharacterService characterService, IThiefController thiefController)
    {
      CharacterService = characterService;
      ThiefController = thiefController;
    }

    public void PlayCutscene(Cutscene cutscene)
    {
      KillSequence();
      _seq = DOTween.Sequence();

      float time = 0f;
      switch (cutscene.Type)
      {
        case CutsceneType.ThiefEnter:
          _thief = LoadCharacter(_thief, cutscene.GetContent(CutsceneContentType.Thief), ThiefEntrancePosition, true);
          // Snaps the blackout fully opaque at 0, then fades it out over 12 frames while the thief
          // appears.
          _seq.Insert(0f, ImageUIBlackout.DOFade(1f, 0f));
          _seq.Insert(0f, ImageUIBlackout.DOFade(0f, LORVAFENEffect.FrameToSec(BlackoutFrames)));
          time += LORVAFENEffect.FrameToSec(BlackoutFrames);
          // A break-in type of 0 or less is raised to 1, so content 0 plays ThiefBreakIn1Front.
          time += InsertAnimation(_thief, string.Format("ThiefBreakIn{0}Front", Math.Max(1, cutscene.GetContent(CutsceneContentType.BreakInType))), time);
          break;
        case CutsceneType.ThiefProceed:
          // With no thief loaded, InsertRun returns 0 and this step adds no time.
          time += InsertRun(_thief, ThiefProceedPosition, CharacterAnimation.ThiefRunBack, CharacterAnimation.ThiefBattleIdleBack, time);
          break;
        case CutsceneType.ThiefEncounterGuard:
          _guard1 = LoadCharacter(_guard1, cutscene.GetContent(CutsceneContentType.Guard1), GuardEntrancePosition, false);
          _guard2 = LoadCharacter(_guard2, cutscene.GetContent(CutsceneContentType.Guard2), GuardEntrancePosition, false);
          float guardRunTime = InsertRun(_guard1, Guard1Position, CharacterAnimation.GuardRunFront, CharacterAnimation.GuardBattleIdleFront, time);
          // Both guards start together, so the step lasts as long as the longer run, not the sum
          // of both.
          guardRunTime = Math.Max(guardRunTime, InsertRun(_guard2, Guard2Position, CharacterAnimation.GuardRunFront, CharacterAnimation.GuardBattleIdleFront, time));
          time += guardRunTime;
          break;
        case CutsceneType.ThiefGuardBattle:
          InsertCameraFlash(time);
          // PlayBattle returns the longest of the thief and guard animations, so the finish
          // callback waits for the slowest of them.
          time += PlayBattle(cutscene.GetContent(CutsceneContentType.AttackType), cutscene.GetContent(CutsceneContentType.DefendGuard), time);
          break;
        case CutsceneType.ThiefProceedToArtifact:
          var artifactPosition = cutscene.GetContent(CutsceneContentType.IsWallArtifact) > 0 ? ThiefWallArtifactPosition : ThiefArtifactPosition;
          time += InsertRun(_thief, artifactPosition, CharacterAnimation.ThiefRunBack, null, time);
          break;
        case CutsceneType.ThiefTakeArtifact:
          time += InsertSteal(cutscene.GetContent(CutsceneContentType.StealType), time);
          break;
        case CutsceneType.ThiefArrested:
          time += PlayArrest(cutscene.GetContent(CutsceneContentType.DefendGuard), time);
          break;
        case CutsceneType.ThiefCard:
          // A thief is loaded only when none exists, so a card step after the other steps keeps
          // the same thief.
          if (_thief == null)
          {
            _thief = LoadCharacter(_thief, cutscene.GetContent(CutsceneContentType.Thief), ThiefEntrancePosition, true);
          }
          InsertCameraFlash(time);
          time += InsertAnimation(_thief, CharacterAnimation.ThiefCard, time);
          break;
        default:
          // An unknown type still calls the finish callback at once, so the caller's flow
          // continues.
          Debug.LogError(string.Format("Unknown cutscene type: {0}", cutscene.Type));
          KillSequence();
          FinishCutscene(cutscene.OnFinishCb);
          return;
      }

      // The finish callback sits at the accumulated time, so it fires when this step's measured
      // animations end.
      _seq.InsertCallback(time, () => FinishCutscene(cutscene.OnFinishCb));
      _seq.Play();
    }

    public void PlayShortcutThiefBattleResultAnimation(int thiefCharacterId, int guardCharacterId1, int guardCharacterId2, Action cb)
    {
      KillSequence();
      // Skips straight to the arrest: all three characters are placed at their battle spots and
      // only the arrest plays.
      _thief = LoadCharacter(_thief, thiefCharacterId, ThiefProceedPosition, true);
      _guard1 = LoadCharacter(_guard1, guardCharacterId1, Guard1Position, false);
      _guard2 = LoadCharacter(_guard2, guardCharacterId2, Guard2Position, false);

      _seq = DOTween.Sequence();
      // Passing guard 1's id makes guard 1 the tackler when its character id matches; otherwise
      // guard 2 tackles.
      float time = PlayArrest(guardCharacterId1, 0f);
      _seq.InsertCallback(time, () => FinishCutscene(cb));
      _seq.Play();
    }

    public void PlayShortcutThiefTakeArtifactAnimation(int thiefCharacterId, int guardCharacterId, bool isWallArtifact, Action cb, int stealType)
    {
      KillSequence();
      _thief = LoadCharacter(_thief, thiefCharacterId, isWallArtifact ? ThiefWallArtifactPosition : ThiefArtifactPosition, true);
      _guard1 = LoadCharacter(_guard1, guardCharacterId, Guard1Position, false);
      // The second guard is removed and the first is posed defeated before the steal plays.
      _guard2 = UnloadCharacter(_guard2);
      if (_guard1 != null)
      {
        _guard1.PlayAnimation(CharacterAnimation.GuardDefeatedFront, false, true);
      }

      _seq = DOTween.Sequence();
      float time = InsertSteal(stealType, 0f);
      _seq.InsertCallback(time, () => FinishCutscene(cb));
      _seq.Play();
    }

    public void UnloadAll()
    {
      KillSequence();
      _thief = UnloadCharacter(_thief);
      _guard1 = UnloadCharacter(_guard1);
      _guard2 = UnloadCharacter(_guard2);
      UnloadMuseum();
    }

    private float PlayBattle(int attackType, int defendGuardId, float time)
    {
      float length = InsertAnimation(_thief, string.Format("ThiefAttack{0}Back", Math.Max(1, attackType)), time);
      foreach (var guard in new[] { _guard1, _guard2 })
      {
        if (guard == null)
        {
          continue;
        }

        // A positive defendGuardId that matches a guard makes that guard block; every other guard
        // is injured and then left in the defeated pose.
        if (defendGuardId > 0 && guard.Character.CharacterId == defendGuardId)
        {
          length = Math.Max(length, InsertAnimation(guard, CharacterAnimation.GuradBlock1Front, time));
        }
        else
        {
          length = Math.Max(length, InsertAnimation(guard, CharacterAnimation.GuardInjured1Front, time, false));
          // Uses length as it stands after this guard, so the defeat pose waits for the longest
          // animation so far, not only this guard's. Each callback captures its own guard, because
          // foreach gives a fresh variable per iteration.
          _seq.InsertCallback(time + length, () => guard.PlayAnimation(CharacterAnimation.GuardDefeatedFront, false, true));
        }
      }
      return length;
    }

    private float PlayArrest(int defendGuardId, float time)
    {
      // Picks guard 1 only on an id match and otherwise guard 2. If guard 2 is null, only the
      // thief animates.
      var guard = _guard1 != null && _guard1.Character.CharacterId == defendGuardId ? _guard1 : _guard2;
      float length = InsertAnimation(_thief, CharacterAnimation.ThiefCaughtBack, time, false);
      if (guard != null)
      {
        length = Math.Max(length, InsertAnimation(guard, CharacterAnimation.GuardTackleFront, time));
      }
      return length;
    }

    private float InsertSteal(int stealType, float time)
    {
      string[] animations;
      switch (stealType)
      {
        case 2:
          animations = new[] { CharacterAnimation.ThiefSteal2Back };
          break;
        case 3:
          animations = new[] { CharacterAnimation.ThiefSteal3Back };
          break;
        case 4:
          animations = new[] { CharacterAnimation.ThiefSteal4BackStart, CharacterAnimation.ThiefSteal4FrontEnd };
          break;
        // Steal type 1 and any value without its own case use the two-part type-1 animation.
        default:
          animations = new[] { CharacterAnimation.ThiefSteal1BackStart, CharacterAnimation.ThiefSteal1FrontEnd };
          break;
      }

      float length = 0f;
      foreach (var animation in animations)
      {
        // The parts play back to back: each starts at time plus the lengths of the parts before
        // it.
        length += InsertAnimation(_thief, animation, time + length, false);
      }
      // Artifacts vanish as the steal parts end, just before the happy animation.
      _seq.InsertCallback(time + length, RemoveArtifacts);
      length += InsertAnimation(_thief, CharacterAnimation.ThiefHappyBack, time + length);
      return length;
    }

    private void RemoveArtifacts()
    {
      // Enumerates a copy of the keys, so entries changed by SetArtifact don't disturb the loop.
      foreach (var exhibitIndex in MapTapArtifactDict.Keys.ToList())
      {
        if (MapTapArtifactDict[exhibitIndex] != null)
        {
          SetArtifact(exhibitIndex, null, null);
        }
      }
    }

    private void InsertCameraFlash(float time)
    {
      // The same snap-then-fade as the blackout, over 6 frames; it adds no time to the step.
      _seq.Insert(time, ImageUICameraFlash.DOFade(1f, 0f));
      _seq.Insert(time, ImageUICameraFlash.DOFade(0f, LORVAFENEffect.FrameToSec(FlashFrames)));
    }

    private float InsertAnimation(MapCharacter character, string animation, float time, bool resumeIdle = true)
    {
      if (character == null)
      {
        return 0f;
      }

      _seq.InsertCallback(time, () => character.PlayAnimation(animation, resumeIdle));
      // Returns the animation's length without waiting for it, so callers place later steps at
      // time plus this value; a null character contributes 0.
      return character.GetAnimationLength(animation);
    }

    private float InsertRun(MapCharacter character, Transform target, string runAnimation, string endAnimation, float time)
    {
      if (character == null)
      {
        return 0f;
      }

      // Duration scales with distance: 450 units at 300 per second take 1.5 seconds.
      float duration = Vector3.Distance(character.transform.position, target.position) / RunSpeed;
      _seq.InsertCallback(time, () => character.PlayAnimation(runAnimation, false, true));
      _seq.Insert(time, character.transform.DOMoveX(target.position.x, duration));
      _seq.Insert(time, character.transform.DOMoveY(target.position.y, duration));
      _seq.InsertCallback(time + duration, () =>
      {
        if (endAnimation != null)
        {
          character.PlayAnimation(endAnimation, false, true);
        }
        else
        {
          character.PlayIdleAnimation();
        }
      });
      return duration;
    }

    private MapCharacter LoadCharacter(MapCharacter current, int characterId, Transform position, bool isBackFacing)
    {
      // The previous instance is unloaded first, even when the new id loads nothing. An id of 0 or
      // less, or an unknown id, leaves the field null.
      UnloadCharacter(current);
      var character = characterId > 0 ? CharacterService.GetCharacter(characterId) : null;
      if (character == null)
      {
        return null;
      }

      // Thief-type characters use the thief prefab; every other prefab type uses the guard prefab.
      var prefab = character.PrefabType == CharacterPrefabType.Thief ? ThiefCharacterPrefab : GuardCharacterPrefab;
      var mapCharacter = Instantiate(prefab, MapArea);
      mapCharacter.transform.position = position.position;
      mapCharacter.SetFacing(isBackFacing);
      mapCharacter.Load(character);
      mapCharacter.PlayIdleAnimation();
      return mapCharacter;
    }

    private MapCharacter UnloadCharacter(MapCharacter mapCharacter)
    {
      if (mapCharacter != null)
      {
        Unload(mapCharacter.gameObject);
      }
      // Always returns null, so callers can clear their field in one assignment.
      return null;
    }

    private void FinishCutscene(Action cb)
    {
      if (cb != null)
      {
        cb();
      }
    }

    private void KillSequence()
    {
      // Kill runs only while the sequence is playing; the field is cleared in either case.
      if (_seq != null && _seq.IsPlaying())
      {
        _seq.Kill();
      }
      _seq = null;
    }
  }
}
