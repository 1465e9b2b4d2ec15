// Stand-in for UnityEngine.UI.Selectable, Button and InputField (Unity UI): interactable flag, the button's
// click event and the input field's text. A tap is onClick.Invoke().
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool interactableValue = true;

        public bool interactable
        {
            get { return this.interactableValue; }
            set { this.interactableValue = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent onClickValue = new ButtonClickedEvent();

        /// <summary>
        /// onClick.Invoke() ignores interactable; a Unity click on a non-interactable button raises
        /// nothing.
        /// </summary>
        public ButtonClickedEvent onClick
        {
            get { return this.onClickValue; }
            set { this.onClickValue = value; }
        }
    }

    public class InputField : Selectable
    {
        private string textValue = "";

        public string text
        {
            get { return this.textValue; }
            set { this.textValue = value ?? ""; }
        }
    }
}
