/*
 * Runs a stage-wide countdown as a singleton. A minutes:seconds timer is placed on the activator's
 * HUD, and a meteor storm is spawned each time a minute runs out. When the minutes pass zero, the
 * screen fades to purple over five seconds and then every master on the monster, neutral and
 * player teams is true-killed.
 */
using RoR2;
using RoR2.CharacterAI;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static HouseMod2.SkillStates.TheGame;
using System;
using System.Collections.ObjectModel;
using HouseMod2.Modules;
using UnityEngine.Networking;

namespace HouseMod2.SkillStates.House
{
	class StageDetonate : MonoBehaviour
	{
		/// <summary>
		/// Must be set before Start runs. Start reads its TheGame HUD, and later steps use its
		/// position, damage and crit.
		/// </summary>
		public CharacterBody activator;
		private GameObject HUD;
		private GameObject Fader;
		private ChildLocator childLocator;
		private Text timer;
		private Image fillFade;
		private float detonateseconds = 0;
		public int detonateminutes = 4;
		private float detonateDelay;
		public static StageDetonate Instance;
		private void Awake()
        {
			// A second copy destroys its own object, so only the first instance keeps running.
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
		}
		private void Start()
        {
			Chat.AddMessage("<style=cArtifact>Stage</style> <style=cDeath>Detonation</style> <style=cArtifact>imminent</style> <style=cArtifact>" + detonateminutes.ToString() + " </style> <style=cDeath>Minutes</style>");
			TheGame theGame = activator.GetComponent<TheGame>();

			HUD = Instantiate(Assets.TowerDetonateTimer, theGame.hud.mainContainer.transform);
			RectTransform HUDrectTransform = HUD.GetComponent<RectTransform>();
			HUDrectTransform.anchorMin = new Vector2(0.5f, 1);
			HUDrectTransform.anchorMax = new Vector2(0.5f, 1);
			HUDrectTransform.pivot = new Vector2(0.5f, 0.5f);
			HUDrectTransform.anchoredPosition = new Vector2(0, -220f);
			HUDrectTransform.localScale = new Vector2(0.7f, 0.7f);

			childLocator = HUD.GetComponent<ChildLocator>();
			timer = childLocator.FindChild("Timer").GetComponent<Text>();
			fillFade = childLocator.FindChild("Fader").GetComponent<Image>();
		}
		private void FixedUpdate()
		{
			// A minute count of -1 means the countdown has ended, so the seconds stop falling.
			if (detonateminutes > -1)
			{
				detonateseconds -= Time.fixedDeltaTime;
			}
			// Seconds below 10 get a leading zero. The first step shows "4:00", because seconds
			// starts at 0 and drops just below it, and the negative floor is clamped to 0.
			if (detonateseconds >= 10)
			{
				timer.text = Mathf.Clamp(detonateminutes,0,100) + ":" + Mathf.Clamp(Mathf.Floor(detonateseconds), 0, 59);
			}
			else
            {
				timer.text = Mathf.Clamp(detonateminutes, 0, 100) + ":0" + Mathf.Clamp(Mathf.Floor(detonateseconds), 0, 59);
			}
			// Seconds start at 0, so this fires on the first step and drops the count to 3:60. It
			// then fires every 60 s. That gives five storms in total, at about 0, 60, 120, 180 and
			// 240 s, and the minutes reach -1 at the last one.
			if (detonateseconds <= 0f && detonateminutes != -1)
			{
				if (detonateminutes > 0)
				{
					detonateseconds = 60;
				}
				detonateminutes--;
				Instantiate(Assets.TowerDetonateGFX, transform);
				MeteorStormController msc = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/NetworkedObjects/MeteorStorm"), activator.corePosition, Quaternion.identity).GetComponent<MeteorStormController>();
				msc.owner = gameObject;
				msc.ownerDamage = activator.damage;
				msc.isCrit = Util.CheckRoll(activator.crit, activator.master);
				// Each storm is owned by this object but uses the activator's damage, with one
				// crit roll made for the whole storm.
				msc.waveCount = 150;
				NetworkServer.Spawn(msc.gameObject);
			}
			if (detonateminutes < 0)
			{
				Detonate();
			}
		}
		private void Detonate()
        {
			// The fader's alpha rises from 0 to 1 over 5 s of fixed steps. Once that delay is
			// reached, the kill pass below runs on every later step.
			detonateDelay += Time.fixedDeltaTime;
			fillFade.color = new Color(0.6f, 0f, 1f, detonateDelay / 5f);
			if (detonateDelay >= 5)
			{
				TeamIndex[] teams = {TeamIndex.Monster,TeamIndex.Neutral,TeamIndex.Player};
				foreach (TeamIndex team in teams)
				{
					ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers(team);
					foreach (TeamComponent teamComponent in teamMembers)
					{
						CharacterBody body = teamComponent.gameObject.GetComponent<CharacterBody>();
						CharacterMaster master = null;
						if (body)
						{
							master = body.master;
						}
						if (master)
						{
							// The kills are credited to the activator.
							master.TrueKill(activator.gameObject);
						}
					}
				}
			}
		}
	}
}
