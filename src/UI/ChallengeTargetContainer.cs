/*
 * Wraps a CollectionCell that shows one target artifact next to a tick mark. Init must run first,
 * because it hands the cell its sprite atlas and translation service.
 */
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;
using DG.Tweening;
using LORVAFEN.Service;

namespace LORVAFEN.UI
{
    public class ChallengeTargetContainer : MonoBehaviour
    {
        public CollectionCell CollectionCell;
        public Image ImageTick;
        public Button BtnInfo;

        Sequence _seq;
        SpriteAtlas _spriteAtlas;

        private ITranslationService TranslationService { get; set; }
        public void Init(SpriteAtlas spriteAtlas, ITranslationService translationService)
        {
            _spriteAtlas = spriteAtlas;
            TranslationService = translationService;

            CollectionCell.Init(_spriteAtlas, translationService);
        }

        public void SetArtifact(IUserArtifact userArtifact, bool isTick = false)
        {
            CollectionCell.gameObject.SetActive(true);
            CollectionCell.SetData(userArtifact);
            SetTick(isTick);
        }

        public void SetHiddenArtifact()
        {
            // Null data sends the cell into its hidden look. Unlike SetArtifact, this call does
            // not activate the cell object.
            CollectionCell.SetData(null);
            SetTick(isVisible: false);
        }

        public void SetTick(bool isVisible)
        {
            ImageTick.gameObject.SetActive(isVisible);
        }
    }
}
