/*
 * Drives GameLogicController by passing it the scaled frame time every frame.
 */
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class GameUpdate : MonoBehaviour
    {
        private void Update()
        {
            GameLogicController.Instance.Update(Time.deltaTime);
        }
    }
}
