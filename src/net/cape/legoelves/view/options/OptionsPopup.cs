using UnityEngine;
using System;
using net.cape.legoelves.model;
using net.mivonor;

namespace net.cape.legoelves.view.options {
	/// <summary>
	/// The global options button and its panel with the music and effects switches. Main shows it
	/// on scenes whose sitemap entry has the options menu and blocks the scene while it is open.
	/// </summary>
	public class OptionsPopup : MonoBehaviour {
		public event EventHandler<EventArgs> OnOpen;
		public event EventHandler<EventArgs> OnClose;

		[SerializeField] private UIEventTrigger _openButton;
		[SerializeField] private GameObject _panel;
		[SerializeField] private UIEventTrigger _musicSwitch;
		[SerializeField] private UIEventTrigger _effectsSwitch;

		private void Start() {
			EventDelegate.Add(_openButton.onClick, OnOpenButtonReleased);
			EventDelegate.Add(_musicSwitch.onClick, OnMusicSwitchReleased);
			EventDelegate.Add(_effectsSwitch.onClick, OnEffectsSwitchReleased);
		}

		/// <summary>
		/// Hides the panel without raising OnClose; Main calls it after every scene load.
		/// </summary>
		public void Reset() {
			_panel.SetActive(false);
		}

		private void OnOpenButtonReleased() {
			bool open = !_panel.activeSelf;
			_panel.SetActive(open);

			if (open && OnOpen != null) {
				OnOpen(this, EventArgs.Empty);
			} else if (!open && OnClose != null) {
				OnClose(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each switch saves the new setting and applies it to its sound category at once.
		/// </summary>
		private void OnMusicSwitchReleased() {
			bool on = !Persistence.Instance().MusicEnabled;
			Persistence.Instance().MusicEnabled = on;
			VolumeController.instance.SetCategoryVolume("music", on ? 1 : 0);
		}

		private void OnEffectsSwitchReleased() {
			bool on = !Persistence.Instance().EffectsEnabled;
			Persistence.Instance().EffectsEnabled = on;
			VolumeController.instance.SetCategoryVolume("effect", on ? 1 : 0);
		}
	}
}
