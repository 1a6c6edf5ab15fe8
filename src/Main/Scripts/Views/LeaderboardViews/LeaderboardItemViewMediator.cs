/*
 * Drives one leaderboard row, which shows one of three layouts chosen from the row's VO: a
 * separator when there is no VO, an invite panel when the VO is an invite, or a scored player
 * entry. OnRegister hides every part and subscribes, then OnUpdated runs on each UpdatedSignal to
 * redraw the row and start coroutines that download the player's photo and country flag. The
 * running coroutines and their requests are held in fields so a redraw or OnRemove can stop them
 * and dispose the requests. Tapping an invite row opens a Facebook app request, and only the first
 * successful send grants diamonds.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views.LeaderboardViews;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views.LeaderboardViews
{
    class LeaderboardItemViewMediator : Mediator
    {
        /// <summary>
        /// Photo download coroutine, null when none is running; LoadPhoto resets it when it
        /// finishes, so its already-disposed request is not disposed again by a later stop.
        /// </summary>
        private Coroutine _loadRoutine;
        /// <summary>
        /// Same role for the flag download, reset by LoadFlag when it finishes.
        /// </summary>
        private Coroutine _loadFlagRoutine;
        // The routines' requests, disposed once read or when their routine is stopped.
        private WWW _photoRequest;
        private WWW _flagRequest;

        [Inject]
        public LeaderboardItemView View { get; set; }

        [Inject]
        public GiveDiamondsSignal GiveDiamonds { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject]
        public IAnalyticsService AnalyticsService { get; set; }

        public override void OnRegister()
        {
            // Listens for language changes and applies the current language once now, so the
            // invite texts are right before any change arrives.
            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.Seperator.SetActive(false);
            View.Score.SetActive(false);
            View.InviteContainer.SetActive(false);

            View.ProfilePicture.texture = null;

            // Only rows carrying a Button get the click handler; OnClicked itself ignores rows
            // that are not invites.
            if (View.GetComponent<Button>() != null)
                View.GetComponent<Button>().onClick.AddListener(OnClicked);

            // Redraws whenever the view signals that its VO changed; the direct call below draws
            // the current VO now.
            View.UpdatedSignal.AddListener(OnUpdated);

            OnUpdated();
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.InviteLabelText.text = LocalizationService._("Invite Your Friends.\nEarn Diamonds!");
            View.InviteButtonText.text = LocalizationService._("Invite");
        }

        private void OnClicked()
        {
            // Only invite rows react; the null checks cover a click after the VO was cleared.
            if (View == null || View.VO == null || !View.VO.IsInvite)
                return;

            // The request is offered only to friends who do not use the app yet; the analytics log
            // below runs as soon as the dialog is requested, whatever the user then does in it.
            FB.AppRequest(
                message: LocalizationService._("Lets play #SuperRummy!"),
                filters: new List<object>() { "APP_NON_USERS" },
                data: "leaderboard_invite",
                title: null,
                callback: (result) =>
            {
                // No reward when one was already granted, when the result has no dictionary, when
                // the user cancelled, or when no recipients are listed, e.g. a "to" value that
                // converts to an empty string.
                if (PersistenceService.HasKey("FacebookInvite") ||
                    result.ResultDictionary == null ||
                    (result.ResultDictionary.ContainsKey("cancelled") && (bool) result.ResultDictionary["cancelled"]) ||
                    !result.ResultDictionary.ContainsKey("to") ||
                    string.IsNullOrEmpty(result.ResultDictionary["to"].ToString()))
                    return;

                // The stored flag limits the 20-diamond reward to the first successful invite;
                // later sends return at the check above.
                PersistenceService.SetBool("FacebookInvite", true);

                // The diamonds start their flight at this row's position.
                GiveDiamonds.Dispatch(new GiveDiamondsVO { From = View.transform.position, Diamonds = 20 });
            });

            AnalyticsService.Router.LogInvite();
        }

        private void OnUpdated()
        {
            if (View.VO == null)
            {
                View.Seperator.SetActive(true);
                View.Score.SetActive(false);
                View.InviteContainer.SetActive(false);
                return;
            }

            // Invite rows show only the invite panel; the score and player fields are left as they
            // are.
            if (View.VO.IsInvite)
            {
                View.Seperator.SetActive(false);
                View.Score.SetActive(false);
                View.InviteContainer.SetActive(true);
                return;
            }

            View.Seperator.SetActive(false);
            View.Score.SetActive(true);
            View.InviteContainer.SetActive(false);

            // Missing names and initials fall back to placeholder text, e.g. a VO with an empty
            // Name shows "Anonym" with the initials "AN".
            var name = View.VO != null && !String.IsNullOrEmpty(View.VO.Name) ? View.VO.Name : "Anonym";
            var firstLetters = View.VO != null && !String.IsNullOrEmpty(View.VO.FirstLetters) ? View.VO.FirstLetters : "AN";

            // The border marks the local player's own row, and the crown appears only for the
            // player ranked first (OrderInt of 1).
            View.Borders.enabled = View.VO != null && View.VO.IsMine;
            View.Crown.SetActive(View.VO != null && View.VO.OrderInt == 1);
            View.FirstLettersText.text = firstLetters;
            View.ScoreText.text = View.VO != null ? View.VO.Score : "...";
            View.NameText.text = name;
            View.OrderText.text = View.VO != null ? View.VO.Order : "...";
            // A row redrawn for another player drops the earlier player's photo and flag; this
            // VO's are loaded below.
            View.ProfilePicture.texture = null;
            View.FlagPicture.texture = null;
            View.FlagContainer.SetActive(false);
            // The texture was just cleared, so this hides the photo container until LoadPhoto
            // fills it.
            View.ProfilePictureContainer.SetActive(View.ProfilePicture.texture != null);

            // Stops any download left over from a previous VO, so a late result cannot overwrite
            // this row's images, and releases its request.
            if (_loadRoutine != null)
            {
                StopCoroutine(_loadRoutine);
                if (_photoRequest != null) _photoRequest.Dispose();
                _loadRoutine = null;
            }

            if (_loadFlagRoutine != null)
            {
                StopCoroutine(_loadFlagRoutine);
                if (_flagRequest != null) _flagRequest.Dispose();
                _loadFlagRoutine = null;
            }

            // A photo is fetched only when a URL exists; the earlier one was cleared above.
            if (View.ProfilePicture.texture == null && View.VO != null && !string.IsNullOrEmpty(View.VO.PhotoUrl))
            {
                _loadRoutine = StartCoroutine(LoadPhoto());
            }

            // Flags load only when the view is set to show countries and the VO has a country
            // code.
            if (View.FlagPicture.texture == null && View.VO != null && !string.IsNullOrEmpty(View.VO.Country) && View.ShowCountry)
            {
                _loadFlagRoutine = StartCoroutine(LoadFlag());
            }
        }

        IEnumerator LoadPhoto()
        {
            yield return null;

            // The request is kept in the field as well so that a stop from OnUpdated or OnRemove
            // can dispose it.
            var request = _photoRequest = new WWW(View.VO.PhotoUrl);
            yield return request;

            // A failed download shows no picture, not the question-mark texture WWW gives for it.
            View.ProfilePicture.texture = string.IsNullOrEmpty(request.error) ? request.texture : null;
            View.ProfilePictureContainer.SetActive(View.ProfilePicture.texture != null);
            request.Dispose();

            _loadRoutine = null;
        }

        IEnumerator LoadFlag()
        {
            yield return null;

            // The address is built from the lowercased country code, e.g. "DE" becomes "de" in the
            // file name.
            var request = _flagRequest = new WWW(string.Format("https://www.geoips.com/assets/img/flag/128/{0}.png", View.VO.Country.ToLower()));
            yield return request;

            // As with the photo, a failed download leaves the flag container hidden.
            View.FlagPicture.texture = string.IsNullOrEmpty(request.error) ? request.texture : null;
            View.FlagContainer.SetActive(View.FlagPicture.texture != null);
            request.Dispose();

            _loadFlagRoutine = null;
        }

        /// <summary>
        /// Unsubscribes and stops downloads, releasing their requests, so no callback touches the
        /// view after it has been removed.
        /// </summary>
        public override void OnRemove()
        {
            LanguageChanged.RemoveListener(OnLanguageChanged);
            View.UpdatedSignal.RemoveListener(OnUpdated);

            if (_loadRoutine != null)
            {
                StopCoroutine(_loadRoutine);
                if (_photoRequest != null) _photoRequest.Dispose();
                _loadRoutine = null;
            }

            if (_loadFlagRoutine != null)
            {
                StopCoroutine(_loadFlagRoutine);
                if (_flagRequest != null) _flagRequest.Dispose();
                _loadFlagRoutine = null;
            }
        }
    }
}
