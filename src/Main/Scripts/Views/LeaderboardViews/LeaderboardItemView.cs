/*
 * Holds the references and data for one leaderboard row. The list code sets VO and ShowCountry and
 * then dispatches UpdatedSignal. A null VO marks a separator row and a VO with IsInvite marks the
 * Facebook invite row.
 */
using Assets.Main.Scripts.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

namespace Assets.Main.Scripts.Views.LeaderboardViews {
	internal class LeaderboardItemView : View {
		[HideInInspector]
		public LeaderboardEntryVO VO;
		[HideInInspector]
		public bool ShowCountry;
		public Image Borders;
		public GameObject Crown;

		[Header("Containers")]
		public GameObject Seperator;
		public GameObject Score;
		public Image OrderContainer;

		[Header("Profile Picture")]
		public GameObject ProfilePictureContainer;
		public RawImage ProfilePicture;
		public GameObject FlagContainer;
		public RawImage FlagPicture;

		[Header("Texts")]
		public TextMeshProUGUI FirstLettersText;
		public TextMeshProUGUI ScoreText;
		public TextMeshProUGUI NameText;
		public TextMeshProUGUI OrderText;

		[Header("Invite Container")]
		public GameObject InviteContainer;
		public TextMeshProUGUI InviteDiamondAmountText;
		public TextMeshProUGUI InviteLabelText;
		public TextMeshProUGUI InviteButtonText;

		/// <summary>
		/// Created per instance, so each row has its own signal. The list code dispatches it after
		/// setting VO, ShowCountry and the badge color.
		/// </summary>
		[HideInInspector]
		public Signal UpdatedSignal = new Signal();
	}
}
