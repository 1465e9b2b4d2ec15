/*
 * Marks a UI element as a tutorial tooltip with a flag, an index and a target button. On Start it
 * registers itself with the tutorial controller; if IsAutoInit is cleared, the caller must call
 * Register.
 */
using System;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI {
    public class TutorialTooltip : MonoBehaviour {
        public TutorialFlag TutorialFlag;
        public Int32 Index;
        public bool IsAutoInit = true;

        public Button BtnTarget;

        public void Start() {
            if (IsAutoInit) {
                Register();
            }
        }

        public void Register() {
            GameLogicController.Instance.TutorialController.RegisterTutorialTooltip(this);
        }
    }
}
