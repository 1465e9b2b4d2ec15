/*
 * Shows a job badge. SetJobIcon applies the color and sprite of the first ConfigArray entry whose
 * Name equals the job and shows the object. It hides the object when no entry matches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Util;

namespace LORVAFEN.UI
{
    public class CaretakerInfoJobIcon : MonoBehaviour
    {
        public Image ImageBg;
        public Image Icon;

        [Serializable]
        public class JobIconConfig{
            public string Name;
            public Color Color;
            public Sprite Icon;
        }
        public JobIconConfig[] ConfigArray;

        public void SetJobIcon(string job)
        {
            foreach(JobIconConfig config in ConfigArray){
                if(job==config.Name){
                    ImageBg.color=config.Color;
                    Icon.sprite=config.Icon;
                    gameObject.SetActive(true);
                    return;
                }
            }
            gameObject.SetActive(false);
        }

    }
}
