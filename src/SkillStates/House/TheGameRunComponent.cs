/*
 * Holds one shared set of references to the custom HUD: card slots, draw and discard counts,
 * crosshair card displays, bullet graphics, equipment widgets and animators. Other code reaches
 * them through the static Instance.
 */
using EntityStates;
using EntityStates.Loader;
using EntityStates.BrotherMonster;
using RoR2;
using RoR2.CharacterAI;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static HouseMod2.SkillStates.TheGame;

using R2API.Networking;
using R2API.Networking.Interfaces;
using R2API.Networking.Types;

namespace HouseMod2.SkillStates.House
{
    class TheGameRunComponent : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the first component that wakes. It is never cleared here, so it can
        /// point at a destroyed object after that object goes away.
        /// </summary>
        public static TheGameRunComponent Instance { get; private set; }

        public HUD hud;
        public GameObject TheGameHud;
        public ChildLocator childLocator;
        public Image GFXslot1;
        public Image GFXslot2;
        public Image GFXslot3;
        public Text DrawPile;
        public Text DiscardPile;
        /// <summary>
        /// These arrays are only declared here. Their lengths and order come from whatever fills
        /// them, and nothing in this class checks them.
        /// </summary>
        public Image[] CardFills;
        public Text[] CardTexts;
        public Text[] CardStacks;

        public Image[] CrosshairCardDisplays;
        public Animator animator;
        public Animator animator2;
        public Image[] GFXBullet;
        public Image[] GFXBullet2;
        public Transform defualtUI;
        public RectTransform HUDrectTransform;
        public Transform CrosshairTransform;
        public Image equipImage;
        public Image equipFrame;
        public Image equipFade;
        public Text equipStack;
        public Text equipCooldown;
        public Transform equipFill;

        /// <summary>
        /// Any later duplicate destroys its whole GameObject, not just this component.
        /// </summary>
        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
        }
    }
}
