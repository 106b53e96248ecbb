/*
 * Drives a display Animator by picking a random state number about every 1.1 seconds, and posts
 * one sound event when it starts.
 */
using RoR2;
using RoR2.CharacterAI;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static HouseMod2.SkillStates.TheGame;
using System;

namespace HouseMod2.SkillStates.House
{
	class LoadoutDiplayRandomizer : MonoBehaviour
	{
		private Animator animator;
		private float timer = 1.1f;
		private System.Random random;
		private void Start()
		{
			animator = transform.GetComponent<Animator>();
			random = new System.Random();

			AkSoundEngine.PostEvent(1200284905u, gameObject);
		}
		private void FixedUpdate()
		{
			// The timer is clamped at zero, so the check below catches the tick exactly. At a 0.02
			// s fixed step that is roughly every 55 ticks.
			timer = Mathf.Clamp(timer - Time.fixedDeltaTime, 0, 100);
			if (timer == 0)
			{
				// Next(1, 11) excludes the upper bound, so NextState is a whole number from 1 to
				// 10.
				animator.SetInteger("NextState", random.Next(1, 11));
				timer = 1.1f;
			}
		}
	}
}
