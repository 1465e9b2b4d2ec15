/*
 * Button handlers that forward artifact and decoration clicks to the game's TapUIController, each
 * tagged with its own fixed type string.
 */
using LORVAFEN.Controllers;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class UITapView : MonoBehaviour
    {
        private const string ArtifactTapType = "Artifact";
        private const string DecorationTapType = "Decoration";

        public void OnArtifactClicked()
        {
            GameLogicController.Instance.TapUIController.OnMapObjectClicked(ArtifactTapType);
        }

        public void OnDecorationClicked()
        {
            GameLogicController.Instance.TapUIController.OnMapObjectClicked(DecorationTapType);
        }
    }
}
