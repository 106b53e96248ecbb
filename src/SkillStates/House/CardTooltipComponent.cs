/*
 * Attaches a game tooltip to a UI element and adds an empty "TimerText" label as its child. Awake
 * builds the pieces: it makes sure the grandparent can take UI raycasts, adds a TooltipProvider
 * and creates the label. UpdateCardTooltips later copies the public name, description and colour
 * fields into that provider, so callers set the fields first and then call it.
 */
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
			// Assumes the object has a grandparent; without one this line throws. Unity UI only
			// delivers pointer events through a GraphicRaycaster, so one is added if it is
			// missing.
			GraphicRaycaster graphics = transform.parent.parent.GetComponent<GraphicRaycaster>();
			if (graphics == null)
            {
				transform.parent.parent.gameObject.AddComponent<GraphicRaycaster>();
			}

			gameObject.AddComponent<TooltipProvider>();

			// The label starts empty and is anchored to the element's bottom-right corner, with a
			// tiny size and no word wrap, so any text set later spills out from that corner.
			GameObject timerTextObject = new GameObject("TimerText");
			RectTransform timerTextRect = timerTextObject.AddComponent<RectTransform>();
			HGTextMeshProUGUI timerText = timerTextObject.AddComponent<HGTextMeshProUGUI>();

			timerTextObject.transform.SetParent(transform);

			timerText.enableWordWrapping = false;
			timerText.alignment = TextAlignmentOptions.Center;
			timerText.fontSize = 5;
			timerText.faceColor = Color.white;
			timerText.text = "";

			timerTextRect.localPosition = Vector3.zero;
			timerTextRect.anchorMin = new Vector2(1, 0);
			timerTextRect.anchorMax = new Vector2(1, 0);
			timerTextRect.localScale = Vector3.one;
			timerTextRect.sizeDelta = Vector3.one;
			timerTextRect.anchoredPosition = Vector3.one;
		}
		/// <summary>
		/// Awake must have run first, because it adds the TooltipProvider. The name and description
		/// are used as language tokens, so each field should hold a token rather than finished
		/// text.
		/// </summary>
		public void UpdateCardTooltips()
		{
			TooltipProvider tooltip = GetComponent<TooltipProvider>();
			tooltip.overrideTitleText = Language.GetString(tooltipName);
			tooltip.overrideBodyText = Language.GetString(tooltipDescription);
			tooltip.titleColor = tooltipColor;
		}
	}
}
