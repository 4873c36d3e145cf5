/*
 * A closed set of three difficulty levels, each with a uid, a localized name key, a target area
 * size factor and a colour. The private constructor registers each instance in a static uid map,
 * which GetByUID reads. EASY doubles as DEFAULT.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braravex.Unity.Engine.Localization;
using Braravex.SOLBEVAN;

namespace Braravex.SUG.DR
{
	public sealed class DifficultyLevel {
		private readonly string uid;

		private readonly LocalizationKey keyName;

		/// <summary>
		/// Scales the target area. EASY keeps full size (1.0), MEDIUM uses three quarters and HARD
		/// uses half.
		/// </summary>
		private readonly float targetAreaSizeModifier;

		private readonly Color32 color;

		/// <summary>
		/// Has no initializer. Add creates it on first use, so the instances below can register
		/// themselves during static initialization.
		/// </summary>
		private static Dictionary<string, DifficultyLevel> VALUES;

		public static readonly DifficultyLevel EASY = new DifficultyLevel("EASY", SOLBEVANLoc._2_4_SUBTITLE_EASY, 1.0f, 
			new Color32(231, 224, 12 , 255));
		public static readonly DifficultyLevel MEDIUM = new DifficultyLevel("MEDIUM", SOLBEVANLoc._2_4_SUBTITLE_MED, 0.75f, 
			new Color32(98, 161, 90, 255));
		public static readonly DifficultyLevel HARD = new DifficultyLevel("HARD", SOLBEVANLoc._2_4_SUBTITLE_HRD, 0.5f, 
			new Color32(37, 163, 167, 255));

		public static DifficultyLevel DEFAULT { get { return EASY; } }

		private DifficultyLevel(string uid, LocalizationKey keyName, float targetAreaSizeModifier, Color32 color) {
			this.uid = uid;
			this.keyName = keyName;
			this.targetAreaSizeModifier = targetAreaSizeModifier;
			this.color = color;
			Add(this);
		}

		public string Uid { get { return uid; } }

		public string DisplayName { get { return keyName.GetTranslation(); } }

		public float TargetAreaSizeModifier { get { return targetAreaSizeModifier; } }

		public Color32 Color { get { return color; } }

		public static DifficultyLevel GetByUID(string uid) {
			DifficultyLevel difficulty = null;
			// Throws KeyNotFoundException for any uid other than the three registered ones, eg.
			// "EXPERT". Matching is case sensitive, so "easy" also throws.
			if (!VALUES.TryGetValue(uid, out difficulty)) {
				throw new KeyNotFoundException("uid="+uid);
			}
			return difficulty;
		}

		private static void Add(DifficultyLevel difficulty) {
			if (VALUES == null) {
				VALUES = new Dictionary<string, DifficultyLevel>();
			}
			VALUES.Add(difficulty.uid, difficulty);
		}

		public override string ToString() {
			return String.Format("[DrivingRangeDifficulty: name={0}, targetAreaSizeModifier={1}]", uid, targetAreaSizeModifier);
		}
	}
}
