/*
 * Manages which owned decoration sits in each map decoration slot. SetDecoration is the main path:
 * it retires the slot's current decoration, installs the new one, updates the slot's layout
 * config, tells the map controller to redraw, then applies the same method to every decoration the
 * service lists under the new id. Two lists, one of user decorations and one of slot placements,
 * are built on first read and reused afterwards; this class never clears them.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.Models;
using Melsatra.Data;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class DecorationController : IDecorationController
    {
        public DecorationController(IMapController mapController, IDecorationService decorationService)
        {
            MapController = mapController;
            DecorationService = decorationService;
        }

        private IMapController MapController { get; set; }
        private IDecorationService DecorationService { get; set; }
        private List<IUserDecoration> _userDecorationList;
        private List<IUserMapDecoration> _userMapDecorationList;

        /// <summary>
        /// Built from GetUserDecorationList(0) on first access; later reads return the same list
        /// object without asking the service again.
        /// </summary>
        public List<IUserDecoration> UserDecorationList
        {
            get
            {
                if (_userDecorationList == null)
                {
                    _userDecorationList = DecorationService.GetUserDecorationList(0).Cast<IUserDecoration>().ToList();
                }

                return _userDecorationList;
            }
        }

        /// <summary>
        /// Cached on first read; IsDecorationDisplayed checks against this snapshot rather than
        /// querying the service each time.
        /// </summary>
        public List<IUserMapDecoration> UserMapDecorationList
        {
            get
            {
                if (_userMapDecorationList == null)
                {
                    _userMapDecorationList = DecorationService.GetUserMapDecorationList().Cast<IUserMapDecoration>().ToList();
                }

                return _userMapDecorationList;
            }
        }

        public IUserDecoration GetUserDecoration(int decorationId)
        {
            return DecorationService.GetUserDecoration(decorationId);
        }

        public void UnlockDecoration(int decorationId)
        {
            DecorationService.UnlockDecoration(decorationId);
        }

        /// <summary>
        /// Example: with slot type T holding decoration 3, SetDecoration(T, 5) saves 3 as Idle,
        /// points the slot at 5 with 5's tap cooldown, saves 5 as Display and writes 5 into the
        /// layout config. An id with no user decoration record still becomes the slot's
        /// DecorationId, but the config receives 0.
        /// </summary>
        public void SetDecoration(string type, int decorationId)
        {
            UserMapDecoration userMapDecoration = DecorationService.GetUserMapDecoration(type);
            if (userMapDecoration != null)
            {
                UserDecoration newUserDeco = DecorationService.GetUserDecoration(decorationId);
                // The outgoing decoration is marked Idle and saved before the slot is repointed,
                // so it stops counting as displayed.
                if (userMapDecoration.UserDecoration != null)
                {
                    userMapDecoration.UserDecoration.State = "Idle";
                    userMapDecoration.UserDecoration.Save();
                }

                userMapDecoration.UserDecoration = newUserDeco;
                userMapDecoration.DecorationId = decorationId;
                // Cooldown comes from the new decoration's definition; when clearing the slot, the
                // previous remaining time is kept.
                if (newUserDeco != null)
                    userMapDecoration.TapCooldownRemainTime = newUserDeco.Decoration.TapCooldownTime;
                userMapDecoration.Save();

                if (newUserDeco != null)
                {
                    newUserDeco.State = "Display";
                    newUserDeco.Save();

                    UserMapDecoConfig userMapDecoConfig = DecorationService.GetUserMapLayoutConfig(userMapDecoration.LayoutId, userMapDecoration.Type);
                    if (userMapDecoConfig != null)
                    {
                        userMapDecoConfig.DecorationId = decorationId;
                        userMapDecoConfig.Save();
                        // The map is refreshed only when a layout config exists for this slot's
                        // LayoutId and Type.
                        MapController.SetDecoration(userMapDecoration);
                    }
                }
                else
                {
                    UserMapDecoConfig userMapDecoConfig = DecorationService.GetUserMapLayoutConfig(userMapDecoration.LayoutId, userMapDecoration.Type);
                    if (userMapDecoConfig != null)
                    {
                        userMapDecoConfig.DecorationId = 0;
                        userMapDecoConfig.Save();
                        MapController.SetDecoration(userMapDecoration);
                    }
                }

                // Runs after DecorationId has been set, so the list is fetched for the new id;
                // each entry is applied by recursing into this method with its own type and id.
                List<UserDecoration> subDecoList = DecorationService.GetUserDecorationList(userMapDecoration.DecorationId);
                foreach (UserDecoration userDeco in subDecoList)
                {
                    SetDecoration(userDeco.Type, userDeco.DecorationId);
                }
            }
            else
            {
                Debug.LogError("UserMapDecoration is null: " + type);
            }
        }

        public bool IsCustomizable(string type)
        {
            DecorationType decorationType = DecorationService.GetDecorationType(type);
            if (decorationType != null)
            {
                return decorationType.Customizable;
            }

            return false;
        }

        public bool IsDecorationDisplayed(int decorationId)
        {
            return UserMapDecorationList.Any(x => x.DecorationId == decorationId);
        }
    }
}
