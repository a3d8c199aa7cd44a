/*
 * Stores the chosen player avatar in PlayerPrefs by enum name, reads it back, and announces each
 * new choice through OnPlayerSelected.
 */
using System;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;


    public class PlayerSelector : MonoBehaviour
    {
        public delegate void SelectedAction(PlayerAvatar selectedAvatar);

        public static event SelectedAction OnPlayerSelected;

        private const string SelectedAvatarNameKey = "obfuscation_is_silly";
        public PlayerAvatar TestingPlayer;
        public bool SetPlayerInEditor;

        [UsedImplicitly]
        void Awake()
        {
            // When the editor flag is set, this overwrites the stored choice with TestingPlayer at
            // load and notifies listeners.
            if (SetPlayerInEditor)
            {
                Debug.LogWarning("SetPlayerInEditor == true!");
                Select(TestingPlayer);
            }
        }

        public int GetSelectedAvatarIndex()
        {
            // Returns the enum's underlying value for the stored avatar, so the value for Ball is
            // returned when nothing has been saved.
            return (int) GetSelectedAvatarFromDb();
        }
        public static void Select(PlayerAvatar playerAvatar)
        {
            PlayerPrefs.SetString(SelectedAvatarNameKey, playerAvatar.ToString());
            PlayerPrefs.Save();

            if(OnPlayerSelected != null)
            {
                OnPlayerSelected(playerAvatar);
            }
        }
        public static bool IsSelected(PlayerAvatar playerAvatar)
        {
            return playerAvatar == GetSelectedAvatarFromDb();
        }

        public static PlayerAvatar GetSelectedAvatarFromDb()
        {
            var playerName = PlayerPrefs.GetString(SelectedAvatarNameKey);
            // A missing key reads as an empty string and falls back to Ball; a stored name that is
            // not a PlayerAvatar member makes Enum.Parse throw.
            return string.IsNullOrEmpty(playerName) ? 
                PlayerAvatar.Ball : 
                (PlayerAvatar) Enum.Parse(typeof (PlayerAvatar), playerName);
        }
    }
