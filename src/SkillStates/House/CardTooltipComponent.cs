using RoR2;
using RoR2.CharacterAI;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static HouseMod2.SkillStates.TheGame;

namespace HouseMod2.SkillStates.House
{
	class CardTooltipComponent : MonoBehaviour
	{
		public string tooltipName = "Test Name";
		public string tooltipDescription = "Test Description";
		public Color tooltipColor = Color.white;

		private void Awake()
		{
			// Hover needs a GraphicRaycaster on the canvas; the grandparent is assumed to be it,
			// and Awake throws if there is no grandparent.
			GraphicRaycaster graphics = transform.parent.parent.GetComponent<GraphicRaycaster>();
			if (graphics == null)
            {
				transform.parent.parent.gameObject.AddComponent<GraphicRaycaster>();
			}

			gameObject.AddComponent<TooltipProvider>();

			GameObject self = new GameObject("TimerText");
			RectTransform rectselfy = self.AddComponent<RectTransform>();
			HGTextMeshProUGUI selfy = self.AddComponent<HGTextMeshProUGUI>();

			self.transform.SetParent(transform);

			selfy.enableWordWrapping = false;
			selfy.alignment = TextAlignmentOptions.Center;
			selfy.fontSize = 5;
			selfy.faceColor = Color.white;
			selfy.text = "";

			rectselfy.localPosition = Vector3.zero;
			rectselfy.anchorMin = new Vector2(1, 0);
			rectselfy.anchorMax = new Vector2(1, 0);
			rectselfy.localScale = Vector3.one;
			rectselfy.sizeDelta = Vector3.one;
			rectselfy.anchoredPosition = Vector3.one;
		}
		public void UpdateCardTooltips()
		{
			// Name and description are language tokens. Call this only after Awake, which adds the
			// TooltipProvider.
			TooltipProvider tooltip = GetComponent<TooltipProvider>();
			tooltip.overrideTitleText = Language.GetString(tooltipName);
			tooltip.overrideBodyText = Language.GetString(tooltipDescription);
			tooltip.titleColor = tooltipColor;
		}
	}
}
