/*
 * Shows a skill entry whose visuals depend on level against maxLevel: locked, in progress or
 * maxed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class CaretakerSkillInfoContainerNew : MonoBehaviour
    {
        public Image ImageSkillIcon;
        public Text TextSkillName;
        public Text TextSkillDescription;

        public Text TextLevelValue;
        public RectTransform LevelContainer;
        public RectTransform LevelMaxContainer;
        public RectTransform LockedContainer;
        public Image ImageScratch;
        
        //Unlock Stuff
        public Image ImageUnlockScratch;
        public Image ImageUnlockBg;
        public Text TextUnlockText;

        public Image ImageLockedIcon;

        
        /// <summary>
        /// Level 0 with maxLevel above 0 is locked, showing the lock icon and container and dimming
        /// the skill icon to 0.25 grey. Level 3 of 5 shows LevelContainer with 3, level 5 of 5
        /// shows LevelMaxContainer, and level 0 of 0 shows none with a white icon.
        /// </summary>
        public void SetLevel(int level, int maxLevel, bool showUnlockInfo=false){

            LevelContainer.gameObject.SetActive(level>0 && level<maxLevel);
            TextLevelValue.text = level.ToString();
            LevelMaxContainer.gameObject.SetActive(level>0 && level==maxLevel);
            
            LockedContainer.gameObject.SetActive(level==0 && maxLevel>0);
            ImageLockedIcon.gameObject.SetActive(level==0 && maxLevel>0);
            ImageSkillIcon.color= level==0 && maxLevel>0 ? new Color(0.25f, 0.25f, 0.25f) : Color.white;
            // The unlock hint images toggle only when ImageUnlockBg is assigned, and show only for
            // a locked skill with showUnlockInfo set.
            if(ImageUnlockBg!=null){
                bool showInfo= showUnlockInfo && level==0 && maxLevel>0;
                ImageScratch.gameObject.SetActive(showInfo);
                ImageUnlockScratch.gameObject.SetActive(showInfo);
                ImageUnlockBg.gameObject.SetActive(showInfo);
            }
        
        }
    }
}
