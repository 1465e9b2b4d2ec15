/*
 * Forwards a cloud save request to ICloudService.
 */
using Melsatra;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Controllers {
    public class CloudController : Disposable, ICloudController {
        public CloudController (ICloudService cloudService) {
            CloudService = cloudService;
        }

        #region Properties, Indexers
        private ICloudService CloudService { get; set; }
        #endregion

        public void CloudSaveProcess () {
            // The empty lambda means nothing runs when the save process calls back.
            CloudService.CloudSaveProcess (() => {});
        }

    }
}
